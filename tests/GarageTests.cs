/*
 * Exercises the garage scene built by Garage: PlayerPreferences as the store between static
 * fields, PlayerPrefs and the account database, PlayerStatsManager for money and gold,
 * RCC_CarSelectionExample for browsing and buying cars, and the ad and reward-timer components.
 * Most tests fix GarageScene.Time.Clock, build the scene, let it start with Frame or Run, then
 * compare static fields with PlayerPrefs keys. The cloud tests write a save through
 * UploadDataToDatabase and read it back with LoadFromDatabase or UpdateString; the save is a
 * '~'-separated field list closed by '%', followed by a run of '0'/'1' unlock flags grouped by
 * family, one per car in each family.
 */
using System;
using System.Linq;
using DatabaseControl;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The garage: game manager, preferences and cloud save, money, car selection, ads and the shop.
public class GarageTests : SceneTest
{
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so 0 means both "never set" and "locked".
    /// </summary>
    static int Pref(string key) { return PlayerPrefs.GetInt(key); }

    // The account kim/pw, and the credentials this device saved.
    static void SignIn(string password)
    {
        // The account always has password "pw"; storing another device password makes the database
        // refuse the saved login, as the Fail test does.
        AccountDatabase.CreateAccount("kim", "pw");
        PlayerPrefs.SetString("Credentials_U", "kim");
        PlayerPrefs.SetString("Credentials_P", password);
    }

