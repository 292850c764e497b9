/*
 * Restores a player's saved state from a remote account at startup. Start calls LogInOnStart,
 * which reads the stored credentials and runs the Login coroutine only when the LoadOnStart
 * preference is 1. A "Success" reply starts getData, which fetches the user's data string. A reply
 * that is neither "Error" nor empty is kept in the static saved_data. LoadFromDatabase then splits
 * it into PlayerPrefs entries: first the '~'-separated fields before '%', then one digit flag per
 * unlock after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpdateString : MonoBehaviour {
    #region Literal declarations
    public string _username;
    public string _password;
    /// <summary>
    /// Holds the last non-empty string returned by GetUserData; LoadFromDatabase reads it, so it
    /// must be set before that method runs.
    /// </summary>
    public static string saved_data = null;
    /// <summary>
    /// Scratch values reused for every parsed field; after a load they still hold the last field
    /// parsed.
    /// </summary>
    public static string outString = null;
    public static int outInt = 0;

    // Car Object List
    public List<string> Cars = new List<string>(new string[]
        {"AE86", "E30", "DODGE_RAM", "BUICK", "CHEVELLE",
        "MUSTANG_OLD", "CAMARO_OLD", "CUDA", "CHALLENGER_OLD",
        "CHARGER_OLD", "CORVETTE_OLD", "GT86", "GT86_RB", "370z", "EVO X",
        "WRX STI", "RX7", "R34",
        "SUPRA", "S13", "Z4", "BOXSTER", "GT500",
        "CHALLENGER_SRT", "MUSTANG", "CAMARO",
        "M2", "M3", "M3_DTM", "VIPER_OLD", "ZR1",
        "VIPER", "CORVETTE", "GRANTURISMO",
        "R8_OLD", "i8", "GTR", "GT-R_NISMO",
        "GT3", "GALLARDO", "AMG_GTS", "SLS AMG",
        "MP12", "R8", "720s", "GT3_RS", "458", "HURACAN",
        "VEYRON", "AGERA_R", "CHIRON", "CENTENARIO", "GT"
        });
    #endregion

    #region Initialization
    void Start()
    {
        LogInOnStart();
    }
    #endregion

    #region ImportantMethods

    //This variable is used to idetify whether or not
    //we already have data saved locally, 
    //and if so whether or not we need to select a new account
    public void LogInOnStart()
    {
        // GetInt returns 0 when the key is absent, so a fresh install never starts the remote load
        // here.
        int load = PlayerPrefs.GetInt("LoadOnStart");
        _username = PlayerPrefs.GetString("Credentials_U", string.Empty);
        _password = PlayerPrefs.GetString("Credentials_P", string.Empty);

        if(_username != string.Empty)//We have data saved locally
        {
            if(load == 1)//Select a new account, login and get new data
            {
                StartCoroutine(Login());
            }
        }
    }
    IEnumerator Login()
    {
        IEnumerator e = DatabaseControl.DCF.Login(_username, _password);
        // Steps the database coroutine by hand and passes each yielded value on to Unity so its
        // waits still happen; the reply is then read from the last value the enumerator exposes.
        while (e.MoveNext())
        {
            yield return e.Current;
        }
        string returned = e.Current as string;

        // Any reply other than exactly "Success" is only logged, and getData is not started.
        if(returned == "Success")
        {
            StartCoroutine(getData());
        }
        else
        {
            Debug.Log("Fail");
        }
    }
    IEnumerator getData()
    {
        IEnumerator e = DatabaseControl.DCF.GetUserData(_username, _password);
        while (e.MoveNext())
        {
            yield return e.Current;
        }
        string returned = e.Current as string;
        // An "Error" reply leaves LoadOnStart at 1, so the remote load is tried again on the next
        // start.
        if(returned != "Error")
        {
            //User selected acount, no need to get data again
            //It will only get it if player has NO saved data
            PlayerPrefs.SetInt("LoadOnStart", 0);

            // An empty reply still clears LoadOnStart but leaves every saved preference untouched.
            if(returned != string.Empty)
            {
                saved_data = returned;
                LoadFromDatabase();
            }
        }
}
    #endregion

    #region LastResortLoad
    /// <summary>
    /// saved_data must contain '%'. Before it are twelve '~'-terminated fields followed by one
    /// gearbox character; after it are fixed-width digit flags. Fields are read in a set order, so
    /// adding or moving one shifts every later field.
    /// </summary>
    public void LoadFromDatabase()
    {
        //Loads save data
        int flagsStart = saved_data.IndexOf("%");
        string dataBaseString = saved_data.Substring(0, flagsStart);
        string temp;
        int index = 0, i = 0;

        // Every field is read the same way: find the next '~' from index, take the text in
        // between, then move index past the separator. A missing '~' makes IndexOf return -1, and
        // Substring then throws.
        i = dataBaseString.IndexOf("~", index);
        outString = dataBaseString.Substring(index, i - index);
        index = i + 1;
        PlayerPrefs.SetString(PlayerPreferencesID.VEHICLE_NAME,
                outString);

        i = dataBaseString.IndexOf("~", index);
        temp = dataBaseString.Substring(index, i - index);
        // A non-numeric field makes TryParse set outInt to 0, so the vehicle id falls back to 0.
        int.TryParse(temp, out outInt);
        index = i + 1;
        PlayerPrefs.SetInt(PlayerPreferencesID.VEHICLE_ID,
                outInt);

        //Load currently selected vehicle's name and ID
        int CURRENT_VEHICLE_ID = outInt;

        i = dataBaseString.IndexOf("~", index);
        outString = dataBaseString.Substring(index, i - index);
        index = i + 1;
        PlayerPrefs.SetString(PlayerPreferencesID.VEHICLE_PLATE,
                outString);

        i = dataBaseString.IndexOf("~", index);
        temp = dataBaseString.Substring(index, i - index);
        int.TryParse(temp, out outInt);
        index = i + 1;
        // The per-vehicle keys use Cars[vehicle id] as their prefix, so the id must be in 0 to 52;
        // id 0, for example, writes under "AE86".
        PlayerPrefs.SetInt(Cars[CURRENT_VEHICLE_ID] + PlayerPreferencesID.VEHICLE_COLOR_ID,
                outInt);

        i = dataBaseString.IndexOf("~", index);
        temp = dataBaseString.Substring(index, i - index);
        int.TryParse(temp, out outInt);
        index = i + 1;
        PlayerPrefs.SetInt(Cars[CURRENT_VEHICLE_ID] + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_ID,
                outInt);

        i = dataBaseString.IndexOf("~", index);
        temp = dataBaseString.Substring(index, i - index);
        int.TryParse(temp, out outInt);
        index = i + 1;
        PlayerPrefs.SetInt(Cars[CURRENT_VEHICLE_ID] + PlayerPreferencesID.VEHICLE_WHEELS_ID,
                outInt);

        i = dataBaseString.IndexOf("~", index);
        temp = dataBaseString.Substring(index, i - index);
        int.TryParse(temp, out outInt);
        index = i + 1;
        PlayerPrefs.SetInt(Cars[CURRENT_VEHICLE_ID] + PlayerPreferencesID.CURRENT_VEHICLE_STAGE,
                outInt);

        i = dataBaseString.IndexOf("~", index);
        temp = dataBaseString.Substring(index, i - index);
        int.TryParse(temp, out outInt);
        index = i + 1;
        PlayerPrefs.SetInt(PlayerPreferencesID.STATS_MONEY,
                outInt);

        i = dataBaseString.IndexOf("~", index);
        temp = dataBaseString.Substring(index, i - index);
        int.TryParse(temp, out outInt);
        index = i + 1;
        PlayerPrefs.SetInt(PlayerPreferencesID.STATS_GOLD,
                outInt);

        i = dataBaseString.IndexOf("~", index);
        outString = dataBaseString.Substring(index, i - index);
        index = i + 1;
        PlayerPrefs.SetString("PlayerName",
                outString);

        i = dataBaseString.IndexOf("~", index);
        temp = dataBaseString.Substring(index, i - index);
        int.TryParse(temp, out outInt);
        index = i + 1;
        PlayerPrefs.SetInt("AvatarID",
                outInt);

        i = dataBaseString.IndexOf("~", index);
        temp = dataBaseString.Substring(index, i - index);
        int.TryParse(temp, out outInt);
        index = i + 1;
        PlayerPrefs.SetInt("AdFree",
                outInt);

        //Get Gearbox status
        temp = dataBaseString.Substring(index, 1);
        // Only the character '1' right after the last '~' turns the gearbox flag on; any other
        // character stores 0.
        if (temp[0] == '1')
        {
            outInt = 1;
        }
        else
        {
            outInt = 0;
        }
        PlayerPrefs.SetInt("GearBox Status",
                outInt);

        // Steps past the '%' so that flagsStart points at the first vehicle flag.
        flagsStart++;

        // The flags are laid out by section, each holding one run per car in Cars order. There are
        // 53 vehicle flags, then 53×392 = 20776 wheel flags, 53×25 = 1325 color flags, 53×3 = 159
        // stage flags and 53×10 = 530 wheel-color flags, 22843 characters in all.
        for (var count = 0; count < Cars.Count; count++)
        {
            string key = Cars[count];
            int val;

            // Update base vehicle availability
            string temp1 = saved_data.Substring(flagsStart + count, 1);
            // Each flag is one character, and a non-digit character is stored as 0.
            int.TryParse(temp1, out val);
            PlayerPrefs.SetInt(key + PlayerPreferencesID.VEHICLE_UNLOCKED,
                    val);

            //Vehicle wheel unlocks
            int startIndex = flagsStart + 53 + 392 * count;
            // For car 2 (DODGE_RAM) the wheel run starts at flagsStart + 53 + 784 and covers 392
            // flags, stored under "DODGE_RAM_0" to "DODGE_RAM_391" plus the suffix.
            for (int j = 0; j < 392; j++)
            {
                temp1 = saved_data.Substring(startIndex + j, 1);
                int.TryParse(temp1, out val);
                PlayerPrefs.SetInt(
                       key + "_" + j +
                       PlayerPreferencesID.VEHICLE_WHEEL_UNLOCKED,
                       val);
            }

            //Vehicle Color unlocks
            startIndex = flagsStart + 53 + 20776 + 25 * count;
            // Color runs follow all the wheel runs, so car 2's 25 flags begin at flagsStart + 53 +
            // 20776 + 50.
            for (int j = 0; j < 25; j++)
            {
                temp1 = saved_data.Substring(startIndex + j, 1);
                int.TryParse(temp1, out val);
                PlayerPrefs.SetInt(key + "_" + j
                        + PlayerPreferencesID.VEHICLE_COLOR_UNLOCKED, val);
            }

            //Vehicle Stage unlocks
            startIndex = flagsStart + 53 + 20776 + 1325 + 3 * count;
            for (int j = 0; j < 3; j++)
            {
                temp1 = saved_data.Substring(startIndex + j, 1);
                int.TryParse(temp1, out val);
                PlayerPrefs.SetInt(key + "_" + j
                                + PlayerPreferencesID.VEHICLE_STAGE_UNLOCKED, val);
            }

            //Vehicle wheels color unlocks
            startIndex = flagsStart + 53 + 20776 + 1325 + 159 + 10 * count;
            // The wheel-color runs end 22843 characters past flagsStart, so a shorter string makes
            // Substring throw part way through the cars.
            for (int j = 0; j < 10; j++)
            {
                temp1 = saved_data.Substring(startIndex + j, 1);
                int.TryParse(temp1, out val);
                PlayerPrefs.SetInt(key + "_" + j
                                + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_UNLOCKED, val);
            }
        }
    }
    #endregion
}
