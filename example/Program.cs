// The start: plays the engine's part. Starts the engine stand-in and the servers, loads the MENU
// scene, runs it, then does what a player's clicks would and prints what the scene shows.
using System;
using UnityEngine;

public static class Program
{
    static GarageScene scene;

    public static void Main()
    {
        GarageScene.StartServices();
        EngineHost.AddScene("MENU", () => scene = new GarageScene(new[] { "AE86", "E30", "SUPRA" }, new[] { 0, 0, 10000 }));
        EngineHost.LoadScene("MENU");
        EngineHost.Run(4);
        Show("garage opened");

        RewardVidAds ads = scene.RewardButton.GetComponent<RewardVidAds>();
        ads.ShowRewardedAd();
        ads.ShowRewardedAd();
        EngineHost.Run(1);
        Show("two rewarded ads watched");

        scene.Selector.NextVehicle();
        EngineHost.Run(1);
        Show("next car");

        scene.Selector.NextVehicle();
        EngineHost.Run(1);
        Show("next car");

        scene.Selector.BuyVehicle();
        EngineHost.Run(1);
        Show("bought it");

        scene.Selector.SelectVehicle();
        EngineHost.Run(4);
        Show("selected it");

        ads.ShowRewardedAd();
        ads.ShowRewardedAd();
        scene.Mods.ChangeVehicleColor(22);
        scene.Mods.BuyColor();
        EngineHost.Run(1);
        Show("painted it");
    }

    static void Show(string what)
    {
        TEMP_MODS car = scene.Shown;
        string[] name = car.name.Split('(');
        Material paint = car.CAR_BODY.materials[car.BODYPAINT_MAT_ID];
        Console.WriteLine(what + ": money " + scene.Money.text + ", gold " + scene.Gold.text
            + ", ads left " + PlayerPreferences._avalabileAds
            + ", car shown " + name[0] + " (" + (PlayerPreferences.isCarUnlocked(name[0]) ? "unlocked" : scene.Selector.CAR_2_REWARD_BTN.activeSelf ? "locked, won by reward" : "locked, price " + scene.Price.text) + ")"
            + ", paint " + PlayerPrefs.GetInt(name[0] + PlayerPreferencesID.VEHICLE_COLOR_ID) + " (" + paint.shader.name + ")"
            + ", player car " + (PlayerPrefs.GetString(PlayerPreferencesID.VEHICLE_NAME)));
    }
}
