/*
 * On Awake, sets the attached Toggle from the saved "GearBox Status" preference, which defaults to
 * 1 (on). It passes the Toggle to the scene's RCC_CustomizerExample through SetTransmission, then
 * destroys this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class SET_TOGGLE : MonoBehaviour
{
    private void Awake()
    {
        int isToggle = PlayerPrefs.GetInt("GearBox Status", 1);

        if (isToggle == 1)
        {
            gameObject.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            gameObject.GetComponent<Toggle>().isOn = false;
        }

        RCC_CustomizerExample customizer = FindObjectOfType<RCC_CustomizerExample>();
        customizer.SetTransmission(gameObject.GetComponent<Toggle>());

        Destroy(this);
    }
}
