/*
 * Runs a vehicle showroom. Each prefab in spawnableVehicles is spawned once at spawnPosition and
 * hidden, and only the vehicle at selectedIndex is shown. NextVehicle and PreviousVehicle move
 * that index, toggle the arrow buttons and swap the buy, gold, money, select and reward buttons
 * using unlock flags read from PlayerPreferences. BuyVehicle charges gold or money through the
 * PlayerStatsManager on the object tagged GAMEMANAGER and records the unlock. SelectVehicle hands
 * the shown car to RCC as the player vehicle and saves its index and name, while DeSelectVehicle
 * parks it back at the spawn point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RCC_CarSelectionExample : MonoBehaviour
{
    public RCC_CarControllerV3[] spawnableVehicles;
    /// <summary>
    /// Spawned instances, kept in the same order as spawnableVehicles, so an index into this list
    /// is also the vehicle ID stored in PlayerPreferences.
    /// </summary>
    public List<RCC_CarControllerV3> _spawnedVehicles = new List<RCC_CarControllerV3>();
    public GameObject[] color_locks;
    public GameObject[] wheel_color_locks;
    public GameObject[] wheel_model_locks;
    public GameObject[] stage_locks;
    public GameObject[] stage_check;
    public GameObject buyColorButton;
    public GameObject buyColorGoldButton;
    public GameObject buyVehicleButton;
    public GameObject buyWheelButton;
    public GameObject buyStageButton;
    public GameObject selectVehicleButton;
    public GameObject buyCaliperButton;
    public GameObject btnVehicleGold;
    public GameObject btnVehicleMoney;
    public GameObject CAR_2_REWARD_BTN;	
    public Transform spawnPosition;
    /// <summary>
    /// Index into _spawnedVehicles of the vehicle being shown; the arrow methods rely on the arrow
    /// buttons being hidden at either end to keep it in range.
    /// </summary>
    public int selectedIndex;
    public RCC_Camera RCCCamera;
    public Text txt_price;
    public GameObject INSUFFICIENT_CASH;
    public GameObject INSUFFICIENT_GOLD;
    public GameObject LEFT_ARROW;
    public GameObject RIGHT_ARROW;
	
    void Start()
    {
        if (!RCCCamera)
            RCCCamera = FindObjectOfType<RCC_Camera>();

        // The vehicles must exist before the saved ID is used as an index; CreateVehicles also
        // activates the vehicle at that ID.
        CreateVehicles();
        selectedIndex = PlayerPreferences._vehID;

        if (selectedIndex == 0)
            LEFT_ARROW.SetActive(false);
        // Hides the right arrow on the last vehicle: with 5 vehicles Count - 2 is 3, so only index
        // 4 hides it.
        if (selectedIndex > (_spawnedVehicles.Count -2))
            RIGHT_ARROW.SetActive(false);
    }

    /// <summary>
    /// Picks between the money and gold colour buy buttons and shows the chosen one only while the
    /// colour is still locked, so at most one of them is active afterwards.
    /// </summary>
    public void ShowHideBuyOption(int colorID) {
        // Colours 21 to 24 are offered through the gold button; every other colour uses the
        // regular buy button.
        if (colorID >= 21 && colorID <= 24)
        {
            buyColorButton.SetActive(false);
            if (PlayerPreferences.isColorUnlocked(colorID))
                buyColorGoldButton.SetActive(false);
            else
                buyColorGoldButton.SetActive(true);
        }
        else {
            buyColorGoldButton.SetActive(false);
            if (PlayerPreferences.isColorUnlocked(colorID))
                buyColorButton.SetActive(false);
            else
                buyColorButton.SetActive(true);
        }
    }

    public void HideWheelsBuyButton() {
        buyWheelButton.SetActive(false);
    }

    public void HideWheelsColorBuyButton()
    {
        buyCaliperButton.SetActive(false);
    }

    public void HideStageBuyButton() {
        buyStageButton.SetActive(false);
    }
	
    /// <summary>
    /// Shows the wheel buy button only while the wheel model is still locked.
    /// </summary>
    public void ShowHideWheelBuyOption(int wheelID)
    {
        if (PlayerPreferences.isWheelModelUnlocked(wheelID))
            buyWheelButton.SetActive(false);
        else
            buyWheelButton.SetActive(true);
    }

    public void ShowHideWheelCaliperBuyOtion(int vehWColor)
    {
        if (PlayerPreferences.isWheelColorUnlocked(vehWColor))
            buyCaliperButton.SetActive(false);
        else
            buyCaliperButton.SetActive(true);
    }
		
    public void HideBuyButton()
    {
        buyColorButton.SetActive(false);
        buyColorGoldButton.SetActive(false);
    }
	
    /// <summary>
    /// Refreshes the buttons for the shown vehicle after a purchase attempt; an unlocked car hides
    /// all three buy buttons and offers selection instead.
    /// </summary>
    public void UpdateVehicleBuyOptions() 
    {
        // "("[0] is the char '(', so the key is the name up to its first parenthesis, e.g. a name
        // like "Sedan(Clone)" gives "Sedan"; a name without '(' is used whole.
        string[] vehiclename = _spawnedVehicles[selectedIndex].gameObject.name.Split("("[0]);
        if (PlayerPreferences.isCarUnlocked(vehiclename[0]))
        {
            buyVehicleButton.SetActive(false);
            btnVehicleGold.SetActive(false);
            btnVehicleMoney.SetActive(false);
            selectVehicleButton.SetActive(true);
        }
        else
        {
            Debug.Log("This car is locked.");
            buyVehicleButton.SetActive(true);
            selectVehicleButton.SetActive(false);
        }
    }
	
    private void CreateVehicles()
    {
        Debug.Log("using CreateVehicle() from example..");

        for (int i = 0; i < spawnableVehicles.Length; i++)
        {
            // Every vehicle spawns at the same transform and is deactivated at once, so only the
            // one activated below is visible.
            RCC_CarControllerV3 vehicle = RCC.SpawnRCC(spawnableVehicles[i], spawnPosition.position, spawnPosition.rotation, false, false, false);
            vehicle.gameObject.SetActive(false);
            _spawnedVehicles.Add(vehicle);
        }

        Debug.Log("Loading Preferences - Vehicle ID: " + PlayerPreferences._vehID);
        // The saved vehicle ID must fall within the spawned range, or this indexing throws.
        _spawnedVehicles[PlayerPreferences._vehID].gameObject.SetActive(true);

        // Enables the showroom camera behaviour if the camera has one; SelectVehicle turns it off
        // again and DeSelectVehicle turns it back on.
        if (RCCCamera && RCCCamera.GetComponent<RCC_CameraCarSelection>())
            RCCCamera.GetComponent<RCC_CameraCarSelection>().enabled = true;
    }

    /// <summary>
    /// Advances to the next vehicle, shows only that one and rebuilds the purchase UI from its
    /// unlock state and its TEMP_MODS prices; PreviousVehicle mirrors this going backwards.
    /// </summary>
    public void NextVehicle()
    {
        selectedIndex += 1;
        // Moving forward always leaves a vehicle behind, so the left arrow can be shown without a
        // check.
        LEFT_ARROW.SetActive(true);
        if (selectedIndex > (_spawnedVehicles.Count -2))
            RIGHT_ARROW.SetActive(false);

        // Hides every vehicle before activating the new one, so exactly one stays visible.
        for (int i = 0; i < _spawnedVehicles.Count; i++)
            _spawnedVehicles[i].gameObject.SetActive(false);

        _spawnedVehicles[selectedIndex].gameObject.SetActive(true);

        string[] vehiclename = _spawnedVehicles[selectedIndex].gameObject.name.Split("("[0]);
        if (PlayerPreferences.isCarUnlocked(vehiclename[0]))
        {
            Debug.Log("This car is unlocked.");
            buyVehicleButton.SetActive(false);
            btnVehicleGold.SetActive(false);
            btnVehicleMoney.SetActive(false);
            selectVehicleButton.SetActive(true);
            CAR_2_REWARD_BTN.SetActive(false);
        }
        else
        {
            Debug.Log("This car is locked.");
            // Index 1 is a special case: while it is locked, only the reward button is offered,
            // with no price or buy option.
            if (selectedIndex != 1)
            {
                CAR_2_REWARD_BTN.SetActive(false);
                // A vehicleGold of 0 means the car is priced in money; any other value is its gold
                // price, which matches the branch order in BuyVehicle.
                if (_spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehicleGold == 0)
                {
                    txt_price.text = _spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehiclePrice + string.Empty;
                    Debug.Log("Car costs " + _spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehiclePrice);
                    btnVehicleMoney.SetActive(true);
                    btnVehicleGold.SetActive(false);
                }
                else
                {
                    txt_price.text = _spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehicleGold + "  ";
                    Debug.Log("Car costs " + _spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehicleGold + " GOLD.");
                    btnVehicleGold.SetActive(true);
                    btnVehicleMoney.SetActive(false);
                }
                buyVehicleButton.SetActive(true);
                selectVehicleButton.SetActive(false);
            }
            else
            {
                buyVehicleButton.SetActive(false);
                btnVehicleGold.SetActive(false);
                btnVehicleMoney.SetActive(false);
                selectVehicleButton.SetActive(false);
                CAR_2_REWARD_BTN.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Charges the shown vehicle's price. On success it stores a flag keyed by the name prefix plus
    /// VEHICLE_UNLOCKED; on failure it flashes the matching insufficient-funds panel.
    /// </summary>
    public void BuyVehicle() 
    {
        var game_manager = GameObject.FindWithTag("GAMEMANAGER");

        // BUY WITH GOLD
        if (_spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehicleGold != 0)
        {
            // The price is passed as a negative amount, and the bool result decides the outcome,
            // so the unlock is written only after the charge succeeds.
            if (game_manager.GetComponent<PlayerStatsManager>().GivePlayerGold(-_spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehicleGold))
            {
                string[] vehiclename = _spawnedVehicles[selectedIndex].gameObject.name.Split("("[0]);
                PlayerPreferences.ChangeIntPreferences(vehiclename[0] + PlayerPreferencesID.VEHICLE_UNLOCKED, 1);
                Debug.Log("Successfully bought vehicle.");
            }
            else
            {
                Debug.Log("Not enough gold.");
                StartCoroutine(NOT_ENOUGH_GOLD());
            }
        }

        // BUY WITH MONEY
        else if (game_manager.GetComponent<PlayerStatsManager>().GivePlayerMoney(-_spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehiclePrice))
        {
            string[] vehiclename = _spawnedVehicles[selectedIndex].gameObject.name.Split("("[0]);
            PlayerPreferences.ChangeIntPreferences(vehiclename[0] + PlayerPreferencesID.VEHICLE_UNLOCKED, 1);
            Debug.Log("Successfully bought vehicle.");
        }
        else
        {
            Debug.Log("Not enough money");
            StartCoroutine(NOT_ENOUGH_CASH());
        }
        // Runs whether or not the purchase succeeded, so the buttons always reflect the stored
        // unlock state.
        UpdateVehicleBuyOptions();
    }
	
    /// <summary>
    /// Steps back one vehicle. The right arrow is shown again because a later vehicle now exists,
    /// and the left arrow hides at index 0.
    /// </summary>
    public void PreviousVehicle()
    {
        selectedIndex -= 1;
        RIGHT_ARROW.SetActive(true);

        if (selectedIndex == 0)
            LEFT_ARROW.SetActive(false);

        for (int i = 0; i < _spawnedVehicles.Count; i++)
            _spawnedVehicles[i].gameObject.SetActive(false);

        _spawnedVehicles[selectedIndex].gameObject.SetActive(true);
		
        string[] vehiclename = _spawnedVehicles[selectedIndex].gameObject.name.Split("("[0]);
        if (PlayerPreferences.isCarUnlocked(vehiclename[0])) 
        {
            Debug.Log("This car is unlocked.");
            buyVehicleButton.SetActive(false);
            btnVehicleGold.SetActive(false);
            btnVehicleMoney.SetActive(false);
            selectVehicleButton.SetActive(true);
            CAR_2_REWARD_BTN.SetActive(false);
        } else
        {
            Debug.Log("This car is locked.");
            if (selectedIndex != 1)
            {
                CAR_2_REWARD_BTN.SetActive(false);
                if (_spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehicleGold == 0)
                {
                    txt_price.text = _spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehiclePrice + string.Empty;
                    Debug.Log("Car costs " + _spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehiclePrice);
                    btnVehicleMoney.SetActive(true);
                    btnVehicleGold.SetActive(false);
                }
                else
                {
                    txt_price.text = _spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehicleGold + "  ";
                    Debug.Log("Car costs " + _spawnedVehicles[selectedIndex].GetComponent<TEMP_MODS>().vehicleGold + " GOLD.");
                    btnVehicleGold.SetActive(true);
                    btnVehicleMoney.SetActive(false);
                }
                buyVehicleButton.SetActive(true);
                selectVehicleButton.SetActive(false);
            }
            else
            {
                buyVehicleButton.SetActive(false);
                btnVehicleGold.SetActive(false);
                btnVehicleMoney.SetActive(false);
                selectVehicleButton.SetActive(false);
                CAR_2_REWARD_BTN.SetActive(true);
            }
        }
    }
		
    /// <summary>
    /// Makes the shown vehicle the player vehicle in RCC and the VehicleModsManager's target. It
    /// then saves the index and transform name both in PlayerPreferences' static fields and in
    /// stored preferences, so Start reopens on this vehicle.
    /// </summary>
    public void SelectVehicle() 
    {
        RCC.RegisterPlayerVehicle(_spawnedVehicles[selectedIndex]);
        GameObject.FindWithTag("GAMEMANAGER").GetComponent<VehicleModsManager>().pVehicleObject = _spawnedVehicles[selectedIndex].gameObject;

        if (RCCCamera && RCCCamera.GetComponent<RCC_CameraCarSelection>())
            RCCCamera.GetComponent<RCC_CameraCarSelection>().enabled = false;

        PlayerPreferences._vehName = _spawnedVehicles[selectedIndex].transform.name;
        PlayerPreferences._vehID = selectedIndex;
        PlayerPreferences.ChangeIntPreferences(PlayerPreferencesID.VEHICLE_ID, selectedIndex);
        PlayerPreferences.ChangeStringPreferences(PlayerPreferencesID.VEHICLE_NAME, _spawnedVehicles[selectedIndex].transform.name);
    }
	
    /// <summary>
    /// Works like SelectVehicle but is fixed to index 0, and it leaves selectedIndex and the
    /// selection camera unchanged.
    /// </summary>
    public void SelectFirstVehicle()
    {
        RCC.RegisterPlayerVehicle(_spawnedVehicles[0]);
        GameObject.FindWithTag("GAMEMANAGER").GetComponent<VehicleModsManager>().pVehicleObject = _spawnedVehicles[0].gameObject;
        PlayerPreferences._vehName = _spawnedVehicles[0].transform.name;
        PlayerPreferences._vehID = 0;
        PlayerPreferences.ChangeIntPreferences(PlayerPreferencesID.VEHICLE_ID, 0);
        PlayerPreferences.ChangeStringPreferences(PlayerPreferencesID.VEHICLE_NAME, _spawnedVehicles[0].transform.name);
    }
	
    /// <summary>
    /// Reverses SelectVehicle for the shown car: it unregisters the car, moves it back to the spawn
    /// transform, and stops its engine, control and motion so it sits still in the showroom.
    /// </summary>
    public void DeSelectVehicle()
    {
        RCC.DeRegisterPlayerVehicle();
        _spawnedVehicles[selectedIndex].transform.position = spawnPosition.position;
        _spawnedVehicles[selectedIndex].transform.rotation = spawnPosition.rotation;
        _spawnedVehicles[selectedIndex].KillEngine();
        _spawnedVehicles[selectedIndex].SetCanControl(false);
        _spawnedVehicles[selectedIndex].GetComponent<Rigidbody>().ResetInertiaTensor();
        // Velocities are zeroed after the teleport so the car doesn't keep the motion it had while
        // being driven.
        _spawnedVehicles[selectedIndex].GetComponent<Rigidbody>().velocity = Vector3.zero;
        _spawnedVehicles[selectedIndex].GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        if (RCCCamera && RCCCamera.GetComponent<RCC_CameraCarSelection>())
            RCCCamera.GetComponent<RCC_CameraCarSelection>().enabled = true;
    }

    /// <summary>
    /// Shows the insufficient-cash panel for two seconds and then hides it; NOT_ENOUGH_GOLD does
    /// the same with the gold panel.
    /// </summary>
    private IEnumerator NOT_ENOUGH_CASH()
    {
        INSUFFICIENT_CASH.SetActive(true);
        yield return new WaitForSeconds(2);
        INSUFFICIENT_CASH.SetActive(false);
    }

    private IEnumerator NOT_ENOUGH_GOLD()
    {
        INSUFFICIENT_GOLD.SetActive(true);
        yield return new WaitForSeconds(2);
        INSUFFICIENT_GOLD.SetActive(false);
    }
}