    [Fact]
    public void J10_PlayerPreferences_NewAccountResetsTheCarsShowsTheTutorialAndLoadsPlateAndTime()
    {
        // The clock is fixed so the time loaded into _currentTime is the known string "10:20:30".
        GarageScene.Time.Clock = () => new DateTime(2026, 1, 1, 10, 20, 30);
        // The plate is saved before the scene starts, so the player's plate label loads it.
        PlayerPrefs.SetString(PlayerPreferencesID.VEHICLE_PLATE, "GR-123");
        GarageScene garage = Garage();
        Frame();
        // With no OLD_ACCOUNT key the scene treats the account as new: the tutorial shows and
        // every car is reset to colour 3.
        Assert.True(garage.Tutorial.activeSelf);
        Assert.Equal("GR-123", garage.Player.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        foreach (string car in new[] { "AE86", "E30", "SUPRA", "M3" })
        {
            Assert.Equal(3, Pref(car + PlayerPreferencesID.VEHICLE_COLOR_ID));
            // Each car also gets colour 3, wheel model 0 and wheel colour 0 unlocked, but only
            // AE86 is unlocked as a car.
            Assert.True(PlayerPreferences.isColorUnlocked(3, car) && PlayerPreferences.isWheelModelUnlocked(0, car) && PlayerPreferences.isWheelColorUnlocked(0, car));
        }
        Assert.True(PlayerPreferences.isCarUnlocked("AE86"));
        Assert.False(PlayerPreferences.isCarUnlocked("E30"));
        Assert.Equal("10:20:30", PlayerPreferences._currentTime);
        // Loading RACE leaves the manager in place, so it outlives a scene change.
        Load("RACE", () => { });
        Assert.True(garage.Manager != null);
    }

    [Fact]
    public void J10_PlayerPreferences_OldAccountKeepsItsCarsAndDropsTheTutorial()
    {
        // OLD_ACCOUNT set to 1 skips the new-account reset: the tutorial object is destroyed,
        // which Unity's == null reports, and E30's colour 3 stays locked.
        PlayerPrefs.SetInt(PlayerPreferencesID.OLD_ACCOUNT, 1);
        GarageScene garage = Garage();
        Run(0.1f);
        Assert.True(garage.Tutorial == null);
        Assert.False(PlayerPreferences.isColorUnlocked(3, "E30"));
    }

    [Fact]
    public void J10_PlayerPreferences_SavedPreferencesLoadBackUnderTheCarsBaseName()
    {
        // The clone name is saved and read under the base name, so
        // GetVehiclePreferences("SUPRA(Clone)") finds colour 4.
        PlayerPreferences._vehName = "SUPRA(Clone)";
        PlayerPreferences._vehColor = 4;
        PlayerPreferences._playerMoney = 900;
        PlayerPreferences._username = "kim";
        PlayerPreferences.setGearboxStatus(false);
        PlayerPreferences.SavePreferences();
        PlayerPreferences.AccountHasBeenCreated();
        // Zeroed here so that only LoadPreferences can bring back 4 and 900.
        PlayerPreferences._vehColor = PlayerPreferences._playerMoney = 0;
        PlayerPreferences.LoadPreferences();
        Assert.Equal((4, 900, false, 1), (PlayerPreferences._vehColor, PlayerPreferences._playerMoney, PlayerPreferences._useAuto, Pref(PlayerPreferencesID.OLD_ACCOUNT)));
        Assert.Equal(4, PlayerPreferences.GetVehiclePreferences("SUPRA(Clone)").vehicleColor);
        Assert.True(PlayerPreferences.CheckLoggedIn());
        // A stage flag is keyed by car name, '_' and stage index; isVehicleStageUnlocked checks it
        // for the current car, so stage 2 reads unlocked and stage 1 does not.
        PlayerPreferences.ChangeIntPreferences("SUPRA_2" + PlayerPreferencesID.VEHICLE_STAGE_UNLOCKED, 1);
        Assert.True(PlayerPreferences.isVehicleStageUnlocked(2));
        Assert.False(PlayerPreferences.isVehicleStageUnlocked(1));
    }

    [Fact]
    public void J11_PlayerPreferences_CloudSaveReadsBackIntoTheSamePreferencesFor53Cars()
    {
        // The car list comes from UpdateString, the same list the cloud save walks; it has 53
        // entries.
        string[] cars = new UpdateString().Cars.ToArray();
        SignIn("pw");
        PlayerPrefs.SetInt(PlayerPreferencesID.OLD_ACCOUNT, 1);
        PlayerPrefs.SetInt(PlayerPreferencesID.STATS_MONEY, 777);
        // One flag from each of the five unlock families, with the highest indices each family
        // accepts: wheel 391, colour 24, stage 2 and wheel colour 9.
        string[] flags = { "E30_VEHICLE_UNLOCKED", "R34_391_VEHICLE_WHEEL_UNLOCKED", "GT_24_COLOR_UNLOCKED", "GT_2_VEHICLE_STAGE_UNLOCKED", "GT_9_WHEELS_COLOR_UNLOCKED" };
        foreach (string flag in flags) PlayerPrefs.SetInt(flag, 1);
        GarageScene garage = Garage("MENU", cars, new int[53]);
        Frame();
        PlayerPreferences.UploadDataToDatabase();
        Run(0.1f);
        string saved = AccountDatabase.GetData("kim");
        // The fields trace as empty car name, ID 0, empty plate, four zeros for colour, wheel
        // colour, wheel and stage, money 777, gold 0, empty name, avatar 0, ad-free 0, gearbox 1,
        // then '%'.
        Assert.StartsWith("~0~~0~0~0~0~777~0~~0~0~1%", saved);
        Assert.Equal(53 * (1 + 392 + 25 + 3 + 10), saved.Length - saved.IndexOf('%') - 1);

        // Local prefs are wiped and the saved string fed back, so every value asserted afterwards
        // must come from the save.
        PlayerPrefs.DeleteAll();
        PlayerPreferences.SAVE_STRING = saved;
        PlayerPreferences.LoadFromDatabase();
        Frame();
        // Loading destroys the banner and this manager, yet an object tagged GAMEMANAGER exists
        // again afterwards.
        Assert.True(garage.Banner == null && garage.Manager == null);
        Assert.NotNull(GameObject.FindWithTag("GAMEMANAGER"));
        Assert.Equal(777, Pref(PlayerPreferencesID.STATS_MONEY));
        Assert.All(flags, flag => Assert.Equal(1, Pref(flag)));
        // A flag that was never set reads back as 0.
        Assert.Equal(0, Pref("E30_1_COLOR_UNLOCKED"));
    }

    [Fact]
    public void J11_PlayerPreferences_LogOutSavesThenForgetsTheCredentials()
    {
        SignIn("pw");
        Garage();
        Frame();
        // Logging out uploads first, so the stored data begins with the current car AE86, then
        // clears the username and both credential keys.
        PlayerPreferences.LogOut();
        Run(0.1f);
        Assert.StartsWith("AE86~0~", AccountDatabase.GetData("kim"));
        Assert.Equal("", PlayerPreferences._username);
        Assert.Equal("", PlayerPrefs.GetString("Credentials_U"));
    }

    [Fact]
    public void J12_PlayerPreferences_OutOfAdsStoresTheRewardTimesAndStartsTheClock()
    {
        GarageScene.Time.Clock = () => new DateTime(2026, 1, 1, 9, 5, 7);
        GarageScene garage = Garage();
        Frame();
        // Starting the garage stores LoadOnStart as 1; a successful UpdateString login resets it
        // to 0.
        Assert.Equal(1, Pref("LoadOnStart"));
        // Running out of ads records the current time and schedules rewards three and six hours
        // later: 09:05:07 gives 12:05:07 and 15:05:07.
        PlayerPreferences.SetTimeFromServer(true);
        Run(0.1f);
        Assert.Equal(("09:05:07", "12:05:07", "15:05:07"), (PlayerPreferences._outOfAdsTime, PlayerPreferences._nextRewardTime, PlayerPreferences._2ndRewardTime));
        Assert.Equal("12:05:07", PlayerPrefs.GetString("Next_Reward_Time"));
        // The clock starts by adding a Reward_Timer to the RewardTimer object.
        Assert.NotNull(garage.RewardTimer.GetComponent<Reward_Timer>());
        // At 22:05:07, adding three and six hours wraps past midnight to 01:05:07 and 04:05:07
        // with no day kept.
        GarageScene.Time.Clock = () => new DateTime(2026, 1, 1, 22, 5, 7);
        PlayerPreferences.SetTimeFromServer(true);
        Run(0.1f);
        Assert.Equal(("01:05:07", "04:05:07"), (PlayerPreferences._nextRewardTime, PlayerPreferences._2ndRewardTime));
    }

    [Fact]
    public void J13_PlayerStatsManager_ShowsAndSavesMoneyAndGold()
    {
        GarageScene garage = Garage();
        Frame();
        garage.Stats.SetPlayerMoney(100);
        garage.Stats.ButtonGivePlayerMoney(50);
        garage.Stats.SetPlayerGold(3);
        garage.Stats.ButtonGivePlayerGold(2);
        Frame();
        // Set and give add up, 100 + 50 = 150 and 3 + 2 = 5, and both labels and saved keys
        // follow.
        Assert.Equal(("150", "5"), (garage.Money.text, garage.Gold.text));
        Assert.Equal((150, 5), (Pref(PlayerPreferencesID.STATS_MONEY), Pref(PlayerPreferencesID.STATS_GOLD)));
    }

    [Fact]
    public void J13_PlayerStatsManager_ASpendPastZeroIsRefusedAndShowsTheShortage()
    {
        GarageScene garage = Garage();
        Frame();
        garage.Stats.SetPlayerMoney(100);
        // A spend that would go below zero returns false and changes nothing: 100 - 101 and 0 - 1
        // are both refused.
        Assert.False(garage.Stats.GivePlayerMoney(-101));
        Assert.False(garage.Stats.GivePlayerGold(-1));
        Assert.Equal(100, PlayerPreferences._playerMoney);
        Assert.True(garage.Stats.INSUFFICIENT_CASH.activeSelf && garage.Stats.INSUFFICIENT_GOLD.activeSelf);
        // The shortage panels hide again on their own within 2.1 seconds.
        Run(2.1f);
        Assert.False(garage.Stats.INSUFFICIENT_CASH.activeSelf || garage.Stats.INSUFFICIENT_GOLD.activeSelf);
    }

    [Fact]
    public void J16_RCC_CarSelectionExample_BrowsesAndBuysWithGoldOrCash()
    {
        GarageScene garage = Garage();
        RCC_CarSelectionExample selector = garage.Selector;
        Frame();
        // Four cars are spawned and only the first is active; the left arrow is hidden at the
        // first car.
        Assert.Equal(new[] { true, false, false, false }, selector._spawnedVehicles.Select(c => c.gameObject.activeSelf));
        Assert.False(selector.LEFT_ARROW.activeSelf);
        selector.NextVehicle();
        // E30 is offered through the reward button, not for sale.
        Assert.True(selector.CAR_2_REWARD_BTN.activeSelf);
        Assert.False(selector.buyVehicleButton.activeSelf);
        selector.NextVehicle();
        // SUPRA costs 20 gold, and its price text includes two trailing spaces.
        Assert.Equal("20  ", garage.Price.text);
        Assert.True(selector.btnVehicleGold.activeSelf && selector.buyVehicleButton.activeSelf);
        // With no gold the purchase fails and shows the gold shortage.
        selector.BuyVehicle();
        Assert.True(selector.INSUFFICIENT_GOLD.activeSelf);
        Assert.False(PlayerPreferences.isCarUnlocked("SUPRA"));
        garage.Stats.SetPlayerGold(25);
        // With 25 gold the purchase unlocks SUPRA and leaves 25 - 20 = 5, switching to the select
        // button.
        selector.BuyVehicle();
        Assert.True(PlayerPreferences.isCarUnlocked("SUPRA"));
        Assert.Equal(5, PlayerPreferences._playerGold);
        Assert.True(selector.selectVehicleButton.activeSelf);
        Assert.False(selector.btnVehicleGold.activeSelf);
        selector.NextVehicle();
        // M3, the last car, costs 30000 cash and hides the right arrow.
        Assert.Equal("30000", garage.Price.text);
        Assert.True(selector.btnVehicleMoney.activeSelf);
        Assert.False(selector.RIGHT_ARROW.activeSelf);
        garage.Stats.SetPlayerMoney(30000);
        // Buying with exactly 30000 leaves 0, so an equal balance is enough.
        selector.BuyVehicle();
        Assert.True(PlayerPreferences.isCarUnlocked("M3"));
        Assert.Equal(0, PlayerPreferences._playerMoney);
        Assert.False(selector.btnVehicleMoney.activeSelf);
        // Going back from M3 activates SUPRA, index 2, alone.
        selector.PreviousVehicle();
        Assert.Equal(new[] { false, false, true, false }, selector._spawnedVehicles.Select(c => c.gameObject.activeSelf));
    }

    [Fact]
    public void J16_RCC_CarSelectionExample_SelectsAndPutsBackTheCar()
    {
        GarageScene garage = Garage();
        RCC_CarSelectionExample selector = garage.Selector;
        Frame();
        selector.NextVehicle();
        // Selecting E30 makes it the active player vehicle and the shop's target, and saves ID 1
        // and the clone name.
        selector.SelectVehicle();
        RCC_CarControllerV3 car = selector._spawnedVehicles[1];
        Assert.Same(car, RCC_SceneManager.Instance.activePlayerVehicle);
        Assert.Same(car.gameObject, garage.Mods.pVehicleObject);
        Assert.Equal((1, "E30(Clone)"), (Pref(PlayerPreferencesID.VEHICLE_ID), PlayerPrefs.GetString(PlayerPreferencesID.VEHICLE_NAME)));
        car.SetCanControl(true);
        car.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
        Run(1);
        // After a second of driving, deselecting puts the car back at x 0 with engine RPM, control
        // and velocity all zero.
        selector.DeSelectVehicle();
        Frame();
        Assert.True(RCC_SceneManager.Instance.activePlayerVehicle == null);
        Assert.Equal((0f, 0f, false), (car.transform.position.x, car.engineRPM, car.canControl));
        Assert.Equal(0, car.GetComponent<Rigidbody>().velocity.magnitude);
        // SelectFirstVehicle always picks AE86 and stores its clone name.
        selector.SelectFirstVehicle();
        Assert.Same(selector._spawnedVehicles[0], RCC_SceneManager.Instance.activePlayerVehicle);
        Assert.Same(selector._spawnedVehicles[0].gameObject, garage.Mods.pVehicleObject);
        Assert.Equal("AE86(Clone)", PlayerPreferences._vehName);
    }

    [Fact]
    public void J24_RewardVidAds_AFinishedAdPaysAndTheLastStartsTheClock()
    {
        GarageScene garage = Garage();
        Frame();
        RewardVidAds ads = garage.RewardButton.GetComponent<RewardVidAds>();
        // A finished ad pays 5000 and lowers the count from 5 to 4, saved under "AvalabileADS";
        // the placement is "rewardedVideo".
        ads.ShowRewardedAd();
        Assert.Equal((5000, 4, 4), (PlayerPreferences._playerMoney, PlayerPreferences._avalabileAds, Pref("AvalabileADS")));
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
        // With one ad left, the first show pays and reaches 0; the second pays nothing, so money
        // ends at 10000.
        PlayerPreferences._avalabileAds = 1;
        ads.ShowRewardedAd();
        ads.ShowRewardedAd();
        Assert.Equal((10000, 0), (PlayerPreferences._playerMoney, PlayerPreferences._avalabileAds));
        // Reaching zero hides the ad panel and shows the timer panel; the timer component is added
        // on a later frame.
        Assert.True(garage.TimerPanel.activeSelf);
        Assert.False(GameObject.Find("AdPanel"));
        Run(0.1f);
        Assert.NotNull(garage.RewardTimer.GetComponent<Reward_Timer>());
    }

    [Fact]
    public void J24_RewardVidAds_StartWithNoAdsLeftStartsTheClock()
    {
        // A saved count of 0 starts the clock at scene start, with no ad shown.
        PlayerPrefs.SetInt("AvalabileADS", 0);
        GarageScene garage = Garage();
        Frame();
        Assert.NotNull(garage.RewardTimer.GetComponent<Reward_Timer>());
        Assert.True(garage.TimerPanel.activeSelf);
        Assert.False(GameObject.Find("AdPanel"));
    }

    /// <summary>
    /// Sets the current time, next reward time and zero ads before adding Reward_Timer, so it
    /// starts from these values.
    /// </summary>
    static Text Timer(string now, string next)
    {
        Text label = null;
        Load("TEST", () => label = Make<Text>("Timer", null, "RewardAdTimer"));
        PlayerPreferences._currentTime = now;
        PlayerPreferences._nextRewardTime = next;
        PlayerPreferences._avalabileAds = 0;
        label.gameObject.AddComponent<Reward_Timer>();
        return label;
    }

    [Fact]
    public void J25_Reward_Timer_CountsDownShowsItAndRefillsAtZero()
    {
        Text label = Timer("10:00:00", "10:01:02");
        Frame();
        // The first frame shows "Loading..."; the countdown appears on the second, as unpadded
        // h:m:s, 62 seconds giving "0:1:2".
        Assert.Equal("Loading...", label.text);
        Frame();
        Assert.Equal("0:1:2", label.text);
        Run(60.5f);
        Assert.Equal("0:0:2", label.text);
        Run(2);
        // At zero the label reads "0:0:0" while the count is still 0; one more second refills 5
        // ads and saves them.
        Assert.Equal("0:0:0", label.text);
        Assert.Equal(0, PlayerPreferences._avalabileAds);
        Run(1);
        Assert.Equal("0:0:0", label.text);
        Assert.Equal((5, 5), (PlayerPreferences._avalabileAds, Pref("AvalabileADS")));
    }

    [Fact]
    public void J25_Reward_Timer_RefillsAtOnceWhenDueAndDoubleGivesTen()
    {
        Text label = Timer("10:00:00", "09:59:59");
        Frame();
        Frame();
        // A reward time already passed refills 5 at once.
        Assert.Equal(("0:0:0", 5), (label.text, PlayerPreferences._avalabileAds));
        // DoubleReward makes the refill 10, both in memory and in the saved key.
        label.GetComponent<Reward_Timer>().DoubleReward();
        Run(2);
        Assert.Equal(("0:0:0", 10, 10), (label.text, PlayerPreferences._avalabileAds, Pref("AvalabileADS")));
    }

    [Fact]
    public void J25_Reward_Timer_ARewardTimePastMidnightIsNotADayTooLong()
    {
        // "25:15:00" and "01:15:00" both count as three hours after 22:15; from 00:30, "25:15:00"
        // counts as 45 minutes; a wait longer than three hours, as in the last case, is treated as
        // due and refills 5.
        foreach ((string now, string next, string shown, int ads) in new[] { ("22:15:00", "25:15:00", "3:0:0", 0), ("22:15:00", "01:15:00", "3:0:0", 0), ("00:30:00", "25:15:00", "0:45:0", 0), ("08:00:00", "11:41:09", "0:0:0", 5) })
        {
            Text label = Timer(now, next);
            Frame();
            Frame();
            Assert.Equal((shown, ads), (label.text, PlayerPreferences._avalabileAds));
        }
    }

    [Fact]
    public void J35_VideoAd_ShowsOnceToAnOldAccountWithAds()
    {
        // _canShowAd alone is not enough: without OLD_ACCOUNT no ad is shown.
        PlayerPreferences._canShowAd = true;
        Load("TEST", () => Make<VideoAd>("Ad"));
        Frame();
        Assert.Empty(Advertisement.Shown);
        PlayerPrefs.SetInt(PlayerPreferencesID.OLD_ACCOUNT, 1);
        PlayerPreferences._canShowAd = true;
        Load("TEST", () => Make<VideoAd>("Ad"));
        Frame();
        // The first old-account scene shows one "video" ad and clears _canShowAd, so the second
        // scene shows none.
        Load("TEST", () => Make<VideoAd>("Ad"));
        Frame();
        Assert.Equal(new[] { "video" }, Advertisement.Shown);
        Assert.False(PlayerPreferences._canShowAd);
        PlayerPreferences._canShowAd = true;
        // AdFree set to 1 suppresses the ad even with _canShowAd true.
        PlayerPrefs.SetInt("AdFree", 1);
        Load("TEST", () => Make<VideoAd>("Ad"));
        Frame();
        Assert.Single(Advertisement.Shown);
    }

    /// <summary>
    /// Fields in save order: car name, ID, plate, colour, wheel colour, wheel model, stage, money,
    /// gold, player name, avatar, ad-free and gearbox, closed by '%'.
    /// </summary>
    const string Fields = "SUPRA~18~GR-7~22~4~2~1~1234~56~Kim~3~1~0%";

    [Fact]
    public void J33_UpdateString_LogsInAndWritesTheSavedAccountIntoThePreferences()
    {
        char[] flags = new string('0', 53 * 431).ToCharArray();
        // Flags are grouped by family: index 1 is E30's car flag; 53 + 392 × 52 + 391 is the last
        // car's wheel 391; the final index is its wheel colour 9.
        flags[1] = flags[53 + 392 * 52 + 391] = flags[53 * 431 - 1] = '1';
        SignIn("pw");
        // The save is written straight into the database under kim/pw, so UpdateString can fetch
        // it after logging in.
        DCFSet("kim", "pw", Fields + new string(flags));
        Load("TEST", () => Make<UpdateString>("Loader"));
        Run(0.1f);
        Assert.Equal(("SUPRA", 18, "GR-7", "Kim"), (PlayerPrefs.GetString(PlayerPreferencesID.VEHICLE_NAME), Pref(PlayerPreferencesID.VEHICLE_ID), PlayerPrefs.GetString(PlayerPreferencesID.VEHICLE_PLATE), PlayerPrefs.GetString("PlayerName")));
        Assert.Equal(new[] { 22, 4, 2, 1, 1234, 56, 3, 1, 0 }, new[] { "SUPRA_VEHICLE_COLOR_ID", "SUPRA_VEHICLE_WHEELS_COLOR_ID", "SUPRA_VEHICLE_WHEELS_ID", "SUPRA_CURRENT_VEHICLE_STAGE", "STATS_MONEY", "STATS_GOLD", "AvatarID", "AdFree", "GearBox Status" }.Select(Pref));
        // AE86's car flag stays 0 because index 0 was left '0'.
        Assert.Equal(new[] { 0, 1, 1, 1 }, new[] { "AE86_VEHICLE_UNLOCKED", "E30_VEHICLE_UNLOCKED", "GT_391_VEHICLE_WHEEL_UNLOCKED", "GT_9_WHEELS_COLOR_UNLOCKED" }.Select(Pref));
        Assert.Equal(0, Pref("GT_8_WHEELS_COLOR_UNLOCKED"));
        Assert.Equal(0, Pref("LoadOnStart"));
    }

    [Fact]
    public void J33_UpdateString_ARefusedLoginLogsFail()
    {
        SignIn("guess");
        Load("TEST", () => Make<UpdateString>("Loader"));
        Run(0.1f);
        // A wrong stored password makes the login fail, logs "Fail" and leaves LoadOnStart at 1.
        Assert.Contains("Fail", EngineHost.Log);
        Assert.Equal(1, Pref("LoadOnStart"));
    }

    /// <summary>
    /// Runs the request enumerator to its end in one call, without waiting for frames.
    /// </summary>
    static void DCFSet(string user, string password, string data)
    {
        System.Collections.IEnumerator request = DCF.SetUserData(user, password, data);
        while (request.MoveNext()) { }
    }
}
