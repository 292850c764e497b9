/*
 * Keeps the player's profile in static fields mirrored from Unity PlayerPrefs, and moves it
 * between PlayerPrefs, a remote user database and Photon player properties. One instance survives
 * scene loads. Its Awake loads the fields, registers itself in thisObj so static methods can run
 * coroutines, and fetches the current time from a web page. SaveToDatabase packs the profile and
 * per-vehicle unlock flags into one delimited string for upload. LoadFromDatabase unpacks that
 * same layout back into PlayerPrefs and reloads the scene. Reward ad times are derived from the
 * fetched time and also kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class PlayerPreferences : MonoBehaviour
{
    /// <summary>
    /// Profile values shared by other scripts; PlayerPrefs changes only when SavePreferences or a
    /// ChangeXPreferences call writes it.
    /// </summary>
    public static int _playerMoney;
    public static int _playerGold;
    /// <summary>
    /// 0 for a new profile and 1 once AccountHasBeenCreated runs; Start uses it to choose between
    /// resetting vehicles with the tutorial and removing the tutorial.
    /// </summary>
    public static int _oldAccount;
    /// <summary>
    /// May carry a parenthesised suffix; GetVehicleName strips it before the name is used as the
    /// prefix of per-vehicle keys.
    /// </summary>
    public static string _vehName;
    public static int _vehID;
    public static string _vehPlate;
    /// <summary>
    /// _vehColor, _vehWColor, _wheelsID and _vehicleStage belong to the current vehicle: they are
    /// loaded and saved under keys prefixed with its stripped name.
    /// </summary>
    public static int _vehColor;
    public static int _vehWColor;
    public static int _wheelsID;
    public static int _vehicleStage;

    //CUSTOMIZATION------------
    public static int[] colorStats;

    //Player Customization
    public static string _playerName;
    public static int _avatarID;

    //Login Credentials
    public static string _username;
    public static string _password;

    //Ads
    public static bool _outOfAds = false;
    /// <summary>
    /// Set in Awake; UploadDataToDatabase and SetTimeFromServer run coroutines through it, so an
    /// instance must have woken before they are called.
    /// </summary>
    static PlayerPreferences thisObj;
    public static int _adFree;
    /// <summary>
    /// Loaded as 5 when no stored count exists.
    /// </summary>
    public static int _avalabileAds = 0;

    //Time
    public static string _currentTime = string.Empty;
    /// <summary>
    /// These times are text whose first two characters are the hour, as UpdateRewardVars reads
    /// them.
    /// </summary>
    public static string _outOfAdsTime = string.Empty;
    public static string _nextRewardTime = string.Empty;
    public static string _2ndRewardTime = string.Empty;

    /// <summary>
    /// getTime takes the eight characters right after the first occurrence of time_div in this
    /// page's HTML.
    /// </summary>
    public static string time_url = "https://www.timeanddate.com/worldclock/fullscreen.html?n=49";
    public static string time_div = "<div id=i_time>";

    static bool created;
    public static bool _useAuto = false;
    public static bool _canShowAd;

    /// <summary>
    /// Optional; LoadVehiclePrefs passes the plate to its LicensePlateController only when this is
    /// set.
    /// </summary>
    public GameObject pController;
    public bool DONE_LOADING;

    public GameObject MENU_TUTORIAL;

    static bool pinged;

    /// <summary>
    /// Prefs are read again here. A new profile (_oldAccount 0) gets every vehicle reset, and in
    /// the MENU scene the tutorial is shown. A profile with value 1 has the tutorial destroyed, and
    /// any other value leaves it as it is.
    /// </summary>
    void Start()
    {
        LoadPreferences();

        if (_oldAccount == 0)
        {
            GetComponent<VehicleModsManager>().ResetAllVehiclesToInitial();

            if(SceneManager.GetActiveScene().name == "MENU")
                MENU_TUTORIAL.SetActive(true);
        }

        LoadVehiclePrefs();

        if (_oldAccount == 1)
            Destroy(MENU_TUTORIAL);
    }

    /// <summary>
    /// _username loads with an empty default and is emptied on logout, so any non-empty value
    /// counts as logged in.
    /// </summary>
    public static bool CheckLoggedIn()
    {
        if (_username != string.Empty)
            return true;
        else
            return false;
    }

    static bool logOut;

    /// <summary>
    /// The flag is set before uploading because setData checks it only after the upload finishes
    /// and then clears the credentials; the upload itself still uses them.
    /// </summary>
    public static void LogOut()
    {
        logOut = true;
        UploadDataToDatabase();
    }

    /// <summary>
    /// DontDestroyOnLoad keeps this object across scene loads. thisObj must be assigned before
    /// SetTimeFromServer, which starts its coroutine on it. Passing false only records _currentTime
    /// instead of deriving reward times.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        created = true;

        LoadPreferences();
        thisObj = this;

        SetTimeFromServer(false);
    }

    /// <summary>
    /// Copies stored values into the static fields; missing keys give 0 or an empty string unless a
    /// default is passed. _vehName is read first because the per-vehicle keys that follow are built
    /// from it.
    /// </summary>
    public static void LoadPreferences()
    {
        _vehName = PlayerPrefs.GetString(PlayerPreferencesID.VEHICLE_NAME);

        _oldAccount = PlayerPrefs.GetInt(PlayerPreferencesID.OLD_ACCOUNT);

        _vehID = PlayerPrefs.GetInt(PlayerPreferencesID.VEHICLE_ID);

        _vehPlate = PlayerPrefs.GetString(PlayerPreferencesID.VEHICLE_PLATE);

        _vehColor = PlayerPrefs.GetInt(GetVehicleName() + PlayerPreferencesID.VEHICLE_COLOR_ID);

        _vehWColor = PlayerPrefs.GetInt(GetVehicleName() + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_ID);

        _wheelsID = PlayerPrefs.GetInt(GetVehicleName() + PlayerPreferencesID.VEHICLE_WHEELS_ID);

        _vehicleStage = PlayerPrefs.GetInt(GetVehicleName() + PlayerPreferencesID.CURRENT_VEHICLE_STAGE);

        _playerMoney = PlayerPrefs.GetInt(PlayerPreferencesID.STATS_MONEY);

        _playerGold = PlayerPrefs.GetInt(PlayerPreferencesID.STATS_GOLD);

        _playerName = PlayerPrefs.GetString("PlayerName", string.Empty);
        _avatarID = PlayerPrefs.GetInt("AvatarID", 0);

        // 1, also the default, means automatic; any other stored value means manual.
        int gear = PlayerPrefs.GetInt("GearBox Status", 1);

        if (gear == 1)
            _useAuto = true;
        else
            _useAuto = false;

        _adFree = PlayerPrefs.GetInt("AdFree", 0);

        _username = PlayerPrefs.GetString("Credentials_U", string.Empty);
        _password = PlayerPrefs.GetString("Credentials_P", string.Empty);

        _outOfAdsTime = PlayerPrefs.GetString("Out_of_Ads_Time");
        _nextRewardTime = PlayerPrefs.GetString("Next_Reward_Time");
        _2ndRewardTime = PlayerPrefs.GetString("2nd_Reward_Time");

        _avalabileAds = PlayerPrefs.GetInt("AvalabileADS", 5);
    }

    /// <summary>
    /// Static entry point that relies on thisObj from Awake.
    /// </summary>
    public static void UploadDataToDatabase()
    {
        thisObj.SaveToDatabase();
    }

    public static string SAVE_STRING;

    /// <summary>
    /// Reloads from PlayerPrefs first, so the upload carries stored values, not in-memory changes
    /// that were never saved. The layout is twelve '~'-terminated header fields, the gearbox digit
    /// and '%'. Digit blocks follow, each covering every spawned vehicle in turn: unlock flags,
    /// then 392 wheel flags, 25 color flags, 3 stage flags and 10 wheel color flags per vehicle.
    /// With 2 vehicles that is 2 + 784 + 50 + 6 + 20 = 862 digits after '%'. LoadFromDatabase reads
    /// this exact order.
    /// </summary>
    public void SaveToDatabase()
    {
        LoadPreferences();

        SAVE_STRING = string.Empty;

        // Text fields must not contain '~' or '%', since LoadFromDatabase splits the string on
        // them.
        SAVE_STRING += _vehName + "~" + _vehID + "~" + _vehPlate + "~" + _vehColor + "~" + _vehWColor + "~" + _wheelsID
            + "~" + _vehicleStage + "~";

        SAVE_STRING += _playerMoney + "~" + _playerGold + "~" + _playerName + "~" + _avatarID + "~" + _adFree + "~";

        if (_useAuto)
            SAVE_STRING += "1%";
        else
            SAVE_STRING += "0%";

        // Vehicle order comes from this selector's spawned list; loading must see the same list in
        // the same order for flags to land on the right car.
        RCC_CarSelectionExample selector = FindObjectOfType<RCC_CarSelectionExample>();

        for (int j = 0; j < selector._spawnedVehicles.Count; j++)
        {
            // Splitting on '(' keeps the text before the first parenthesis, so 'Car(Clone)'
            // becomes 'Car', the prefix used in unlock keys.
            string[] actualName = selector._spawnedVehicles[j].gameObject.name.Split(new string[] { "(" }, System.StringSplitOptions.None);

            //Unlocked?
            if (isCarUnlocked(actualName[0]))
                SAVE_STRING += "1";
            else
                SAVE_STRING += "0";
        }

        for (int k = 0; k < selector._spawnedVehicles.Count; k++)
        {
            string[] actualName = selector._spawnedVehicles[k].gameObject.name.Split(new string[] { "(" }, System.StringSplitOptions.None);

            //Wheel Save
            for (int p = 0; p < 392; p++)
            {
                if (isWheelModelUnlocked(p, actualName[0]))
                    SAVE_STRING += "1";
                else
                    SAVE_STRING += "0";
            }
        }

        for (int l = 0; l < selector._spawnedVehicles.Count; l++)
        {
            string[] actualName = selector._spawnedVehicles[l].gameObject.name.Split(new string[] { "(" }, System.StringSplitOptions.None);

            //Color Save
            for (int p = 0; p < 25; p++)
            {
                if (isColorUnlocked(p, actualName[0]))
                    SAVE_STRING += "1";
                else
                    SAVE_STRING += "0";
            }
        }

        for (int m = 0; m < selector._spawnedVehicles.Count; m++)
        {
            string[] actualName = selector._spawnedVehicles[m].gameObject.name.Split(new string[] { "(" }, System.StringSplitOptions.None);

            //Stage Save
            for (int p = 0; p < 3; p++)
            {
                if (isVehicleStageUnlocked(p, actualName[0]))
                    SAVE_STRING += "1";
                else
                    SAVE_STRING += "0";
            }
        }

        for (int o = 0; o < selector._spawnedVehicles.Count; o++)
        {
            string[] actualName = selector._spawnedVehicles[o].gameObject.name.Split(new string[] { "(" }, System.StringSplitOptions.None);

            //Wheel Color Save
            for (int p = 0; p < 10; p++)
            {
                if (isWheelColorUnlocked(p, actualName[0]))
                    SAVE_STRING += "1";
                else
                    SAVE_STRING += "0";
            }
        }

        Debug.Log(SAVE_STRING);

        StartCoroutine(setData(SAVE_STRING));
    }
    /// <summary>
    /// Steps the DatabaseControl coroutine by hand and yields each value it produces, so Unity
    /// waits on them as if that routine ran directly. Credentials are cleared only after it has
    /// finished, and only when logging out.
    /// </summary>
    IEnumerator setData(string data)
    {
        IEnumerator request = DatabaseControl.DCF.SetUserData(_username, _password, data);
        while (request.MoveNext())
            yield return request.Current;

        if (logOut)
        {
            _username = string.Empty;
            _password = string.Empty;

            PlayerPrefs.SetString("Credentials_U", string.Empty);
            PlayerPrefs.SetString("Credentials_P", string.Empty);

            logOut = false;
        }
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, not only the ones this class uses; the static fields keep
    /// their values until LoadPreferences runs.
    /// </summary>
    public void ResetPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    public void ShowString()
    {
        Debug.Log(SAVE_STRING);
    }

    /// <summary>
    /// Expects SAVE_STRING to hold text in the SaveToDatabase layout. Header fields are read in
    /// turn: end is the next '~' after pos, the field is the text between them, and pos moves past
    /// that '~'. Numbers that fail to parse become 0.
    /// </summary>
    public static void LoadFromDatabase()
    {
        string temp_string;
        int pos, end;

        pos = SAVE_STRING.IndexOf("%");

        string dataBaseString = SAVE_STRING.Substring(0, pos);

        pos = 0; end = 0;

        end = dataBaseString.IndexOf("~", pos);
        _vehName = dataBaseString.Substring(pos, end - pos);
        pos = end + 1;

        end = dataBaseString.IndexOf("~", pos);
        temp_string = dataBaseString.Substring(pos, end - pos);
        int.TryParse(temp_string, out _vehID);
        pos = end + 1;

        end = dataBaseString.IndexOf("~", pos);
        _vehPlate = dataBaseString.Substring(pos, end - pos);
        pos = end + 1;

        end = dataBaseString.IndexOf("~", pos);
        temp_string = dataBaseString.Substring(pos, end - pos);
        int.TryParse(temp_string, out _vehColor);
        pos = end + 1;

        end = dataBaseString.IndexOf("~", pos);
        temp_string = dataBaseString.Substring(pos, end - pos);
        int.TryParse(temp_string, out _vehWColor);
        pos = end + 1;

        end = dataBaseString.IndexOf("~", pos);
        temp_string = dataBaseString.Substring(pos, end - pos);
        int.TryParse(temp_string, out _wheelsID);
        pos = end + 1;

        end = dataBaseString.IndexOf("~", pos);
        temp_string = dataBaseString.Substring(pos, end - pos);
        int.TryParse(temp_string, out _vehicleStage);
        pos = end + 1;

        end = dataBaseString.IndexOf("~", pos);
        temp_string = dataBaseString.Substring(pos, end - pos);
        int.TryParse(temp_string, out _playerMoney);
        pos = end + 1;

        end = dataBaseString.IndexOf("~", pos);
        temp_string = dataBaseString.Substring(pos, end - pos);
        int.TryParse(temp_string, out _playerGold);
        pos = end + 1;

        end = dataBaseString.IndexOf("~", pos);
        _playerName = dataBaseString.Substring(pos, end - pos);
        pos = end + 1;

        end = dataBaseString.IndexOf("~", pos);
        temp_string = dataBaseString.Substring(pos, end - pos);
        int.TryParse(temp_string, out _avatarID);
        pos = end + 1;

        end = dataBaseString.IndexOf("~", pos);
        temp_string = dataBaseString.Substring(pos, end - pos);
        int.TryParse(temp_string, out _adFree);
        pos = end + 1;

        // The gearbox digit is the single character after the twelfth '~'.
        temp_string = dataBaseString.Substring(pos, 1);
        if (temp_string[0] == '1')
            _useAuto = true;
        else
            _useAuto = false;

        // Runs after _vehName is parsed, so the per-vehicle values are written under the loaded
        // vehicle's keys.
        SavePreferences();

        // Flags start just after '%'; vehicle i's car unlock flag sits at flagsStart + i.
        int flagsStart = SAVE_STRING.IndexOf("%");

        RCC_CarSelectionExample sel = FindObjectOfType<RCC_CarSelectionExample>();

        flagsStart += 1;
        // The fixed offsets assume 53 vehicles: 53 unlock flags, then 53 × 392 = 20776 wheel
        // flags, 53 × 25 = 1325 color flags and 53 × 3 = 159 stage flags before the wheel color
        // block. Within a block, vehicle i starts at the block start plus i times the per-vehicle
        // size; its wheel flags, for example, begin at flagsStart + 53 + 392i.
        for (int i = 0; i < sel._spawnedVehicles.Count; i++)
        {
            string[] actualName = sel._spawnedVehicles[i].gameObject.name.Split(new string[] { "(" }, System.StringSplitOptions.None);

            //Car Unlocked
            int isCarUnlocked;

            temp_string = SAVE_STRING.Substring(flagsStart + i, 1);
            int.TryParse(temp_string, out isCarUnlocked);
            // Stored as the parsed digit, and the unlock checks treat only 1 as unlocked; a
            // non-digit character becomes 0.
            PlayerPrefs.SetInt(actualName[0] + PlayerPreferencesID.VEHICLE_UNLOCKED, isCarUnlocked);

            //Car Wheel
            int pos3 = flagsStart + 53 + (392 * i);
            for (int j = 0; j < 392; j++)
            {
                int isWheelUnlocked;
                temp_string = SAVE_STRING.Substring(pos3 + j, 1);
                int.TryParse(temp_string, out isWheelUnlocked);

                PlayerPrefs.SetInt(actualName[0] + "_" + j + PlayerPreferencesID.VEHICLE_WHEEL_UNLOCKED, isWheelUnlocked);
            }

            //Car Colors
            pos3 = flagsStart + 53 + 20776 + (25 * i);
            for (int j = 0; j < 25; j++)
            {
                int isColorUnlocked;
                temp_string = SAVE_STRING.Substring(pos3 + j, 1);
                int.TryParse(temp_string, out isColorUnlocked);

                PlayerPrefs.SetInt(actualName[0] + "_" + j + PlayerPreferencesID.VEHICLE_COLOR_UNLOCKED, isColorUnlocked);
            }

            //Car Stage
            pos3 = flagsStart + 53 + 20776 + 1325 + (3 * i);
            for (int j = 0; j < 3; j++)
            {
                int isStageUnlocked;
                temp_string = SAVE_STRING.Substring(pos3 + j, 1);
                int.TryParse(temp_string, out isStageUnlocked);

                PlayerPrefs.SetInt(actualName[0] + "_" + j + PlayerPreferencesID.VEHICLE_STAGE_UNLOCKED, isStageUnlocked);
            }

            //Car Wheel Colors
            pos3 = flagsStart + 53 + 20776 + 1325 + 159 + (10 * i);
            for (int j = 0; j < 10; j++)
            {
                int isWheelColorUnlocked;
                temp_string = SAVE_STRING.Substring(pos3 + j, 1);
                int.TryParse(temp_string, out isWheelColorUnlocked);

                PlayerPrefs.SetInt(actualName[0] + "_" + j + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_UNLOCKED, isWheelColorUnlocked);
            }
        }

        print(SAVE_STRING);

        // Runs after every pref is written: the banner is destroyed, the GAMEMANAGER-tagged object
        // removed and the active scene reloaded. The BannerAdManager tag must be present, since
        // FindWithTag returns null otherwise.
        GameObject banner = GameObject.FindWithTag("BannerAdManager");
        banner.GetComponent<BannerAd>().DestroyBanner();

        GameObject preferences = GameObject.FindWithTag("GAMEMANAGER");
        Destroy(preferences);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Keeps PlayerPrefs and _useAuto in step, with 1 meaning automatic as LoadPreferences reads
    /// it.
    /// </summary>
    public static void setGearboxStatus(bool status)
    {
        if (status == true)
            PlayerPrefs.SetInt("GearBox Status", 1);
        else
            PlayerPrefs.SetInt("GearBox Status", 0);

        _useAuto = status;
    }

    /// <summary>
    /// Each unlock check reads name + '_' + id + suffix, e.g. 'Car_3_VEHICLE_WHEEL_UNLOCKED', and
    /// only a stored 1 counts, so a missing key means locked. One-argument overloads use the
    /// current vehicle from GetVehicleName; two-argument ones use the given name.
    /// </summary>
    public static bool isWheelModelUnlocked(int wheelID)
    {
        int isWheelUnlocked = PlayerPrefs.GetInt(GetVehicleName() + "_" + wheelID + PlayerPreferencesID.VEHICLE_WHEEL_UNLOCKED);

        if (isWheelUnlocked == 1)
            return true;
        else
            return false;
    }

    public static bool isWheelModelUnlocked(int wheelID, string name)
    {
        int isWheelUnlocked = PlayerPrefs.GetInt(name + "_" + wheelID + PlayerPreferencesID.VEHICLE_WHEEL_UNLOCKED);

        if (isWheelUnlocked == 1)
            return true;
        else
            return false;
    }

    public static bool isColorUnlocked(int colorID)
    {
        int isColorUnlocked = PlayerPrefs.GetInt(GetVehicleName() + "_" + colorID + PlayerPreferencesID.VEHICLE_COLOR_UNLOCKED);

        if (isColorUnlocked == 1)
            return true;
        else
            return false;
    }

    public static bool isColorUnlocked(int colorID, string name)
    {
        int isColorUnlocked = PlayerPrefs.GetInt(name + "_" + colorID + PlayerPreferencesID.VEHICLE_COLOR_UNLOCKED);

        if (isColorUnlocked == 1)
            return true;
        else
            return false;
    }

    public static bool isVehicleStageUnlocked(int _vehStage)
    {
        int isStageUnlocked = PlayerPrefs.GetInt(GetVehicleName() + "_" + _vehStage + PlayerPreferencesID.VEHICLE_STAGE_UNLOCKED);

        if (isStageUnlocked == 1)
            return true;
        else
            return false;
    }

    public static bool isVehicleStageUnlocked(int _vehStage, string name)
    {
        int isStageUnlocked = PlayerPrefs.GetInt(name + "_" + _vehStage + PlayerPreferencesID.VEHICLE_STAGE_UNLOCKED);

        if (isStageUnlocked == 1)
            return true;
        else
            return false;
    }

    public static bool isWheelColorUnlocked(int caliperID)
    {
        int isWheelColorUnlocked = PlayerPrefs.GetInt(GetVehicleName() + "_" + caliperID + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_UNLOCKED);

        if (isWheelColorUnlocked == 1)
            return true;
        else
            return false;
    }

    public static bool isWheelColorUnlocked(int caliperID, string name)
    {
        int isWheelColorUnlocked = PlayerPrefs.GetInt(name + "_" + caliperID + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_UNLOCKED);

        if (isWheelColorUnlocked == 1)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Keyed by name plus suffix with no index, e.g. 'Car_VEHICLE_UNLOCKED'.
    /// </summary>
    public static bool isCarUnlocked(string vehName)
    {
        int isCarUnlocked = PlayerPrefs.GetInt(vehName + PlayerPreferencesID.VEHICLE_UNLOCKED);

        if (isCarUnlocked == 1)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Writes 1 both in memory and in PlayerPrefs, so later Start calls destroy the tutorial and
    /// skip the vehicle reset.
    /// </summary>
    public static void AccountHasBeenCreated()
    {
        Debug.Log("=======-----ACCOUNT IS CREATING-----=======");

        _oldAccount = 1;

        Debug.Log("=======-----ACCOUNT IS BEING CREATING-----=======");

        PlayerPreferences.ChangeIntPreferences(PlayerPreferencesID.OLD_ACCOUNT, 1);

        Debug.Log("=======-----ACCOUNT HAS BEEN CREATED-----=======");
    }

    /// <summary>
    /// Writes back what LoadPreferences reads except the reward times and ad count. Per-vehicle
    /// values go under the current vehicle name; if _vehName is null the key is just the suffix,
    /// since concatenating null adds nothing.
    /// </summary>
    public static void SavePreferences()
    {
        PlayerPrefs.SetString(PlayerPreferencesID.VEHICLE_NAME, _vehName);
        PlayerPrefs.SetString(PlayerPreferencesID.VEHICLE_PLATE, _vehPlate);

        PlayerPrefs.SetInt(PlayerPreferencesID.OLD_ACCOUNT, _oldAccount);
        PlayerPrefs.SetInt(PlayerPreferencesID.VEHICLE_ID, _vehID);
        
        PlayerPrefs.SetInt(GetVehicleName() + PlayerPreferencesID.VEHICLE_COLOR_ID, _vehColor);
        PlayerPrefs.SetInt(GetVehicleName() + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_ID, _vehWColor);
        PlayerPrefs.SetInt(GetVehicleName() + PlayerPreferencesID.VEHICLE_WHEELS_ID, _wheelsID);
        PlayerPrefs.SetInt(GetVehicleName() + PlayerPreferencesID.CURRENT_VEHICLE_STAGE, _vehicleStage);

        PlayerPrefs.SetInt(PlayerPreferencesID.STATS_MONEY, _playerMoney);
        PlayerPrefs.SetInt(PlayerPreferencesID.STATS_GOLD, _playerGold);

        PlayerPrefs.SetString("PlayerName", _playerName);
        PlayerPrefs.SetInt("AvatarID", _avatarID);

        PlayerPrefs.SetString("Credentials_U", _username);
        PlayerPrefs.SetString("Credentials_P", _password);

        PlayerPrefs.SetInt("AdFree", _adFree);

        int gear;
        if (_useAuto)
            gear = 1;
        else
            gear = 0;
        PlayerPrefs.SetInt("GearBox Status", gear);
    }

    #region " ::CHANGE PREFERENCES:: "
    /// <summary>
    /// This will change the value of the prefence based on the PREF_ID given via a <STRING>
    /// </summary>
    public static void ChangeStringPreferences(string PREF_ID, string PREF_VALUE)
    {
        PlayerPrefs.SetString(PREF_ID, PREF_VALUE);
        Debug.Log("Changed STRING Pref. " + PREF_ID + " to: " + PREF_VALUE);
    }

    /// <summary>
    /// This will change the value of the prefence based on the PREF_ID given via a <INTEGER>
    /// </summary>
    public static void ChangeIntPreferences(string PREF_ID, int PREF_VALUE)
    {
        // Only PlayerPrefs is written; callers such as PlayerStatsManager set the matching static
        // field themselves.
        PlayerPrefs.SetInt(PREF_ID, PREF_VALUE);
    }
    #endregion

    /// <summary>
    /// Hands the loaded plate text to pController's LicensePlateController; without pController
    /// only the log runs.
    /// </summary>
    public void LoadVehiclePrefs()
    {
        if (pController != null)
        {
            pController.GetComponent<LicensePlateController>().LoadVehiclePlayer(_vehPlate);
        }

        Debug.Log("Loaded " + _vehPlate);
    }

    /// <summary>
    /// Returns the text of _vehName before the first '(', or null when _vehName is null.
    /// </summary>
    public static string GetVehicleName()
    {
        if (_vehName != null)
        {
            string[] actualName = _vehName.Split(new string[] { "(" }, System.StringSplitOptions.None);
            return actualName[0];
        }

        return null;
    }

    #region " ::LEADERBOARD PREFERENCES:: "
    /// <summary>
    /// Get the vehicle preferences of the current car based on the string
    /// </summary>
    /// <param name="carName">name of the car</param>
    /// <returns>a vehicle preferences object of the car's prefs</returns>
    public static VehiclePreferences GetVehiclePreferences(string carName)
    {
        if (carName != null)
        {
            VehiclePreferences vehPrefs = new VehiclePreferences();
            string[] actualName = carName.Split(new string[] { "(" }, System.StringSplitOptions.None);

            vehPrefs.vehicleColor = PlayerPrefs.GetInt(actualName[0] + PlayerPreferencesID.VEHICLE_COLOR_ID);

            vehPrefs.vehicleWheelsColor = PlayerPrefs.GetInt(actualName[0] + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_ID);

            vehPrefs.vehicleWheels = PlayerPrefs.GetInt(actualName[0] + PlayerPreferencesID.VEHICLE_WHEELS_ID);

            vehPrefs.vehicleStage = PlayerPrefs.GetInt(actualName[0] + PlayerPreferencesID.CURRENT_VEHICLE_STAGE);

            // The plate comes from the single global key whatever carName is, unlike the per-car
            // values above.
            vehPrefs.vehiclePlate = PlayerPrefs.GetString(PlayerPreferencesID.VEHICLE_PLATE);

            return vehPrefs;
        }
        return null;
    }
    #endregion


    /// <summary>
    /// Publishes the five values as strings in the owner's Photon custom properties;
    /// GetMultiplayervehiclePreferences reads the same keys back.
    /// </summary>
    public static void SetMultiplayerPreferences(VehiclePreferences vehPrefs, PhotonView player)
    {
        ExitGames.Client.Photon.Hashtable _CustomProperties = new ExitGames.Client.Photon.Hashtable();

        _CustomProperties.Add("vehicle_color", vehPrefs.vehicleColor.ToString());
        _CustomProperties.Add("vehicle_wheels_color_id", vehPrefs.vehicleWheelsColor.ToString());
        _CustomProperties.Add("vehicle_wheels_id", vehPrefs.vehicleWheels.ToString());
        _CustomProperties.Add("vehicle_stage", vehPrefs.vehicleStage.ToString());
        _CustomProperties.Add("vehicle_plate", vehPrefs.vehiclePlate);

        player.owner.SetCustomProperties(_CustomProperties);
    }

    public static VehiclePreferences GetMultiplayervehiclePreferences(PhotonView player)
    {
        VehiclePreferences vehPrefs = new VehiclePreferences();

        ExitGames.Client.Photon.Hashtable _CustomProperties = player.owner.customProperties;

        string vehColorID = (string)_CustomProperties["vehicle_color"];
        string vehWColorID = (string)_CustomProperties["vehicle_wheels_color_id"];
        string vehWheelID = (string)_CustomProperties["vehicle_wheels_id"];
        string vehStage = (string)_CustomProperties["vehicle_stage"];
        string vehPlate = (string)_CustomProperties["vehicle_plate"];

        // Any value that fails to parse leaves its field at 0.
        int.TryParse(vehColorID, out vehPrefs.vehicleColor);
        int.TryParse(vehWColorID, out vehPrefs.vehicleWheelsColor);
        int.TryParse(vehWheelID, out vehPrefs.vehicleWheels);
        int.TryParse(vehStage, out vehPrefs.vehicleStage);
        vehPrefs.vehiclePlate = vehPlate;

        return vehPrefs;
    }

    /// <summary>
    /// true derives reward times from the fetched time; false only records _currentTime. Needs
    /// thisObj.
    /// </summary>
    public static void SetTimeFromServer(bool updateRewardAds)
    {
        thisObj.StartCoroutine(getTime(updateRewardAds));
    }

    /// <summary>
    /// On a network or HTTP error only the error is logged and no time field changes.
    /// </summary>
    static IEnumerator getTime(bool updateRewardAds)
    {
        UnityWebRequest page = UnityWebRequest.Get(time_url);
        yield return page.SendWebRequest();
        if (page.isNetworkError || page.isHttpError)
        {
            Debug.Log(page.error);
        }
        else
        {
            string text = page.downloadHandler.text;
            int pos1 = text.IndexOf(time_div);
            pos1 += time_div.Length;

            if (updateRewardAds)
            {
                // Set before UpdateRewardVars because both reward times are derived from this
                // value.
                _outOfAdsTime = text.Substring(pos1, 8);
                UpdateRewardVars();
                PlayerPrefs.SetString("Out_of_Ads_Time", _outOfAdsTime);
            }
            else
            {
                _currentTime = text.Substring(pos1, 8);
            }
        }
    }

    /// <summary>
    /// Adds a Reward_Timer to the object tagged RewardAdTimer when one exists; otherwise does
    /// nothing.
    /// </summary>
    public static void AddTimerOnStart()
    {
        GameObject target = GameObject.FindWithTag("RewardAdTimer");

        if (target != null)
        {
            target.AddComponent<Reward_Timer>();
        }
    }

    /// <summary>
    /// Builds times 3 and 6 hours after _outOfAdsTime by replacing its first two characters, the
    /// hour, with (hour + 3) mod 24 and (hour + 6) mod 24, zero-padded. For example, '22:15:40'
    /// gives '01:15:40' and then '04:15:40'. An unparsable hour counts as 0, and _outOfAdsTime
    /// needs at least two characters.
    /// </summary>
    public static void UpdateRewardVars()
    {
        string h = _outOfAdsTime;
        h = h.Remove(2);
        int hr;
        int.TryParse(h, out hr);
        hr += 3;

        h = (hr % 24).ToString();
        if (h.Length < 2)
            h = "0" + h;

        _nextRewardTime = _outOfAdsTime;
        _nextRewardTime = _nextRewardTime.Remove(0, 2);

        _nextRewardTime = h + _nextRewardTime;

        PlayerPrefs.SetString("Next_Reward_Time", _nextRewardTime);

        // hr still holds the unwrapped sum, so adding 3 again gives hour + 6 before the modulo,
        // e.g. 25 becomes 28 and 28 mod 24 = 4.
        hr += 3;

        h = (hr % 24).ToString();
        if (h.Length < 2)
            h = "0" + h;

        _2ndRewardTime = _outOfAdsTime;
        _2ndRewardTime = _2ndRewardTime.Remove(0, 2);

        _2ndRewardTime = h + _2ndRewardTime;

        PlayerPrefs.SetString("2nd_Reward_Time", _2ndRewardTime);

        // Same step as AddTimerOnStart, taken once the new times are stored.
        GameObject target = GameObject.FindWithTag("RewardAdTimer");

        if (target != null)
        {
            target.AddComponent<Reward_Timer>();
        }

        Debug.Log("OOA: " + _outOfAdsTime + "\n" + "NRT: " + _nextRewardTime + "\n" + "2RT: " + _2ndRewardTime);
    }

    /// <summary>
    /// Unity calls this once when the game starts, setting LoadOnStart to 1 in PlayerPrefs.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void OnRuntimeMethodLoad()
    {
        PlayerPrefs.SetInt("LoadOnStart", 1);
    }
}

/// <summary>
/// Holds one vehicle's look, filled from PlayerPrefs by GetVehiclePreferences or from Photon
/// properties.
/// </summary>
public class VehiclePreferences
{
    public int vehicleColor;
    public int vehicleWheels;
    public int vehicleWheelsColor;
    public int vehicleStage;
    public string vehiclePlate;
}

/// <summary>
/// Key names for PlayerPrefs. Entries starting with '_' are suffixes joined to a vehicle name, plus
/// an index for the unlock flags. Renaming a key leaves values stored under the old name unread.
/// </summary>
public class PlayerPreferencesID : MonoBehaviour
{
    public static string OLD_ACCOUNT = "OLD_ACCOUNT";

    //PLAYER STATS
    public static string STATS_MONEY = "STATS_MONEY";
    public static string STATS_GOLD = "STATS_GOLD";

    //VEHICLE INFO
    public static string VEHICLE_NAME = "VEHICLE_NAME";
    public static string VEHICLE_ID = "VEHICLE_ID";
    public static string VEHICLE_PLATE = "VEHICLE_PLATE";

    public static string VEHICLE_UNLOCKED = "_VEHICLE_UNLOCKED";
    public static string CURRENT_VEHICLE_STAGE = "_CURRENT_VEHICLE_STAGE";

    public static string VEHICLE_COLOR_ID = "_VEHICLE_COLOR_ID";
    public static string VEHICLE_WHEELS_COLOR_ID = "_VEHICLE_WHEELS_COLOR_ID";
    public static string VEHICLE_WHEELS_ID = "_VEHICLE_WHEELS_ID";

	public static string VEHICLE_WHEELS_COLOR_UNLOCKED = "_WHEELS_COLOR_UNLOCKED";
    public static string VEHICLE_COLOR_UNLOCKED = "_COLOR_UNLOCKED";
	public static string VEHICLE_WHEEL_UNLOCKED = "_VEHICLE_WHEEL_UNLOCKED";
	public static string VEHICLE_STAGE_UNLOCKED = "_VEHICLE_STAGE_UNLOCKED";

    void Start()
    {
    }
}
