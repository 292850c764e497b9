using UnityEngine;

/// <summary>
/// Contains changable wheels.
/// </summary>
[System.Serializable]
public class RCC_ChangableWheels : ScriptableObject
{

    static RCC_ChangableWheels instance;
    public ChangableWheels[] wheels;

    //getting instance of the manager which is created in resources folder.
    public static RCC_ChangableWheels Instance
    {

        get
        {
            // The asset is cached only once loaded. If it is missing from Resources, this returns
            // null and the load is retried on every access.
            if (instance == null)
                instance = Resources.Load("RCC Assets/RCC_ChangableWheels") as RCC_ChangableWheels;
            return instance;
        }

    }

    [System.Serializable]
    public class ChangableWheels
    {
        public GameObject wheel;    //  Wheel prefab.
    }

}
