/*
 * Checks TEMP_MODS, which applies a car's saved paint, wheels, brake-caliper colour, stage and
 * plate to the shown car and drives its speed and RPM readouts. Also checks VehicleModsManager,
 * the shop that previews a part, charges money or gold for it and saves it under the car's base
 * name. Tests build the garage, wait for mods to load, change PlayerPrefs or call shop methods,
 * then inspect materials, wheel-slot children, caliper sprites, lock objects and money. The
 * multiplayer test covers the other source: a car's mods come from its PhotonView owner's custom
 * properties instead of local prefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A car's mods (TEMP_MODS) and the garage shop (VehicleModsManager).
public class ModsTests : SceneTest
{
    /// <summary>
    /// Compares the body material at BODYPAINT_MAT_ID with the COLOR_LIST entry and the shader
    /// name; colour 22 uses "Standard", the other colours tested use the custom paint shader.
    /// </summary>
    static void AssertPaint(GarageScene garage, TEMP_MODS car, int color, string shader)
    {
        Material paint = car.CAR_BODY.materials[car.BODYPAINT_MAT_ID];
        Assert.Equal((garage.Mods.COLOR_LIST[color].color, shader), (paint.color, paint.shader.name));
    }

    /// <summary>
    /// The four wheel slots sit under the car's first child; the fitted rim is always a slot's last
    /// child.
    /// </summary>
    static Transform[] Slots(TEMP_MODS car) { return Enumerable.Range(0, 4).Select(car.transform.GetChild(0).GetChild).ToArray(); }

    [Fact]
    public void J31_TEMP_MODS_AppliesTheSavedModsAndShowsSpeedAndRpm()
    {
        GarageScene garage = Garage();
        Run(1);
        TEMP_MODS car = garage.Shown;
        AssertPaint(garage, car, 3, "Custom/GR3DCarPaint");
        Assert.All(Slots(car), slot => Assert.Equal("Rim0(Clone)", slot.GetChild(slot.childCount - 1).name));
        Assert.All(car.WHEELS_MATERIALS, caliper => Assert.Same(garage.Mods.BRAKE_CALIPER_COLORS[0], caliper.sprite));
        // Child 9 holds the plate label, empty here because no plate was saved.
        Assert.Equal("", car.transform.GetChild(9).GetChild(0).GetComponent<Text>().text);
        PlayerPrefs.SetInt("AE86" + PlayerPreferencesID.VEHICLE_COLOR_ID, 22);
        PlayerPrefs.SetInt("AE86" + PlayerPreferencesID.CURRENT_VEHICLE_STAGE, 2);
        PlayerPrefs.SetInt("AE86" + PlayerPreferencesID.VEHICLE_WHEELS_ID, 1);
        PlayerPrefs.SetInt("AE86" + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_ID, 6);
        // In the menu the mods keep being re-read, so prefs changed after start are applied within
        // a second.
        Run(1);
        AssertPaint(garage, car, 22, "Standard");
        RCC_CarControllerV3 controller = car.GetComponent<RCC_CarControllerV3>();
        // Stage 2 gives max speed 240, torque 360, brake torque 2400 and turbo.
        Assert.Equal((240f, 360f, 2400f, true, 2), (controller.maxspeed, controller.engineTorque, controller.brakeTorque, controller.useTurbo, car.CURRENT_STAGE));
        Assert.All(Slots(car), slot => Assert.Equal("Rim1(Clone)", slot.GetChild(slot.childCount - 1).name));
        Assert.All(car.WHEELS_MATERIALS, caliper => Assert.Same(garage.Mods.BRAKE_CALIPER_COLORS[6], caliper.sprite));
        RCC.RegisterPlayerVehicle(controller);
        controller.engineRunning = true;
        controller.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        Run(0.1f);
        Assert.Equal("47", car.KMH_DISPLAY.text);
        Assert.InRange(controller.engineRPM, 1000, 7000);
        // The needle angle is 360 minus RPM/24: at 2400 RPM it points to 360 - 100 = 260 degrees.
        Near(360 - controller.engineRPM / 24, car.RPMNeedle.transform.eulerAngles.z, 0.1f);
    }

    [Fact]
    public void J31_TEMP_MODS_OutsideMenuLoadsTheSelectedCarsModsAndPlateForThreeSeconds()
    {
        PlayerPrefs.SetInt(PlayerPreferencesID.OLD_ACCOUNT, 1);
        PlayerPrefs.SetInt(PlayerPreferencesID.VEHICLE_ID, 2);
        PlayerPrefs.SetString(PlayerPreferencesID.VEHICLE_NAME, "SUPRA(Clone)");
        PlayerPrefs.SetString(PlayerPreferencesID.VEHICLE_PLATE, "GR-7");
        PlayerPrefs.SetInt("SUPRA" + PlayerPreferencesID.VEHICLE_COLOR_ID, 12);
        // Outside the menu the selected car's saved mods and plate are loaded from VEHICLE_NAME's
        // base name.
        GarageScene garage = Garage("RACE");
        Run(1);
        TEMP_MODS car = garage.Shown;
        Assert.Equal("GR-7", car.transform.GetChild(9).GetChild(0).GetComponent<Text>().text);
        AssertPaint(garage, car, 12, "Custom/GR3DCarPaint");
        Run(2.5f);
        // After about three and a half seconds loading is finished, so this later colour change is
        // ignored and the car keeps 12.
        PlayerPrefs.SetInt("SUPRA" + PlayerPreferencesID.VEHICLE_COLOR_ID, 13);
        Run(1);
        Assert.True(car.FINISHED_LOADING_MODS);
        AssertPaint(garage, car, 12, "Custom/GR3DCarPaint");
    }

    [Fact]
    public void J31_TEMP_MODS_InMultiplayerTheOwnerPublishesAndEveryCarReadsItsOwners()
    {
        PlayerPrefs.SetInt(PlayerPreferencesID.OLD_ACCOUNT, 1);
        PlayerPrefs.SetString(PlayerPreferencesID.VEHICLE_NAME, "AE86(Clone)");
        PlayerPrefs.SetString(PlayerPreferencesID.VEHICLE_PLATE, "MINE");
        PlayerPrefs.SetString("PlayerName", "Kim");
        PlayerPrefs.SetInt("AE86" + PlayerPreferencesID.VEHICLE_COLOR_ID, 7);
        GarageScene garage = Garage("START_MULTIPLAYER");
        // Every spawnable car is owned by the local player, so the shown car publishes its mods as
        // custom properties.
        foreach (PhotonView view in garage.Selector.spawnableVehicles.Select(c => c.GetComponent<PhotonView>())) view.owner = PhotonNetwork.player;
        Frame();
        TEMP_MODS mine = garage.Shown, theirs = garage.Selector._spawnedVehicles[1].GetComponent<TEMP_MODS>();
        PhotonPlayer other = new PhotonPlayer();
        theirs.photonView = theirs.GetComponent<PhotonView>();
        theirs.photonView.owner = other;
        theirs.gameObject.SetActive(true);
        Run(3.5f);
        // A car whose owner has set no properties stays unfinished.
        Assert.False(theirs.FINISHED_LOADING_MODS);
        // Property values are strings; the car parses them into colour 9 and stage 1 and shows the
        // plate.
        other.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "vehicle_color", "9" }, { "vehicle_wheels_color_id", "2" }, { "vehicle_wheels_id", "0" }, { "vehicle_stage", "1" }, { "vehicle_plate", "THEIRS" } });
        Run(4);
        Assert.Equal(("7", "MINE"), (PhotonNetwork.player.customProperties["vehicle_color"], PhotonNetwork.player.customProperties["vehicle_plate"]));
        Assert.Equal((7, 9, 1), (mine.VEHICLE_COLOR, theirs.VEHICLE_COLOR, theirs.CURRENT_STAGE));
        Assert.Equal("THEIRS", theirs.transform.GetChild(9).GetChild(0).GetComponent<Text>().text);
        Assert.True(mine.FINISHED_LOADING_MODS && theirs.FINISHED_LOADING_MODS);
        Assert.Equal("Kim", theirs.GetComponent<RCC_CharacterController>().player_name);
    }

    [Fact]
    public void J31_TEMP_MODS_ResetUnlocksTheInitialParts()
    {
        PlayerPrefs.SetInt(PlayerPreferencesID.OLD_ACCOUNT, 1);
        GarageScene garage = Garage();
        Frame();
        // Reset saves colour 3 and unlocks colour 3, wheel model 0 and wheel colour 0 for the
        // shown car.
        garage.Shown.ResetVehicleToInitial();
        Assert.Equal(3, PlayerPrefs.GetInt("AE86" + PlayerPreferencesID.VEHICLE_COLOR_ID));
        Assert.True(PlayerPreferences.isColorUnlocked(3, "AE86") && PlayerPreferences.isWheelModelUnlocked(0, "AE86") && PlayerPreferences.isWheelColorUnlocked(0, "AE86"));
    }

    /// <summary>
    /// Selects the first car and waits until its mods have finished loading, so shop calls start
    /// from a loaded car.
    /// </summary>
    static GarageScene Shop()
    {
        GarageScene garage = Garage();
        Frame();
        garage.Selector.SelectVehicle();
        Run(3.5f);
        return garage;
    }

    [Fact]
    public void J34_VehicleModsManager_PreviewsALockedColourAndBuysIt()
    {
        GarageScene garage = Shop();
        VehicleModsManager mods = garage.Mods;
        // Choosing a locked colour paints the car right away as a preview.
        mods.ChangeVehicleColor(7);
        AssertPaint(garage, garage.Shown, 7, "Custom/GR3DCarPaint");
        // With no money the purchase is refused and the saved colour stays 3.
        mods.BuyColor();
        Assert.Equal(3, PlayerPrefs.GetInt("AE86" + PlayerPreferencesID.VEHICLE_COLOR_ID));
        garage.Stats.SetPlayerMoney(25000);
        mods.BuyColor();
        // With 25000 the colour costs 10000, leaving 15000; lock 7 hides while lock 8 stays.
        Assert.Equal((15000, 7), (PlayerPreferences._playerMoney, PlayerPrefs.GetInt("AE86" + PlayerPreferencesID.VEHICLE_COLOR_ID)));
        Assert.False(garage.Selector.color_locks[7].activeSelf);
        Assert.True(garage.Selector.color_locks[8].activeSelf);
        mods.ChangeVehicleColor(22);
        garage.Stats.SetPlayerGold(10);
        // Colour 22 is bought with gold and costs all 10.
        mods.BuyColorGold();
        Assert.Equal((0, 22), (PlayerPreferences._playerGold, PlayerPrefs.GetInt("AE86" + PlayerPreferencesID.VEHICLE_COLOR_ID)));
        // LoadVehicleColor repaints with the given colour, ending the preview.
        mods.LoadVehicleColor(3);
        AssertPaint(garage, garage.Shown, 3, "Custom/GR3DCarPaint");
    }

    [Fact]
    public void J34_VehicleModsManager_ALockedStageShowsItsPriceAndAShortageIsShown()
    {
        GarageScene garage = Shop();
        VehicleModsManager mods = garage.Mods;
        // A locked stage shows its buy button and price 100000, and previewing it already sets max
        // speed 240.
        mods.ChangeVehicleStage(2);
        Assert.True(garage.Selector.buyStageButton.activeSelf);
        Assert.Equal("100000", mods.stage_price_text.text);
        Near(240, garage.Shown.GetComponent<RCC_CarControllerV3>().maxspeed);
        garage.Stats.SetPlayerMoney(60000);
        mods.BuyVehicleStage();
        // 60000 is short of 100000, which shows both the engine and wheels shortage panels.
        Assert.True(mods.ENGINE_INSUFFICIENT_CASH.activeSelf && mods.WHEELS_INSUFFICIENT_CASH.activeSelf);
        mods.ChangeVehicleStage(1);
        Assert.Equal("50000", mods.stage_price_text.text);
        mods.BuyVehicleStage();
        // Stage 1 costs 50000, leaving 10000, and is saved as the current stage.
        Assert.Equal((10000, 1), (PlayerPreferences._playerMoney, PlayerPrefs.GetInt("AE86" + PlayerPreferencesID.CURRENT_VEHICLE_STAGE)));
        Assert.False(garage.Selector.stage_locks[1].activeSelf || garage.Selector.buyStageButton.activeSelf);
        Assert.True(garage.Selector.stage_check[1].activeSelf);
        // The stage's checkmark replaces the stock one.
        Assert.False(mods.STOCK_STAGE_CHECKMARK.activeSelf);
    }

    [Fact]
    public void J34_VehicleModsManager_BuysWheelsAndCalipers()
    {
        GarageScene garage = Shop();
        VehicleModsManager mods = garage.Mods;
        mods.ChangeVehicleWheelModel(1);
        Assert.True(garage.Selector.buyWheelButton.activeSelf);
        garage.Stats.SetPlayerMoney(15000);
        // Wheel model 1 costs 10000, leaving 5000, and its lock and buy button hide.
        mods.BuyWheelModel();
        Assert.Equal((5000, 1), (PlayerPreferences._playerMoney, PlayerPrefs.GetInt("AE86" + PlayerPreferencesID.VEHICLE_WHEELS_ID)));
        Assert.False(garage.Selector.buyWheelButton.activeSelf || garage.Selector.wheel_model_locks[1].activeSelf);
        mods.ChangeVehicleWheelsColor(4);
        Run(0.1f);
        // A caliper colour is previewed on all wheel materials after a short run.
        Assert.All(garage.Shown.WHEELS_MATERIALS, caliper => Assert.Same(mods.BRAKE_CALIPER_COLORS[4], caliper.sprite));
        mods.BuyWheelsColor();
        // Calipers cost 5000, leaving 0; buying again with 0 shows the calipers shortage.
        Assert.Equal((0, 4), (PlayerPreferences._playerMoney, PlayerPrefs.GetInt("AE86" + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_ID)));
        Assert.False(garage.Selector.wheel_color_locks[4].activeSelf);
        mods.BuyWheelsColor();
        Assert.True(mods.CALIPERS_INSUFFICIENT_CASH.activeSelf);
    }

    [Fact]
    public void J34_VehicleModsManager_PaintsTheSpoilerAndSetsAdsAndHighway()
    {
        GarageScene garage = Shop();
        Renderer spoiler = Make<Renderer>("Spoiler");
        spoiler.sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
        // The spoiler's material takes the chosen colour from COLOR_LIST.
        garage.Mods.ChangeSpoilerColor(spoiler.gameObject, 5);
        Assert.Equal(garage.Mods.COLOR_LIST[5].color, spoiler.material.color);
        garage.Mods.REMOVE_ADS();
        garage.Mods.SET_HIGHWAY_MODE(1);
        // REMOVE_ADS sets ad-free both in memory and under "AdFree"; SET_HIGHWAY_MODE stores the
        // mode ID.
        Assert.Equal((1, 1, 1), (PlayerPreferences._adFree, PlayerPrefs.GetInt("AdFree"), garage.Mods.HIGHWAY_MODE_ID));
    }
}
