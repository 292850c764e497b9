using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Previews and buys body color, wheel model, wheel/caliper color and engine stage for the selected
/// vehicle. Choices are persisted under the vehicle's name.
/// </summary>
public class VehicleModsManager : MonoBehaviour
{

    #region Important VARIABLE DECLARATION

    public GameObject pVehicleObject;
    public GameObject vehPriceOB;
    public Text stage_price_text;
    public GameObject STOCK_STAGE_CHECKMARK;


    //Vehicle beeing modified
    //The vehicle data is stored along with the player data in the player preferences file
    //When the player selects a new vehicle in the showroom, that data is used to modify its attributes

    //VEHICLE INDEX(BUYING ORDER): identifies the relative position of the vehicle in "_RCCCarSelectionExample" list of vehicles
    //VEHICLE COLOR INDEX

    public int _currentColorSelection;
    public int _currentWheelModelSelection;
    public int _currentWheelColorSelection;
    public int _currentStageSelection;

    /// <summary>
    /// -1 means nothing has been applied yet.
    /// </summary>
    public int _currentColor = -1; //indicates the color currently beeing applied to the vehicle
    public int _currentWheelsColor = -1; //indicates the wheels color currently beeing applied to the vehicle

    public bool _modified;

    [Header("BODY COLORS")]
    public Material[] COLOR_LIST;


    public bool loadedWC;

    [Header("WHEELS TYPES")]
    public GameObject[] WHEELS_COLOR_LIST;

    [Header("CALIPER COLORS")]
    public Sprite[] BRAKE_CALIPER_COLORS;

    public GameObject CarSelectionObject;
    public GameObject WHEELS_INSUFFICIENT_CASH;
    public GameObject ENGINE_INSUFFICIENT_CASH;
    public GameObject CALIPERS_INSUFFICIENT_CASH;
    
    [Header("HIGHWAY ONE/TWO WAY")]
    public int HIGHWAY_MODE_ID;

    #endregion

    #region ORGANIZATIONAL METHODS
    void Awake()
    {
        // Every load starts in mode 0, whatever was chosen before.
        HIGHWAY_MODE_ID = 0;//Always spawn in one way highway
    }
    private void Start()
    {
        _modified = false;
        loadedWC = false;
    }

