/*
 * Checks the small scene scripts one test at a time. Each test builds its objects inside the
 * callback given to Load, so locals captured by the lambda are filled only once the scene loads.
 * Each test then drives the engine with Frame, Run or EngineHost.Step, and with messages, key
 * holds, drags or renders from EngineHost. It finally asserts on the scripts' fields, components,
 * screen state or saved preferences. Anything a test writes to PlayerPrefs or RenderSettings
 * before Load is what the scripts find when they start.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

// The scene helpers: window, physics messages, camera, light, UI and settings scripts.
public class ScriptTests : SceneTest
{
    [Fact]
    public void J1_DragWindow_MovesTheWindowByTheDragDelta()
    {
        GameObject handle = null, window = null;
        Load("TEST", () =>
        {
            window = Make("Window");
            handle = Make("Handle");
            handle.AddComponent<EventTrigger>();
            handle.AddComponent<DragWindow>().Window = window;
        });
        // The frame lets the handle's scripts start. The two drags of (5, 3) and (1, 1) then add
        // up, so a window at the origin is expected at (6, 4).
        Frame();
        EngineHost.Drag(handle, new Vector2(5, 3));
        EngineHost.Drag(handle, new Vector2(1, 1));
        Near(6, window.transform.position.x);
        Near(4, window.transform.position.y);
    }

    [Fact]
    public void J2_DriftCollision_AWallZeroesTheScoreAnotherTagDoesNot()
    {
        DriftManager manager = null;
        GameObject car = null;
        Collider wall = null, road = null;
        Load("TEST", () =>
        {
            manager = Make<DriftManager>("Drift");
            car = Make("Car");
            car.AddComponent<DriftCollision>();
            wall = Make<Collider>("Wall", null, "Wall");
            road = Make<Collider>("Road", null, "Road");
        });
        Frame();
        // A known non-zero score is set after the first frame. The Road hit must leave it at 50,
        // and only the Wall tag may zero it.
        manager.driftScore = 50;
        EngineHost.Send(car, "OnCollisionEnter", new Collision(road));
        Assert.Equal(50, manager.driftScore);
        EngineHost.Send(car, "OnCollisionEnter", new Collision(wall));
        Assert.Equal(0, manager.driftScore);
    }

    [Fact]
    public void J3_ExampleWheelController_HeldKeySpinsTheWheelAndSetsTheClampedMotion()
    {
        ExampleWheelController wheel = null;
        Load("TEST", () =>
        {
            wheel = Make<ExampleWheelController>("Wheel");
            wheel.acceleration = 50;
            wheel.motionVectorRenderer = Make<Renderer>("Blur");
            wheel.motionVectorRenderer.sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
        });
        Rigidbody body = wheel.GetComponent<Rigidbody>();
        Frame();
        // One frame with the up key held, then released, gives the single-frame values -1 and
        // 0.01. Holding the down key for five seconds then shows 100 and -0.25, the values the
        // test treats as the clamped limits for acceleration 50.
        EngineHost.HoldKey(KeyCode.UpArrow, true);
        Frame();
        EngineHost.HoldKey(KeyCode.UpArrow, false);
        Frame();
        Near(-1, body.angularVelocity.x);
        Near(0.01f, wheel.motionVectorRenderer.material.GetFloat("_MotionAmount"), 0.0001f);
        EngineHost.HoldKey(KeyCode.DownArrow, true);
        Run(5);
        Near(100, body.angularVelocity.x);
        Near(-0.25f, wheel.motionVectorRenderer.material.GetFloat("_MotionAmount"), 0.0001f);
    }

    /// <summary>
    /// Records RenderSettings.fog from OnRenderObject, which runs while the camera draws. This lets
    /// the test see the value mid-render as well as after it.
    /// </summary>
    class FogProbe : MonoBehaviour
    {
        public bool fogWhileDrawing = true;
        void OnRenderObject() { fogWhileDrawing = RenderSettings.fog; }
    }

    [Fact]
    public void J7_NoFog_TurnsFogOffWhileItsCameraDraws()
    {
        Camera camera = null;
        // Fog is switched on before loading so NoFog's change during drawing can be told apart
        // from the restored value afterwards.
        RenderSettings.fog = true;
        Load("TEST", () =>
        {
            camera = Make<Camera>("Camera");
            camera.gameObject.AddComponent<NoFog>();
            camera.gameObject.AddComponent<FogProbe>();
        });
        Frame();
        EngineHost.Render(camera);
        Assert.False(camera.GetComponent<FogProbe>().fogWhileDrawing);
        Assert.True(RenderSettings.fog);
    }

    [Fact]
    public void J8_PERFORMANCE_LOADER_AddsTheSavedLevelsAndTurbo()
    {
        RCC_CarControllerV3 tuned = null, stock = null;
        // The saved levels are keyed with vehicle id 7, so only the Tuned car has any; vehicle 8
        // has none.
        PlayerPrefs.SetInt("7_EngineLevelSelected_", 1);
        PlayerPrefs.SetInt("7_TurboLevelSelected_", 2);
        PlayerPrefs.SetInt("7_BrakeLevelSelected_", 1);
        Load("TEST", () =>
        {
            tuned = Loader("Tuned", 7);
            stock = Loader("Stock", 8);
        });
        Frame();
        // The expected values are the stock 240, 2000 and 2000 plus the 10, 300 and 100 placed in
        // the arrays built by Loader.
        Assert.Equal(new[] { 250f, 2300f, 2100f }, new[] { tuned.maxspeed, tuned.engineTorque, tuned.brakeTorque });
        Assert.True(tuned.useTurbo && tuned.useExhaustFlame);
        Assert.Equal(new[] { 240f, 2000f, 2000f }, new[] { stock.maxspeed, stock.engineTorque, stock.brakeTorque });
        Assert.False(stock.useTurbo || stock.useExhaustFlame);
    }

    /// <summary>
    /// Builds a car whose loader arrays hold default entries except one offset each: 10 km/h at
    /// speed index 1, 300 HP at power index 2 and 100 at brake index 1. These indices are the same
    /// numbers as the saved levels 1, 2 and 1.
    /// </summary>
    static RCC_CarControllerV3 Loader(string name, int id)
    {
        RCC_CarControllerV3 car = Make<RCC_CarControllerV3>(name);
        PERFORMANCE_LOADER loader = car.gameObject.AddComponent<PERFORMANCE_LOADER>();
        loader.VEHICLE_ID = id;
        loader.MAX_SPEED = new[] { new PERFORMANCE_LOADER.MaxSpeeds(), new PERFORMANCE_LOADER.MaxSpeeds { KMH = 10 } };
        loader.MAX_POWER = new[] { new PERFORMANCE_LOADER.MaxPower(), new PERFORMANCE_LOADER.MaxPower(), new PERFORMANCE_LOADER.MaxPower { HP = 300 } };
        loader.BRAKE_POWER = new[] { new PERFORMANCE_LOADER.BrakePower(), new PERFORMANCE_LOADER.BrakePower { BNM = 100 } };
        return car;
    }

    [Fact]
    public void J9_PLAYER_NAME_TO_CANVAS_CopiesTheNameToTheTaggedLabel()
    {
        PLAYER_NAME_TO_CANVAS copier = null;
        Text label = null;
        Load("TEST", () =>
        {
            copier = Make<PLAYER_NAME_TO_CANVAS>("Copier");
            copier.PLAYER_NAME_INPUT = Make<Text>("Input");
            label = Make<Text>("Label", null, "PLAYER_NAME_MP");
        });
        // The name is set after loading and the copy is called directly, so no frame is needed.
        // The label is linked to the copier by nothing but its PLAYER_NAME_MP tag.
        copier.PLAYER_NAME_INPUT.text = "Kim";
        copier.TRANSFER_PLAYER_NAME_TO_CANVAS();
        Assert.Equal("Kim", label.text);
    }

    [Fact]
    public void J17_RCC_ChangableWheels_LoadsTheShippedAssetOnce()
    {
        // No scene is loaded here. Instance is expected to exist with an empty wheels list and to
        // return the same object on the second read.
        RCC_ChangableWheels wheels = RCC_ChangableWheels.Instance;
        Assert.NotNull(wheels);
        Assert.Empty(wheels.wheels);
        Assert.Same(wheels, RCC_ChangableWheels.Instance);
    }

    [Fact]
    public void J18_RCC_CinematicCamera_TurnsToFaceTheCarFromTenUnits()
    {
        RCC_CinematicCamera camera = null;
        Load("TEST", () =>
        {
            camera = Make<RCC_CinematicCamera>("Cinematic");
            RCC_CarControllerV3 car = Make<RCC_CarControllerV3>("Car");
            // The car sits at (10, 0, 5) with yaw 90, facing along +x. After ten seconds the
            // camera is expected ten units ahead at x 20, z 5, turned to yaw 270, back toward the
            // car.
            car.transform.position = new Vector3(10, 0, 5);
            car.transform.eulerAngles = new Vector3(0, 90, 0);
            RCC.RegisterPlayerVehicle(car);
        });
        Frame();
        // After one frame the camera's pivot must be a child of the camera's own transform.
        Assert.Same(camera.transform, camera.pivot.transform.parent);
        Run(10);
        Near(270, camera.transform.eulerAngles.y, 0.5f);
        Near(20, camera.transform.position.x, 0.1f);
        Near(5, camera.transform.position.z, 0.1f);
    }

    [Fact]
    public void J19_RCC_ColorPickerBySliders_BuildsTheColourFromTheSliders()
    {
        RCC_ColorPickerBySliders picker = null;
        Load("TEST", () =>
        {
            picker = Make<RCC_ColorPickerBySliders>("Picker");
            picker.redSlider = Make<Slider>("R");
            picker.greenSlider = Make<Slider>("G");
            picker.blueSlider = Make<Slider>("B");
        });
        // Slider values are set before the first frame, which must build color from them as (0.2,
        // 0.4, 0.6).
        picker.redSlider.value = 0.2f;
        picker.greenSlider.value = 0.4f;
        picker.blueSlider.value = 0.6f;
        Frame();
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f), picker.color);
    }

    [Fact]
    public void J20_RCC_LIGHT_ACTIVE_HidesTheRendererAtLowIntensity()
    {
        Light light = null;
        GameObject glow = null;
        Load("TEST", () =>
        {
            light = Make<Light>("Light");
            glow = Make("Glow");
            light.gameObject.AddComponent<RCC_LIGHT_ACTIVE>().lightRenderer = glow;
        });
        // 0.07 and 0.08 bracket the switch point: the glow must be off at the first intensity and
        // back on at the second.
        light.intensity = 0.07f;
        Frame();
        Assert.False(glow.activeSelf);
        light.intensity = 0.08f;
        Frame();
        Assert.True(glow.activeSelf);
    }

    [Fact]
    public void J21_REAR_WING_UP_RaisesTheWingFrom60KmH()
    {
        Animator wing = null;
        Rigidbody body = null;
        Load("RACE", () =>
        {
            wing = Make<Animator>("Wing");
            wing.gameObject.AddComponent<REAR_WING_UP>();
            body = Make<Rigidbody>("Car");
            RCC.RegisterPlayerVehicle(body.gameObject.AddComponent<RCC_CarControllerV3>());
        });
        // 60 / 3.6 turns 60 km/h into about 16.67 m/s along z. Since 59 km/h must lower the wing
        // again, the switch lies between 59 and 60 km/h.
        body.velocity = new Vector3(0, 0, 60 / 3.6f);
        Run(0.1f);
        Assert.True(wing.GetBool("REAR_WING_UP"));
        Assert.False(wing.GetBool("REAR_WING_DOWN"));
        body.velocity = new Vector3(0, 0, 59 / 3.6f);
        Run(0.1f);
        Assert.False(wing.GetBool("REAR_WING_UP"));
        Assert.True(wing.GetBool("REAR_WING_DOWN"));
    }

    [Fact]
    public void J22_RES_AND_FPS_SetsEachPresetAndHighGoesBackToNative()
    {
        RES_AND_FPS settings = null;
        Load("TEST", () => settings = Make<RES_AND_FPS>("Settings"));
        Frame();
        // Low and medium are 0.6 and 0.8 of 1920 by 1080, giving 1152 by 648 and 1536 by 864.
        // Calling high right after low checks that it returns to the full 1920 by 1080.
        settings.RESOLUTION_LOW();
        Assert.Equal((1152, 648, true), (Screen.width, Screen.height, Screen.fullScreen));
        settings.RESOLUTION_MEDIUM();
        Assert.Equal((1536, 864), (Screen.width, Screen.height));
        settings.RESOLUTION_LOW();
        settings.RESOLUTION_HIGH();
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
    }

    [Fact]
    public void J23_ResetStuff_MarksTheAccountNew()
    {
        // The account is marked old before loading, so the frame must show the script clearing it
        // to 0 and setting First_play to 1.
        PlayerPrefs.SetInt(PlayerPreferencesID.OLD_ACCOUNT, 1);
        Load("TEST", () => Make<ResetStuff>("Reset"));
        Frame();
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerPreferencesID.OLD_ACCOUNT));
        Assert.Equal(1, PlayerPrefs.GetInt("First_play"));
    }

    [Fact]
    public void J26_SENSOR_LIGHT_ON_FollowsTheTrigger()
    {
        GameObject sensor = null, lamp = null;
        Load("TEST", () =>
        {
            // The lamp starts inactive, so the enter message alone must switch it on and the exit
            // message switch it back off.
            lamp = Make("Lamp", null, "Untagged", false);
            sensor = Make("Sensor");
            sensor.AddComponent<SENSOR_LIGHT_ON>().LIGHT_TO_TURN_ON = lamp;
        });
        // The car collider is made after loading; only the messages sent to the sensor matter.
        Collider car = Make<Collider>("Car");
        EngineHost.Send(sensor, "OnTriggerEnter", car);
        Assert.True(lamp.activeSelf);
        EngineHost.Send(sensor, "OnTriggerExit", car);
        Assert.False(lamp.activeSelf);
    }

    [Fact]
    public void J27_SET_TOGGLE_SetsTheSavedGearboxAndRemovesItself()
    {
        Toggle byDefault = null, saved = null;
        Load("TEST", () =>
        {
            // Both scenes include an object named exactly RCC_CustomizerExample next to the
            // toggle.
            Make<RCC_CustomizerExample>("RCC_CustomizerExample");
            byDefault = Make<Toggle>("Default");
            byDefault.gameObject.AddComponent<SET_TOGGLE>();
        });
        // No GearBox Status is saved yet, and the toggle is expected to be on.
        Assert.True(byDefault.isOn);
        // Saving 0 and then loading a toggle forced on checks several things. The saved value must
        // win, PlayerPreferences._useAuto must read false, and SET_TOGGLE must be gone after one
        // frame.
        PlayerPrefs.SetInt("GearBox Status", 0);
        Load("TEST", () =>
        {
            Make<RCC_CustomizerExample>("RCC_CustomizerExample");
            saved = Make<Toggle>("Saved");
            saved.isOn = true;
            saved.gameObject.AddComponent<SET_TOGGLE>();
        });
        Frame();
        Assert.False(saved.isOn);
        Assert.False(PlayerPreferences._useAuto);
        Assert.Null(saved.GetComponent<SET_TOGGLE>());
    }

    [Fact]
    public void J28_START_INTRO_ShowsTheMenuAfterTheEngineIntro()
    {
        START_INTRO intro = null;
        Load("TEST", () =>
        {
            intro = Make<START_INTRO>("Intro");
            intro.INTRO_COVER = Make("Cover");
            intro.VIDEO_ADS_REWARD = Make("Reward", null, "Untagged", false);
            intro.MENU_MUSIC = Make<AudioSource>("Music");
            intro.INTRO_ENGINE = Make<AudioSource>("Engine");
        });
        // At 4.4 s the engine intro plays and the cover is still up. By 4.6 s the cover is gone,
        // the reward panel is shown and the menu music plays, so the switch falls between the two
        // checks.
        Run(4.4f);
        Assert.True(intro.INTRO_ENGINE.isPlaying);
        Assert.True(intro.INTRO_COVER.activeSelf);
        Run(0.2f);
        Assert.False(intro.INTRO_COVER.activeSelf);
        Assert.True(intro.VIDEO_ADS_REWARD.activeSelf);
        Assert.True(intro.MENU_MUSIC.isPlaying);
    }

    [Fact]
    public void J29_START_SLOW_MOTION_ShowsTheNextStepFiveSecondsAfterHiding()
    {
        START_SLOW_MOTION tutorial = null;
        Load("TEST", () =>
        {
            tutorial = Make<START_SLOW_MOTION>("Tutorial");
            tutorial.TUTORIAL_STEP = Make("Step");
            tutorial.NEXT_STEP = Make("Next", null, "Untagged", false);
        });
        Frame();
        // Hiding the step is immediate. NEXT_STEP must still be off 4.9 s after the call and on by
        // 5.1 s.
        tutorial.SLOW_MOTION_OFF();
        Assert.False(tutorial.TUTORIAL_STEP.activeSelf);
        Run(4.9f);
        Assert.False(tutorial.NEXT_STEP.activeSelf);
        Run(0.2f);
        Assert.True(tutorial.NEXT_STEP.activeSelf);
    }

    [Fact]
    public void J30_SystemReq_ShowsTheWarningOnlyUnder2GB()
    {
        SystemReq enough = null, low = null;
        Load("TEST", () =>
        {
            enough = Make<SystemReq>("Enough");
            low = Make<SystemReq>("Low");
            Make("Warning", low.gameObject, "Untagged", false);
        });
        // Only Low gets RamMemory 1024, and it is set before the first frame so its check sees it.
        // Enough, left untouched, is expected to disable itself.
        low.RamMemory = 1024;
        Frame();
        Assert.False(enough.gameObject.activeSelf);
        // The warning is Low's first child, made inactive in the loader.
        Assert.True(low.transform.GetChild(0).gameObject.activeSelf);
        low.DisableWarning();
        Assert.False(low.gameObject.activeSelf);
    }

    [Fact]
    public void J32_MaterialFactory_KeepsOneMaterialPerShaderUntilDisposed()
    {
        MaterialFactory factory = new MaterialFactory();
        Material paint = factory.Get("Custom/GR3DCarPaint");
        Assert.Equal("PostFX - GR3DCarPaint", paint.name);
        Assert.Equal(HideFlags.DontSave, paint.hideFlags);
        Assert.Same(paint, factory.Get("Custom/GR3DCarPaint"));
        Assert.Throws<System.ArgumentException>(() => factory.Get("Hidden/Missing"));
        // The frame after Dispose lets the destruction take effect. Afterwards the old material
        // compares equal to null through Unity's equality, and Get must build a new one.
        factory.Dispose();
        Frame();
        Assert.True(paint == null);
        Assert.NotSame(paint, factory.Get("Custom/GR3DCarPaint"));
    }

    [Fact]
    public void J14_RACE_DISTANCE_CountsTheKilometresAndKeepsTheFivefoldPayout()
    {
        RACE_DISTANCE race = null;
        Load("RACE", () =>
        {
            race = Make<RACE_DISTANCE>("Car");
            race.DISTANCE_VALUE = Make<Text>("Distance");
            race.TOTAL_DISTANCE = Make<Text>("Total");
            race.TOTAL_PAYOUT = Make<Text>("Payout");
            race.VIDEO_ADS_BTN = Make("Video");
        });
        // Each step advances 0.02 s. The car jumps 2000 units between steps, which must show as
        // 2.0 KM in both labels and a payout of 2.
        EngineHost.Step(0.02f);
        race.transform.position = new Vector3(2000, 0, 0);
        EngineHost.Step(0.02f);
        EngineHost.Step(0.02f);
        Assert.Equal(("2.0 KM", "2.0 KM", "2"), (race.DISTANCE_VALUE.text, race.TOTAL_DISTANCE.text, race.TOTAL_PAYOUT.text));
        // The multiply makes the payout five times 2, which is 10. After 0.3 s the button is
        // hidden and the payout stays 10, neither multiplied again nor reset.
        race.ADS_MONEY_MULTIPLY();
        Assert.Equal("10", race.TOTAL_PAYOUT.text);
        Assert.True(race.VIDEO_ADS_BTN.activeSelf);
        Run(0.3f);
        Assert.Equal("10", race.TOTAL_PAYOUT.text);
        Assert.False(race.VIDEO_ADS_BTN.activeSelf);
    }

    [Fact]
    public void J15_RACE_START_GO_CountsDownThenGivesControl()
    {
        RACE_START_GO start = null;
        AudioSource seconds = null, go = null;
        Load("RACE", () =>
        {
            start = Make<RACE_START_GO>("Start");
            start.STANDARD_HUD = Make("HUD", null, "Untagged", false);
            start.CAR_CONTROL = Make("Control", null, "Untagged", false);
            start.START_GO = Make("Countdown");
            start.START_THREE_SECONDS_GO = Make<Text>("Count", start.START_GO);
            // secondsSound and goSound are private, so they are set by reflection. If a field is
            // renamed, GetField returns null and this line throws a NullReferenceException.
            typeof(RACE_START_GO).GetField("secondsSound", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(start, seconds = Make<AudioSource>("Beep"));
            typeof(RACE_START_GO).GetField("goSound", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(start, go = Make<AudioSource>("Go"));
        });
        string[] shown = new string[5];
        // The 0.1 s offset keeps each one-second sample away from whole seconds, so the samples at
        // 1.1 s to 5.1 s read 3, 2, 1, GO! and GO!.
        Run(0.1f);
        for (int i = 0; i < 5; i++)
        {
            Run(1);
            shown[i] = start.START_THREE_SECONDS_GO.text;
            // At the fourth sample, 4.1 s, control, HUD and the go sound must all be active.
            // Before it, control stays off.
            if (i == 3) Assert.True(start.CAR_CONTROL.activeSelf && start.STANDARD_HUD.activeSelf && go.isPlaying);
            else if (i < 3) Assert.False(start.CAR_CONTROL.activeSelf);
        }
        Assert.Equal(new[] { "3", "2", "1", "GO!", "GO!" }, shown);
        // After 5.1 s the beep source must report playing and the countdown object must be hidden.
        Assert.True(seconds.isPlaying);
        Assert.False(start.START_GO.activeSelf);
    }
}
