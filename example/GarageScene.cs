// The MENU scene, built in code from the project's own classes (scenes are not written as files).
// The example loads it; the tests build their scenes with it too.
using DatabaseControl;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GarageScene
{
    static TimePage timePage;

    public GameObject Manager, Tutorial, Player, Dashboard, Customizer, RewardButton, TimerPanel, RewardTimer, Banner;
    public PlayerPreferences Preferences;
    public VehicleModsManager Mods;
    public PlayerStatsManager Stats;
    public RCC_CarSelectionExample Selector;
    public Text Money, Gold, Price, Speed;

    // A clean engine stand-in and clean servers; the time page on this machine.
    public static void StartServices()
    {
        EngineHost.Reset();
        PhotonNetwork.Reset();
        AccountDatabase.Reset();
        Advertisement.Shown.Clear();
        if (timePage == null) timePage = new TimePage();
        timePage.Clock = () => System.DateTime.Now;
        PlayerPreferences.time_url = timePage.Url;
    }

    public static TimePage Time { get { return timePage; } }

    public static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    public static T Make<T>(string name, GameObject parent = null, string tag = "Untagged") where T : Component
    {
        return Make(name, parent, tag).AddComponent<T>();
    }

    static GameObject[] Many(string name, int count, GameObject parent)
    {
        GameObject[] list = new GameObject[count];
        for (int i = 0; i < count; i++) list[i] = Make(name + i, parent);
        return list;
    }

    // A wheel model: the caliper sprite is the first grandchild.
    static GameObject Wheel(string name, GameObject parent)
    {
        GameObject wheel = parent == null ? EngineHost.Prefab(name) : Make(name, parent);
        Make<SpriteRenderer>("Caliper", Make("Hub", wheel));
        return wheel;
    }

    // A car prefab as TEMP_MODS finds its parts: wheel slots in child 0, the body in child 1, the
    // plate number under child 9.
    public TEMP_MODS Car(string name, int price, int gold)
    {
        GameObject car = EngineHost.Prefab(name);
        car.AddComponent<RCC_CarControllerV3>();
        GameObject slots = Make("Wheels", car);
        for (int i = 0; i < 4; i++) Wheel("Stock", Make("Slot" + i, slots));
        Renderer body = Make<Renderer>("Body", car);
        body.sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = "Paint" } };
        Many("Part", 7, car);
        Make<Text>("Number", Make("Plate", car), "PLATE_NUMBER_OBJECT");
        car.AddComponent<RCC_CharacterController>();
        car.AddComponent<PhotonView>();
        TEMP_MODS mods = car.AddComponent<TEMP_MODS>();
        mods.CAR_BODY = body;
        mods.KMH_DISPLAY = Speed;
        mods.RPMNeedle = Dashboard.transform.GetChild(1).gameObject;
        mods.VEHICLE_WHEELS = new GameObject[4];
        mods.WHEELS_MATERIALS = new SpriteRenderer[4];
        mods.vehicle_name = name;
        mods.vehiclePrice = price;
        mods.vehicleGold = gold;
        mods.initial_vehicleColor = 3;
        mods.KMH_STOCK = 200;
        mods.HP_STOCK = 300;
        mods.BNM_STOCK = 2000;
        return mods;
    }

    // Builds the garage inside a scene loader; carPrices gives each car's cash price (a negative
    // price is that many gold).
    public GarageScene(string[] carNames, int[] carPrices)
    {
        Manager = Make("GameManager", null, "GAMEMANAGER");
        Money = Make<Text>("Money", Manager);
        Gold = Make<Text>("Gold", Manager);
        Tutorial = Make("MENU_TUTORIAL", null, "Untagged", false);
        Player = Make("PlayerController");
        Player.AddComponent<LicensePlateController>();
        Make<Text>("Number", Make("Plate", Player), "PLATE_NUMBER_OBJECT");
        Dashboard = Make("Dashboard", null, "RCCANV");
        Dashboard.AddComponent<RCC_DashboardInputs>();
        Speed = Make<Text>("KMH", Dashboard);
        Make("RPMNeedle", Dashboard);
        Customizer = Make("RCC_CustomizerExample");
        Customizer.AddComponent<RCC_CustomizerExample>();
        Banner = Make("Banner", null, "BannerAdManager");
        Banner.AddComponent<BannerAd>();

        GameObject selectorObject = Make("_RCCCarSelectionExample");
        Selector = selectorObject.AddComponent<RCC_CarSelectionExample>();
        Selector.spawnPosition = Make("SpawnPoint").transform;
        Selector.spawnableVehicles = new RCC_CarControllerV3[carNames.Length];
        for (int i = 0; i < carNames.Length; i++)
            Selector.spawnableVehicles[i] = Car(carNames[i], System.Math.Max(carPrices[i], 0), System.Math.Max(-carPrices[i], 0)).GetComponent<RCC_CarControllerV3>();
        Selector.color_locks = Many("ColorLock", 25, selectorObject);
        Selector.wheel_color_locks = Many("CaliperLock", 10, selectorObject);
        Selector.wheel_model_locks = Many("WheelLock", 3, selectorObject);
        Selector.stage_locks = Many("StageLock", 3, selectorObject);
        Selector.stage_check = Many("StageCheck", 3, selectorObject);
        Selector.buyColorButton = Make("BuyColor", selectorObject);
        Selector.buyColorGoldButton = Make("BuyColorGold", selectorObject);
        Selector.buyVehicleButton = Make("BuyVehicle", selectorObject);
        Selector.buyWheelButton = Make("BuyWheel", selectorObject);
        Selector.buyStageButton = Make("BuyStage", selectorObject);
        Selector.selectVehicleButton = Make("SelectVehicle", selectorObject);
        Selector.buyCaliperButton = Make("BuyCaliper", selectorObject);
        Selector.btnVehicleGold = Make("PriceGold", selectorObject);
        Selector.btnVehicleMoney = Make("PriceMoney", selectorObject);
        Selector.CAR_2_REWARD_BTN = Make("CarReward", selectorObject);
        Selector.txt_price = Price = Make<Text>("Price", selectorObject);
        Selector.INSUFFICIENT_CASH = Make("NoCash", selectorObject, "Untagged", false);
        Selector.INSUFFICIENT_GOLD = Make("NoGold", selectorObject, "Untagged", false);
        Selector.LEFT_ARROW = Make("Left", selectorObject);
        Selector.RIGHT_ARROW = Make("Right", selectorObject);

        Preferences = Manager.AddComponent<PlayerPreferences>();
        Preferences.pController = Player;
        Preferences.MENU_TUTORIAL = Tutorial;
        Mods = Manager.AddComponent<VehicleModsManager>();
        Mods.COLOR_LIST = new Material[25];
        for (int i = 0; i < 25; i++)
            Mods.COLOR_LIST[i] = new Material(Shader.Find("Standard")) { name = "Color" + i, color = new Color(i / 24f, 0.5f, 1 - i / 24f) };
        Mods.WHEELS_COLOR_LIST = new[] { Wheel("Rim0", null), Wheel("Rim1", null), Wheel("Rim2", null) };
        Mods.BRAKE_CALIPER_COLORS = new Sprite[10];
        for (int i = 0; i < 10; i++) Mods.BRAKE_CALIPER_COLORS[i] = new Sprite { name = "Caliper" + i };
        Mods.CarSelectionObject = selectorObject;
        Mods.vehPriceOB = Make("StagePrice", Manager);
        Mods.stage_price_text = Make<Text>("StagePriceText", Manager);
        Mods.STOCK_STAGE_CHECKMARK = Make("StockCheck", Manager, "Untagged", false);
        Mods.WHEELS_INSUFFICIENT_CASH = Make("WheelsNoCash", Manager, "Untagged", false);
        Mods.ENGINE_INSUFFICIENT_CASH = Make("EngineNoCash", Manager, "Untagged", false);
        Mods.CALIPERS_INSUFFICIENT_CASH = Make("CalipersNoCash", Manager, "Untagged", false);
        Stats = Manager.AddComponent<PlayerStatsManager>();
        Stats.txt_Money = Money;
        Stats.txt_Gold = Gold;
        Stats.INSUFFICIENT_CASH = Make("StatsNoCash", Manager, "Untagged", false);
        Stats.INSUFFICIENT_GOLD = Make("StatsNoGold", Manager, "Untagged", false);

        GameObject panel = Make("AdPanel");
        RewardButton = Make("RewardButton", Make("AdRow", panel));
        RewardVidAds ads = RewardButton.AddComponent<RewardVidAds>();
        ads.GM = Stats;
        ads.TimerText = TimerPanel = Make("TimerPanel", null, "Untagged", false);
        RewardTimer = Make("RewardTimer", null, "RewardAdTimer");
        RewardTimer.AddComponent<Text>();
    }

    // The shown car.
    public TEMP_MODS Shown { get { return Selector._spawnedVehicles[Selector.selectedIndex].GetComponent<TEMP_MODS>(); } }
}