    /// <summary>
    /// While loadedWC is false, the saved wheel color is reapplied every frame and a new 0.3 s
    /// timer starts each frame. The first timer to finish sets loadedWC and ends the loop.
    /// activateLWC and RESET_LOADED_WC restart it.
    /// </summary>
    private void LateUpdate()
    {
        if (loadedWC == false)
        {
            ChangeVehicleWheelsColor(PlayerPrefs.GetInt(PlayerPreferences.GetVehicleName()
                + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_ID));
            

            StartCoroutine(SEARCHING_CALIPER());
        }
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "MENU")
        {
            StartCoroutine(STOP_SEARCHING_FOR_MODS());
        }
       
    }

    #endregion

    #region IMPORTANT METHODS

    //Resets ALL vehicles to initial state
    //This must be done after a garage reset
    public void ResetAllVehiclesToInitial()
    {
        Debug.Log("Resetting all vehicles to initial.");

        //Reset each vehicle to initial state
        GameObject carSelection = GameObject.Find("_RCCCarSelectionExample");
        // The order of spawnableVehicles decides which vehicle becomes the default.
        for (int i = 0; i < carSelection
               .GetComponent<RCC_CarSelectionExample>().spawnableVehicles.Length; i++)
        {
            //Each of the "spawnable" vehicles and its specific attributes
            Transform vehicle = carSelection.GetComponent
                    <RCC_CarSelectionExample>().spawnableVehicles[i].transform;

            string vehicleName = vehicle.name;
            // The text before the first "(" is the key prefix, so "GT86(Clone)" and "GT86" share
            // one set of preferences.
            string[] nameSplit = vehicleName.Split(new[] { "(" }, System.StringSplitOptions.None);


            //Index 0 means we are on the first vehicle in the list of vehicles
            //On the first loop we need to set the _VehicleID property
            if (i == 0)
            {
                //All but the first vehicles are not unlocked
                PlayerPreferences.ChangeIntPreferences(nameSplit[0]
                    + PlayerPreferencesID.VEHICLE_UNLOCKED, 1); 

                // Only the first vehicle is unlocked here and selected with ID 0. The other
                // vehicles' unlock flags are not touched. The wheels-color key is reset from
                // initial_vehicleCalipers.
                PlayerPreferences.ChangeIntPreferences(PlayerPreferencesID.VEHICLE_ID,
                        0);
                PlayerPreferences.ChangeStringPreferences(PlayerPreferencesID.VEHICLE_NAME,
                        nameSplit[0]);
            }

            //Reset all vehicles default color to the default color specified in initial_vehicleColor
            PlayerPreferences.ChangeIntPreferences(nameSplit[0]
                     + PlayerPreferencesID.VEHICLE_COLOR_ID, vehicle.GetComponent<TEMP_MODS>().initial_vehicleColor);

            //Reset all vehicles default color to the default color specified in initial_vehicleWheelsModel
            PlayerPreferences.ChangeIntPreferences(nameSplit[0]
                     + PlayerPreferencesID.VEHICLE_WHEELS_ID, vehicle.GetComponent<TEMP_MODS>().initial_vehicleWheelsModel);


            //Reset all vehicles default color to the default color specified in initial_vehicleCalipers
            PlayerPreferences.ChangeIntPreferences(nameSplit[0]
                     + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_ID, vehicle.GetComponent<TEMP_MODS>().initial_vehicleCalipers);


            //First color is unlocked for players
            PlayerPreferences.ChangeIntPreferences(nameSplit[0]
                       + "_" + vehicle.GetComponent<TEMP_MODS>().initial_vehicleColor
                       + PlayerPreferencesID.VEHICLE_COLOR_UNLOCKED, 1);

            //First wheels model is unlocked for players
            PlayerPreferences.ChangeIntPreferences(nameSplit[0]
                       + "_" + vehicle.GetComponent<TEMP_MODS>().initial_vehicleWheelsModel
                       + PlayerPreferencesID.VEHICLE_WHEEL_UNLOCKED, 1);

            //First wheels model is unlocked for players
            PlayerPreferences.ChangeIntPreferences(nameSplit[0]
                       + "_" + vehicle.GetComponent<TEMP_MODS>().initial_vehicleCalipers
                       + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_UNLOCKED, 1);
        }

    }

    /// <summary>
    /// Always previews the color on the showroom car but saves it only when unlocked. The selection
    /// is kept either way, so BuyColor knows what to unlock.
    /// </summary>
    public void ChangeVehicleColor(int vehColorID)
    {
        if (pVehicleObject != null)
        {
            //Update vehicle color while in showroom
            pVehicleObject.GetComponent<TEMP_MODS>().CHANGE_CAR_COLOR(vehColorID);
        }

        //Check if color is unlocked
        if (PlayerPreferences.isColorUnlocked(vehColorID))
        {
            SetVehicleColor(vehColorID);
           
        }
        _currentColorSelection = vehColorID;

        
    }

    /// <summary>
    /// A locked model is not saved, and the buy button is shown instead.
    /// </summary>
    public void ChangeVehicleWheelModel(int wheelModelID)
    {
        //Check if wheel model is unlocked
        if (PlayerPreferences.isWheelModelUnlocked(wheelModelID))
        {
            SetVehicleWheelModel(wheelModelID);
            GameObject.Find("_RCCCarSelectionExample").GetComponent<RCC_CarSelectionExample>().buyWheelButton.SetActive(false);
        }
        else
            GameObject.Find("_RCCCarSelectionExample").GetComponent<RCC_CarSelectionExample>().buyWheelButton.SetActive(true);

        _currentWheelModelSelection = wheelModelID;

    }

    /// <summary>
    /// Stage 0 is stock and always counts as unlocked. The prices shown here must match those
    /// charged in BuyVehicleStage.
    /// </summary>
    public void ChangeVehicleStage(int stageID)
    {
        if (pVehicleObject != null)
        {
            //Update vehicle stage while in showroom
            pVehicleObject.GetComponent<TEMP_MODS>().CHANGE_CAR_STAGE(stageID);
        }


        //Check if stage is unlocked
        if (PlayerPreferences.isVehicleStageUnlocked(stageID) || stageID == 0)
        {
            SetVehicleStage(stageID);
            GameObject.Find("_RCCCarSelectionExample").GetComponent<RCC_CarSelectionExample>().buyStageButton.SetActive(false);
       
        }
        else
        {
            GameObject.Find("_RCCCarSelectionExample").GetComponent<RCC_CarSelectionExample>().buyStageButton.SetActive(true);

            switch (stageID)
            {
                case 0:
                    vehPriceOB.SetActive(false);
                    break;

                case 1:
                    stage_price_text.text = "50000";
                    break;

                case 2:
                    stage_price_text.text = "100000";
                    break;
            }


        }
        // Lock icons are refreshed before the selection is stored.
        LoadVehicleStageLockStats();
        _currentStageSelection = stageID;
    }

    /// <summary>
    /// Also called from LateUpdate and CALIPER_UPDATE with the saved value, to reapply it to the
    /// current car.
    /// </summary>
    public void ChangeVehicleWheelsColor(int vehWColor)
    {
        if (pVehicleObject != null)
        {
            //Update vehicle color while in showroom
            pVehicleObject.GetComponent<TEMP_MODS>().CHANGE_CAR_WHEELS_COLOR(vehWColor);
        }

        //Check if color is unlocked
        if (PlayerPreferences.isWheelColorUnlocked(vehWColor))
        {
            SetVehicleWheelsColor(vehWColor);
            
        }
        _currentWheelColorSelection = vehWColor;
    }

    /// <summary>
    /// A negative amount debits 10000. If GivePlayerMoney returns false, nothing is unlocked and
    /// the cash warning shows. After unlocking, ChangeVehicleWheelModel passes its unlock check, so
    /// it saves the model and hides the buy button.
    /// </summary>
    public void BuyWheelModel()
    {
        //If player has enough points to buy the vehicle
        if (gameObject.GetComponent<PlayerStatsManager>().GivePlayerMoney(-10000))
        {
            //Update vehicle so it gets unlocked
            PlayerPreferences.ChangeIntPreferences(PlayerPreferences.GetVehicleName() +
                "_" + _currentWheelModelSelection + PlayerPreferencesID.VEHICLE_WHEEL_UNLOCKED, 1);

            //Now hide buy button 
            GameObject.Find("_RCCCarSelectionExample").GetComponent<RCC_CarSelectionExample>().HideWheelsBuyButton();
            //Activate model on screen
            LoadVehicleWheelModelsLockStats();

            //Refresh wheel model
            ChangeVehicleWheelModel(_currentWheelModelSelection);
            _modified = true;
        }

        else
        {
            StartCoroutine(NOT_ENOUGH_CASH());
        }


        
    }

    public void activateLWC()
    {
        loadedWC = false;
    }


    public void BuyVehicleStage()
    {
        int s_price=0;
        // Stage 1 costs 50000 and stage 2 costs 100000. Any other selection leaves the price at 0.
        switch (_currentStageSelection)
        {
            case 1:
                s_price = 50000;
                break;
            case 2:
                s_price = 100000;
                break;
        }
        if (gameObject.GetComponent<PlayerStatsManager>().GivePlayerMoney(-s_price))
        {
            //Update vehicle so it gets unlocked
            PlayerPreferences.ChangeIntPreferences(PlayerPreferences.GetVehicleName() +
                "_" + _currentStageSelection + PlayerPreferencesID.VEHICLE_STAGE_UNLOCKED, 1);

            //Now hide buy button 
            GameObject.Find("_RCCCarSelectionExample").GetComponent<RCC_CarSelectionExample>().HideStageBuyButton();
            //Activate model on screen
            SetVehicleStage(_currentStageSelection);



            //Refresh vehicle lock stats
            LoadVehicleStageLockStats();

            _modified = true;
        }
        else
        {
            StartCoroutine(NOT_ENOUGH_CASH());
        }
    }

    /// <summary>
    /// Costs 10000 money. BuyColorGold unlocks the same color for 10 gold.
    /// </summary>
    public void BuyColor()
    {
        if (gameObject.GetComponent<PlayerStatsManager>().GivePlayerMoney(-10000))
        {
            //Update vehicle so it gets unlocked
            //Update this one vehicle to the current selection

            
            //The vehicle, in this case the color has been unlocked by player
            PlayerPreferences.ChangeIntPreferences(PlayerPreferences.GetVehicleName() +
                "_" + _currentColorSelection + PlayerPreferencesID.VEHICLE_COLOR_UNLOCKED, 1);

            //Now hide buy button 
            GameObject.Find("_RCCCarSelectionExample").GetComponent<RCC_CarSelectionExample>().HideBuyButton();
            //Apply unlocked vehicle to the actual vehicle
            SetVehicleColor(_currentColorSelection);
            //Refresh vehicle lock stats
            LoadVehicleLockStats();

            

        }
        

    }

    public void BuyColorGold()
    {

        if (gameObject.GetComponent<PlayerStatsManager>().GivePlayerGold(-10))
        {
            //The vehicle, in this case the color has been unlocked by player
            PlayerPreferences.ChangeIntPreferences(PlayerPreferences.GetVehicleName() +
                "_" + _currentColorSelection + PlayerPreferencesID.VEHICLE_COLOR_UNLOCKED, 1);

            //Now hide buy button 
            GameObject.Find("_RCCCarSelectionExample").GetComponent<RCC_CarSelectionExample>().HideBuyButton();
            //Apply unlocked vehicle to the actual vehicle
            SetVehicleColor(_currentColorSelection);
            //Refresh vehicle lock stats
            LoadVehicleLockStats();



        }


    }

    /// <summary>
    /// Wheel/caliper colors cost 5000 money.
    /// </summary>
    public void BuyWheelsColor()
    {
        if (gameObject.GetComponent<PlayerStatsManager>().GivePlayerMoney(
            -5000))
        {
            //Update vehicle so it gets unlocked
            PlayerPreferences.ChangeIntPreferences(PlayerPreferences.GetVehicleName() +
                "_" + _currentWheelColorSelection + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_UNLOCKED, 1);

            //Now hide buy button 
            GameObject.Find("_RCCCarSelectionExample").GetComponent<RCC_CarSelectionExample>().HideWheelsColorBuyButton();
            //Activate model on screen
            SetVehicleWheelsColor(_currentWheelColorSelection);
            LoadVehicleWheelsLockStats();
        }
        else
        {
            StartCoroutine(NOT_ENOUGH_CASH());
        }



    }

    /// <summary>
    /// The Set methods save under the currently selected vehicle's name and mark the vehicle as
    /// modified.
    /// </summary>
    public void SetVehicleColor(int vehicleColor)
    {
        _modified = true;
        PlayerPreferences.ChangeIntPreferences(PlayerPreferences.GetVehicleName() +
            PlayerPreferencesID.VEHICLE_COLOR_ID, vehicleColor);
        _currentColor = vehicleColor;


    }

    public void SetVehicleWheelModel(int vehWheelModel)
    {
        _modified = true;
        PlayerPreferences.ChangeIntPreferences(PlayerPreferences.GetVehicleName() +
            PlayerPreferencesID.VEHICLE_WHEELS_ID, vehWheelModel);
        _currentWheelModelSelection = vehWheelModel;
    }

    public void SetVehicleStage(int vehStage)
    {
        _modified = true;
        PlayerPreferences.ChangeIntPreferences(PlayerPreferences.GetVehicleName() +
            PlayerPreferencesID.CURRENT_VEHICLE_STAGE, vehStage);
        _currentStageSelection = vehStage;
    }

    public void SetVehicleWheelsColor(int vehicleWColor)
    {
        _modified = true;
        PlayerPreferences.ChangeIntPreferences(PlayerPreferences.GetVehicleName() +
            PlayerPreferencesID.VEHICLE_WHEELS_COLOR_ID, vehicleWColor);
        _currentWheelsColor = vehicleWColor;
    }

    /// <summary>
    /// Preview only: updates the showroom car and _currentColor but saves nothing.
    /// </summary>
    public void LoadVehicleColor(int colorID)
    {
        if (pVehicleObject != null)
        {
            //Update vehicle color while in showroom
            pVehicleObject.GetComponent<TEMP_MODS>().CHANGE_CAR_COLOR(colorID);
        }
        _currentColor = colorID;

    }

    public void ChangeSpoilerColor(GameObject spoiler, int color_id)
    {
        // color_id indexes COLOR_LIST, so it must be within its bounds.
        spoiler.GetComponent<Renderer>().material.CopyPropertiesFromMaterial(COLOR_LIST[color_id]);
    }



    //Loads locks for all the vehicle list
    //In the showroom
    public void LoadVehicleLockStats()
    {

        // Lock icon i stands for color ID i and stays visible while that color is locked for the
        // current vehicle.
        for (int i = 0; i < CarSelectionObject.GetComponent<RCC_CarSelectionExample>().
            color_locks.Length; i++)
        {
            if (PlayerPreferences.isColorUnlocked(i))
                CarSelectionObject.GetComponent<RCC_CarSelectionExample>().color_locks[i].SetActive(false);
            else
                CarSelectionObject.GetComponent<RCC_CarSelectionExample>().color_locks[i].SetActive(true);
        }
    }
    public void LoadVehicleWheelsLockStats()
    {

        for (int i = 0; i < CarSelectionObject.GetComponent<RCC_CarSelectionExample>().
            wheel_color_locks.Length; i++)
        {
            if (PlayerPreferences.isWheelColorUnlocked(i))
                CarSelectionObject.GetComponent<RCC_CarSelectionExample>().wheel_color_locks[i].SetActive(false);
            else
                CarSelectionObject.GetComponent<RCC_CarSelectionExample>().wheel_color_locks[i].SetActive(true);
        }
    }
    public void LoadVehicleWheelModelsLockStats()
    {
        for (int i = 0; i < CarSelectionObject.GetComponent<RCC_CarSelectionExample>().
            wheel_model_locks.Length; i++)
        {
            if (PlayerPreferences.isWheelModelUnlocked(i))
                CarSelectionObject.GetComponent<RCC_CarSelectionExample>().wheel_model_locks[i].SetActive(false);
            else
                CarSelectionObject.GetComponent<RCC_CarSelectionExample>().wheel_model_locks[i].SetActive(true);
        }
    }
    public void LoadVehicleStageLockStats()
    {

        //Load currently active stage

        if (pVehicleObject != null)
        {
            // Without a showroom car nothing is refreshed. The stage is looked up by the car
            // object's name.
            VehiclePreferences vehPrefs = PlayerPreferences.GetVehiclePreferences
               (pVehicleObject.transform.name);

            STOCK_STAGE_CHECKMARK.SetActive(vehPrefs.vehicleStage == 0);
                

            Debug.Log("veh stage: " + vehPrefs.vehicleStage);

            // Starts at 1 because stage 0 is stock and uses STOCK_STAGE_CHECKMARK. stage_check
            // must be at least as long as stage_locks. Checkmarks of locked stages are left as
            // they were.
            for (int i = 1; i < CarSelectionObject.GetComponent<RCC_CarSelectionExample>().
                stage_locks.Length; i++)
            {
                if (PlayerPreferences.isVehicleStageUnlocked(i))
                {
                    CarSelectionObject.GetComponent<RCC_CarSelectionExample>().stage_locks[i].SetActive(false);
                    
                    if (i == vehPrefs.vehicleStage)
                    {
                        CarSelectionObject.GetComponent<RCC_CarSelectionExample>().stage_check[i].SetActive(true);
                    }
                    else
                    {
                        CarSelectionObject.GetComponent<RCC_CarSelectionExample>().stage_check[i].SetActive(false);
                    }
                }
                    
                else
                {
                    
                    CarSelectionObject.GetComponent<RCC_CarSelectionExample>().stage_locks[i].SetActive(true);

                }
            }


        }


    }

    public void REMOVE_ADS()
    {
        PlayerPreferences._adFree = 1;
        // Sets both the in-memory flag and the saved "AdFree" key. VideoAd reads the saved key.
        PlayerPrefs.SetInt("AdFree", 1);
    }

    public void CALIPER_ON_NEW_WHEEL()
    {
        StartCoroutine(CALIPER_UPDATE());
    }

    /// <summary>
    /// Shows all three warnings for 2 seconds, whichever item was being bought.
    /// </summary>
    IEnumerator NOT_ENOUGH_CASH()
    {
        WHEELS_INSUFFICIENT_CASH.SetActive(true);
        ENGINE_INSUFFICIENT_CASH.SetActive(true);
        CALIPERS_INSUFFICIENT_CASH.SetActive(true);
        yield return new WaitForSeconds(2f);

        WHEELS_INSUFFICIENT_CASH.SetActive(false);
        ENGINE_INSUFFICIENT_CASH.SetActive(false);
        CALIPERS_INSUFFICIENT_CASH.SetActive(false);
    }

    IEnumerator CALIPER_UPDATE()
    {
        // Waits briefly, then reapplies the saved wheel color to the current vehicle.
        yield return new WaitForSeconds(0.01f);
        ChangeVehicleWheelsColor(PlayerPrefs.GetInt(PlayerPreferences.GetVehicleName()
                + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_ID));
    }

    IEnumerator SEARCHING_CALIPER()
    {
        yield return new WaitForSeconds(0.3f);
        loadedWC = true;
    }

    public void RESET_LOADED_WC()
    {
        loadedWC = false;
    }
    IEnumerator STOP_SEARCHING_FOR_MODS()
    {
        yield return new WaitForSeconds(60f);

    }
    #endregion


    public void SET_HIGHWAY_MODE(int modeID)
    {
        HIGHWAY_MODE_ID = modeID;
    }



}
