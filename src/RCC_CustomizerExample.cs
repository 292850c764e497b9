using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This game's customizer: the gearbox choice and the engine stages of a car.
/// </summary>
public class RCC_CustomizerExample : MonoBehaviour
{
    public void SetTransmission(Toggle toggle)
    {
        PlayerPreferences.setGearboxStatus(toggle.isOn);
    }

    public void SET_ENGINE_STOCK(GameObject car)
    {
        SET_ENGINE(car, 0);
    }

    public void SET_ENGINE_STAGE_1(GameObject car)
    {
        SET_ENGINE(car, 1);
    }

    public void SET_ENGINE_STAGE_2(GameObject car)
    {
        SET_ENGINE(car, 2);
    }

    //Each stage raises the stock values by 10 %; any stage above stock turns on turbo and exhaust flame
    void SET_ENGINE(GameObject car, int stage)
    {
        TEMP_MODS mods = car.GetComponent<TEMP_MODS>();
        RCC_CarControllerV3 controller = car.GetComponent<RCC_CarControllerV3>();
        controller.maxspeed = mods.KMH_STOCK * (10 + stage) / 10f;
        controller.engineTorque = mods.HP_STOCK * (10 + stage) / 10f;
        controller.brakeTorque = mods.BNM_STOCK * (10 + stage) / 10f;
        controller.useTurbo = stage > 0 || mods.TURBO;
        controller.useExhaustFlame = stage > 0 || mods.EXHAUST_FLAME;
        mods.CURRENT_STAGE = stage;
    }
}
