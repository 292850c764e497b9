/*
 * Applies a vehicle's saved paint, wheels, brake-caliper colour, engine stage and plate, and keeps
 * its speed readout and RPM needle current. LateUpdate drives loading. While GManager is unset it
 * searches by tag each frame and starts LoadVehicleMods on each pass, resetting the mods manager's
 * current colour the pass it is found. After that it starts another load every frame until
 * FINISHED_LOADING_MODS is set, which STOP_MOD_SEARCH does three seconds after it starts.
 * LoadVehicleMods chooses preferences by scene and then calls the CHANGE_ methods, which index the
 * VehicleModsManager lists by the saved IDs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class TEMP_MODS : MonoBehaviour
{

    /// <summary>
    /// Filled from the loaded preferences; written to the plate only outside MENU.
    /// </summary>
    public string VEHICLE_PLATE = string.Empty;
  
    //Vehicle Initial Settings
    [Header("VEHICLE INITIAL SETTINGS")]
    public int initial_vehicleColor;
    /// <summary>
    /// Together with initial_vehicleColor, these IDs are what ResetVehicleToInitial writes back and
    /// marks unlocked.
    /// </summary>
    public int initial_vehicleWheelsModel;
    public int initial_vehicleCalipers;

    private GameObject BODY;
    //Vehicle Car body
    [Header("VEHICLE BODY")]
    public Renderer CAR_BODY;
    public GameObject CUSTOMIZER;
    /// <summary>
    /// Index into CAR_BODY.materials of the paint material that LateUpdate copies into COLOR.
    /// </summary>
    public int BODYPAINT_MAT_ID;
    /// <summary>
    /// Paint material that CHANGE_CAR_COLOR edits in place; reassigned from CAR_BODY every
    /// LateUpdate, so any inspector value is replaced.
    /// </summary>
    public Material COLOR;
    /// <summary>
    /// Read from SPOILER's renderer each LateUpdate when SPOILER is set; left null otherwise, which
    /// skips spoiler painting.
    /// </summary>
    public Material SPOILER_MATERIAL;
    /// <summary>
    /// Found by the GAMEMANAGER tag in LateUpdate when unset; its VehicleModsManager supplies the
    /// colour, wheel and caliper lists.
    /// </summary>
    public GameObject GManager;
    
    //Data
    [Header("VEHICLE DATA")]
    public string vehicle_name;
    public int vehiclePrice;
    public int vehicleGold;
    public Text KMH_DISPLAY;

    public GameObject RPMNeedle;
    
    [Header("ENGINE STOCK VALUES")]
    public int KMH_STOCK;
    public int HP_STOCK; 
    public int BNM_STOCK;
    public Boolean TURBO;
    public Boolean EXHAUST_FLAME;
    public int CURRENT_STAGE;
    
    //Wheels
    [Header("VEHICLE WHEELS")]
    public GameObject[] VEHICLE_WHEELS;
    /// <summary>
    /// One SpriteRenderer per wheel, filled by GET_CALIPER_TEXTURE from VEHICLE_WHEELS; both arrays
    /// are indexed 0 to 3, so each needs four slots.
    /// </summary>
    public SpriteRenderer[] WHEELS_MATERIALS;
    //COLOR
    internal int COLOR_ID;
    public int VEHICLE_COLOR;
    public int VEHICLE_WHEELS_ID;
    public int VEHICLE_WHEELS_COLOR_ID;
    public int VEHICLE_STAGE;

    //Selected
    private Material SELECTED_COLOR;
    private Material SELECTED_WHEELS;
    private Sprite SELECTED_CALIPER;
    public bool loadedWC;
    //Unlockables
    [Header("VEHICLE UNLOCKABLES")]
    public GameObject CarSelectionObject;
    
    //Aeroparts
    [Header("AERO PARTS")]
    public GameObject SPOILER;
    /// <summary>
    /// Dashboard inputs from the RCCANV-tagged object; LateUpdate reads their KMH value.
    /// </summary>
    RCC_DashboardInputs inputs;
    /// <summary>
    /// Keeps its last value while no player vehicle is active, so the needle holds still.
    /// </summary>
    private float RPMNeedleRotation;
    Shader standard;
    Shader CUSTOM_PAINT_SHADER;


    public bool FINISHED_LOADING_MODS;

    public PhotonView photonView;
    // Use this for initialization
    void Awake()
    {
        // The PhotonView is fetched only in the multiplayer scene, the only place LoadVehicleMods
        // uses it.
        if(SceneManager.GetActiveScene().name == "START_MULTIPLAYER")
        {
            photonView = PhotonView.Get(this);
        }

        FINISHED_LOADING_MODS = false;
        inputs = GameObject.FindWithTag("RCCANV").GetComponent<RCC_DashboardInputs>(); 
        // Shaders are looked up only when the dashboard component was found.
        if (inputs)
        {
            standard = Shader.Find("Standard");
            CUSTOM_PAINT_SHADER = Shader.Find("Custom/GR3DCarPaint");
        }
     
    }

    void Start()
    {
        // Starting at -1 makes the first load differ from any saved wheel model, so the wheels are
        // always applied once.
        VEHICLE_WHEELS_ID = -1;
    }


    public void ResetVehicleToInitial()
    {
        // The name up to the first "(" is the key prefix, so an instance named "CarA(Clone)" uses
        // "CarA".
        string[] tokens = transform.name.Split(new string[] { "(" }, System.StringSplitOptions.None);

        PlayerPreferences.ChangeIntPreferences(tokens[0]+PlayerPreferencesID.VEHICLE_COLOR_ID, initial_vehicleColor);
        
        PlayerPreferences.ChangeIntPreferences(tokens[0] + PlayerPreferencesID.VEHICLE_WHEELS_ID, initial_vehicleWheelsModel);
        
        PlayerPreferences.ChangeIntPreferences(tokens[0] + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_ID, initial_vehicleCalipers);
        //Mark the initial parts as unlocked
        PlayerPreferences.ChangeIntPreferences(tokens[0] + "_" +initial_vehicleColor+ PlayerPreferencesID.VEHICLE_COLOR_UNLOCKED, 1);
        
        // Unlock keys put "_" and the part ID between prefix and suffix, e.g. "CarA_3" followed by
        // the unlocked suffix.
        PlayerPreferences.ChangeIntPreferences(tokens[0] +"_"+ initial_vehicleWheelsModel + PlayerPreferencesID.VEHICLE_WHEEL_UNLOCKED, 1);
        
        PlayerPreferences.ChangeIntPreferences(tokens[0] + "_"+ initial_vehicleCalipers + PlayerPreferencesID.VEHICLE_WHEELS_COLOR_UNLOCKED, 1);
       
    }
    
    void LateUpdate()
    {
        // Speed text is the dashboard KMH times 1.3, rounded to a whole number: 100 shows as 130.
        KMH_DISPLAY.text = (inputs.KMH*1.3f).ToString("0");
        //RPMNeedle
        if (RCC_SceneManager.Instance.activePlayerVehicle != null)
            RPMNeedleRotation = RCC_SceneManager.Instance.activePlayerVehicle.engineRPM / 24;

        // The needle's Z angle is minus engine RPM / 24, so 6000 RPM turns it to -250 degrees.
        RPMNeedle.transform.eulerAngles = new Vector3(RPMNeedle.transform.eulerAngles.x,
            RPMNeedle.transform.eulerAngles.y, (-RPMNeedleRotation));
        COLOR = CAR_BODY.materials[BODYPAINT_MAT_ID];

        if(SPOILER != null)
            SPOILER_MATERIAL = SPOILER.GetComponent<Renderer>().material;

        //If multiplayer
        if (SceneManager.GetActiveScene().name == "START_MULTIPLAYER")
        {
            // In multiplayer the saved player name is copied onto the character controller every
            // frame.
            CHANGE_PLAYER_NAME(PlayerPreferences._playerName);
        }
        
        if (GManager == null)
        {
            GManager = GameObject.FindWithTag("GAMEMANAGER");
            if (GManager != null)
            {
                //Setting currentColor to -1 for hotswapping
                VehicleModsManager vehicleModsManager = GManager.GetComponent<VehicleModsManager>();
                if (vehicleModsManager != null)
                {
                    vehicleModsManager._currentColor = -1;
                }
            }

            if (CUSTOMIZER == null)
            {
                // Looked up by object name; CHANGE_CAR_STAGE needs it.
                CUSTOMIZER = GameObject.Find("RCC_CustomizerExample");
            }

            StartCoroutine(LoadVehicleMods());
        }

        else if(FINISHED_LOADING_MODS == false)
        {
            // A new load starts on every frame until FINISHED_LOADING_MODS turns true, so several
            // loads can run at once.
            StartCoroutine(LoadVehicleMods());
        }

        if (SceneManager.GetActiveScene().name != "START_MULTIPLAYER")
        {
            // Outside multiplayer a fresh three-second coroutine starts each frame, so loading
            // ends about three seconds after the first one. In multiplayer only LoadVehicleMods
            // starts it, once a plate has arrived.
            StartCoroutine(STOP_MOD_SEARCH());
        }

    }

    //SET CAR VISUALS WHEELS EXHAUST AND BODAPAINT

    public IEnumerator LoadVehicleMods()
    {

        yield return new WaitForSeconds(.1f);

        VehiclePreferences vehPrefs;

        // IF IS NOT IN MENU SCENE | LOAD SELECTED VEHICLE PREFS
        // ELSE LOAD THE CAR PREFS SET

        if (SceneManager.GetActiveScene().name == "MENU")
        {
            // In MENU each showroom car reads the preferences saved under its own object name.
            vehPrefs = PlayerPreferences.GetVehiclePreferences(transform.name);
        }
        else
        {
            // In other scenes the selected vehicle's preferences are used, whatever this object is
            // named.
            vehPrefs = PlayerPreferences.GetVehiclePreferences(PlayerPreferences.GetVehicleName());
        }

        //If multiplayer then save prefs to current car for others
        if (SceneManager.GetActiveScene().name == "START_MULTIPLAYER")
        {
            // The owner publishes its preferences through the PhotonView. Every copy, the owner's
            // included, then reads them back, so each car shows its owner's setup.
            if (photonView.isMine)
            {
                PlayerPreferences.SetMultiplayerPreferences(vehPrefs,photonView);
            }
            vehPrefs = PlayerPreferences.GetMultiplayervehiclePreferences(photonView);
        }
        bool change_wheels = true;

        // Null preferences leave every part unchanged.
        if (vehPrefs != null)
        {
            VEHICLE_COLOR = vehPrefs.vehicleColor;
            
            // Wheels are rebuilt only when the saved model differs from the last one applied.
            if (VEHICLE_WHEELS_ID == vehPrefs.vehicleWheels)
            {
                change_wheels = false;
            }
            else
            {
                VEHICLE_WHEELS_ID = vehPrefs.vehicleWheels;
            }
            
            VEHICLE_WHEELS_COLOR_ID = vehPrefs.vehicleWheelsColor;
            VEHICLE_STAGE = vehPrefs.vehicleStage;
            VEHICLE_PLATE = vehPrefs.vehiclePlate;
            

            CHANGE_CAR_COLOR(VEHICLE_COLOR);
            if (change_wheels)
            {
                CHANGE_CAR_WHEELS(VEHICLE_WHEELS_ID);
            }
            CHANGE_CAR_STAGE(VEHICLE_STAGE);
            CHANGE_CAR_WHEELS_COLOR(VEHICLE_WHEELS_COLOR_ID);
            if (SceneManager.GetActiveScene().name != "MENU")
            {
                LOAD_PLATE(VEHICLE_PLATE);
            }

            // In multiplayer, loading stops three seconds after a non-empty plate arrives; an
            // empty plate keeps it going.
            if (SceneManager.GetActiveScene().name == "START_MULTIPLAYER" && !string.IsNullOrEmpty(vehPrefs.vehiclePlate))
            {
                StartCoroutine(STOP_MOD_SEARCH());
            }
        }
    }
    
    public void CHANGE_PLAYER_NAME(string name)
    {
        gameObject.GetComponent<RCC_CharacterController>().player_name = name;
    }
    
    public void LOAD_PLATE(string plate_nr)
    {
        Transform PLATE;
        // Starts at the tenth child and follows first children down until the PLATE_NUMBER_OBJECT
        // tag is found, so that path must contain one.
        PLATE = this.transform.GetChild(9);
        
        while(PLATE.tag != "PLATE_NUMBER_OBJECT")
        {  
            PLATE = PLATE.GetChild(0);
        } 
        //Set Text
        PLATE.gameObject.GetComponent<Text>().text = plate_nr;
        
    }
    
    //calculates stock

    public void CHANGE_CAR_STAGE(int index)
    {      
        // Stages 0, 1 and 2 map to the customizer's stock, stage 1 and stage 2 engine settings;
        // any other index changes nothing.
        if(index == 0)
        {
           CUSTOMIZER.GetComponent<RCC_CustomizerExample>().SET_ENGINE_STOCK(this.gameObject); 
        }
        else if(index == 1)
        {
           CUSTOMIZER.GetComponent<RCC_CustomizerExample>().SET_ENGINE_STAGE_1(this.gameObject); 
        }
        else if (index == 2)
        {
            CUSTOMIZER.GetComponent<RCC_CustomizerExample>().SET_ENGINE_STAGE_2(this.gameObject);
        }
    }
    
    //calculates colors
    public void CHANGE_CAR_COLOR(int index)
    {
        // Without GManager the previously selected colour is reused.
        if (GManager != null)
        {
            SELECTED_COLOR = this.GManager.GetComponent<VehicleModsManager>().COLOR_LIST[index];
        }
        // if is just a solid color

        if (index > 20)
        {
            // Indices above 20 use the Standard shader and 0 to 20 the custom paint shader, so 21
            // is painted with Standard and 20 with the custom one.
            COLOR.shader = standard;
            COLOR.CopyPropertiesFromMaterial(SELECTED_COLOR);
        }
        else
        {
            COLOR.shader = CUSTOM_PAINT_SHADER;
            COLOR.CopyPropertiesFromMaterial(SELECTED_COLOR);
        }

        // if is just a solid color
        if (SPOILER_MATERIAL != null)
        {
            // The spoiler follows the same index rule as the body.
            if (index > 20)
            {
                SPOILER_MATERIAL.shader = standard;
                SPOILER_MATERIAL.CopyPropertiesFromMaterial(SELECTED_COLOR);
            }
            else
            {
                SPOILER_MATERIAL.shader = CUSTOM_PAINT_SHADER;
                SPOILER_MATERIAL.CopyPropertiesFromMaterial(SELECTED_COLOR);
            }
        }
    }
    
    //Calculates caliber colors
    public void CHANGE_CAR_WHEELS_COLOR(int index)
    {
        // Both coroutines wait 0.01 s. LoadVehicleCalipers refreshes VEHICLE_WHEELS, which
        // GET_CALIPER_TEXTURE reads.
        StartCoroutine(LoadVehicleCalipers());
        StartCoroutine(GET_CALIPER_TEXTURE(index));
    }
    
    //Wheels Determination

    public void CHANGE_CAR_WHEELS(int index)
    {
        // The wheel prefab at the saved ID in WHEELS_COLOR_LIST is handed with this car's
        // controller to RCC_Customization; GManager must be set by then.
        RCC_Customization.ChangeWheels(gameObject.GetComponent<RCC_CarControllerV3>(), GManager.GetComponent<VehicleModsManager>().WHEELS_COLOR_LIST[index]);
    }
    
    IEnumerator LoadVehicleCalipers()
    {
        yield return new WaitForSeconds(.01f);
        GameObject VEHICLE_MODELS;
        // The first child is expected to hold four wheel holders, one per wheel index.
        VEHICLE_MODELS = this.gameObject.transform.GetChild(0).gameObject;
        for (int i = 0; i < 4; i++)
        {
            GameObject VEHICLE_WHEEL_MODELS;
            VEHICLE_WHEEL_MODELS = VEHICLE_MODELS.transform.GetChild(i).gameObject;
            //saving data
            GameObject CurrentObj = null;
            // The last active child under each holder is taken as the current wheel.
            for (int j = 0; j < VEHICLE_WHEEL_MODELS.transform.childCount; j++)
            {   
                if (VEHICLE_WHEEL_MODELS.transform.GetChild(j).gameObject.activeSelf)
                {
                    CurrentObj = VEHICLE_WHEEL_MODELS.transform.GetChild(j).gameObject;
                }
            }
            // Only a wheel with a grandchild is used, and its entry becomes that first grandchild;
            // otherwise the slot keeps its previous entry.
            if (CurrentObj.transform.childCount > 0 && CurrentObj.transform.GetChild(0).childCount > 0)
            {
                if (VEHICLE_WHEELS[i] != CurrentObj)
                {

                    VEHICLE_WHEELS[i] = CurrentObj;
                }
                VEHICLE_WHEELS[i] = VEHICLE_WHEELS[i].transform.GetChild(0).GetChild(0).gameObject;
            }
        }
    }

    //Texture2D 
    IEnumerator GET_CALIPER_TEXTURE(int index)
    {
        yield return new WaitForSeconds(.01f);
        for (int i = 0; i < 4; i++)
        {
            // A null wheel entry leaves the renderer already in that slot.
            if (VEHICLE_WHEELS[i] != null)
            {
                WHEELS_MATERIALS[i] = VEHICLE_WHEELS[i].GetComponent<SpriteRenderer>();
            }         
        }

        if (GManager != null)
        {
            // The index picks a sprite from BRAKE_CALIPER_COLORS, which is set on every wheel
            // renderer present.
            SELECTED_CALIPER = GManager.GetComponent<VehicleModsManager>().BRAKE_CALIPER_COLORS[index];

            for (int i = 0; i < 4; i++)
            {
                if (WHEELS_MATERIALS[i] != null)
                {
                    WHEELS_MATERIALS[i].sprite = SELECTED_CALIPER;
                }
            }
        }
    }
    
    IEnumerator STOP_MOD_SEARCH()
    {
        // Marking loading finished stops LateUpdate from starting more loads once GManager is set.
        yield return new WaitForSeconds(3f);
        FINISHED_LOADING_MODS = true;
    }
}
