// Stand-in for the vehicle-physics package the scripts use (not the package): spawning and
// registering cars, the car controller's values, the dashboard speed and the wheel swap.
using UnityEngine;

public static class RCC
{
    public static RCC_CarControllerV3 SpawnRCC(RCC_CarControllerV3 vehiclePrefab, Vector3 position, Quaternion rotation, bool registerAsPlayerVehicle, bool isControllable, bool isEngineRunning)
    {
        RCC_CarControllerV3 car = Object.Instantiate(vehiclePrefab);
        car.transform.position = position;
        car.transform.rotation = rotation;
        if (registerAsPlayerVehicle) RegisterPlayerVehicle(car);
        car.SetCanControl(isControllable);
        car.engineRunning = isEngineRunning;
        return car;
    }

    public static void RegisterPlayerVehicle(RCC_CarControllerV3 vehicle) { RCC_SceneManager.Instance.activePlayerVehicle = vehicle; }

    public static void DeRegisterPlayerVehicle() { RCC_SceneManager.Instance.activePlayerVehicle = null; }
}

public class RCC_SceneManager : MonoBehaviour
{
    static RCC_SceneManager instance;
    public RCC_CarControllerV3 activePlayerVehicle;

    public static RCC_SceneManager Instance
    {
        get
        {
            if (!instance) instance = FindObjectOfType<RCC_SceneManager>() ?? new GameObject("_RCCSceneManager").AddComponent<RCC_SceneManager>();
            return instance;
        }
    }
}

[RequireComponent(typeof(Rigidbody))]
public class RCC_CarControllerV3 : MonoBehaviour
{
    public float maxspeed = 240;
    public float engineTorque = 2000;
    public float brakeTorque = 2000;
    public bool useTurbo;
    public bool useExhaustFlame;
    public float speed;
    public float engineRPM;
    public bool engineRunning = true;
    public bool canControl = true;
    public float minEngineRPM = 800;
    public float maxEngineRPM = 7000;

    // Speed in km/h from the body's velocity; the RPM follows speed, and is 0 with the engine off.
    void Update()
    {
        speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
        engineRPM = engineRunning ? minEngineRPM + (maxEngineRPM - minEngineRPM) * Mathf.Clamp(speed / maxspeed, 0, 1) : 0;
    }

    public void KillEngine() { engineRunning = false; engineRPM = 0; }

    public void SetCanControl(bool state) { canControl = state; }
}

public class RCC_Camera : MonoBehaviour { }

public class RCC_CameraCarSelection : MonoBehaviour { }

public class RCC_CharacterController : MonoBehaviour
{
    public string player_name;
}

public class RCC_DashboardInputs : MonoBehaviour
{
    public float KMH;

    void Update()
    {
        RCC_CarControllerV3 car = RCC_SceneManager.Instance.activePlayerVehicle;
        KMH = car ? car.speed : 0;
    }
}

public static class RCC_Customization
{
    // The car's first child holds the four wheel slots: each gets a copy of the wheel, and the model
    // that was there is hidden.
    public static void ChangeWheels(RCC_CarControllerV3 car, GameObject wheel)
    {
        Transform slots = car.transform.GetChild(0);
        for (int i = 0; i < 4; i++)
        {
            Transform slot = slots.GetChild(i);
            for (int j = 0; j < slot.childCount; j++) slot.GetChild(j).gameObject.SetActive(false);
            Object.Instantiate(wheel).transform.SetParent(slot, false);
        }
    }
}
