/*
 * Adds upgrade values to the car controller on the same object at start, choosing each upgrade
 * level from saved preferences keyed by the vehicle number.
 */
using UnityEngine;

public class PERFORMANCE_LOADER : MonoBehaviour
{

    RCC_CarControllerV3 Controller;
    [Tooltip("The car number in the car selector script")]
    public int VEHICLE_ID;



    /// <summary>
    /// Indexed by the saved engine level; a missing key reads as 0, so element 0 applies to a car
    /// never upgraded.
    /// </summary>
    public MaxSpeeds[] MAX_SPEED;
    public MaxPower[] MAX_POWER;
    public BrakePower[] BRAKE_POWER;

    [System.Serializable]
    public class MaxSpeeds
    {
        public float KMH;
    }
    [System.Serializable]
    public class MaxPower
    {
        public float HP;
    }
    [System.Serializable]
    public class BrakePower
    {
        public float BNM;
    }



    void Start()
    {
        Controller = gameObject.GetComponent<RCC_CarControllerV3>();


        //Max speed
        Controller.maxspeed = Controller.maxspeed + MAX_SPEED[PlayerPrefs.GetInt(VEHICLE_ID + "_EngineLevelSelected_")].KMH;

        //Torque
        Controller.engineTorque = Controller.engineTorque + MAX_POWER[PlayerPrefs.GetInt(VEHICLE_ID + "_TurboLevelSelected_")].HP;

        //Brake
        Controller.brakeTorque = Controller.brakeTorque + BRAKE_POWER[PlayerPrefs.GetInt(VEHICLE_ID + "_BrakeLevelSelected_")].BNM;

        //Turbo effect
        if (PlayerPrefs.GetInt(VEHICLE_ID + "_TurboLevelSelected_") > 0)
        {
            // A turbo level above zero enables turbo and exhaust flame; level 0 leaves the
            // controller's own settings unchanged.
            Controller.useTurbo = true;
            Controller.useExhaustFlame = true;
        }

    }



}
