/*
 * Switches the light object on when any collider enters this trigger, off when one leaves.
 */
using UnityEngine;

public class SENSOR_LIGHT_ON : MonoBehaviour
{
    public GameObject LIGHT_TO_TURN_ON;

    private void OnTriggerEnter(Collider col)
    {   
       LIGHT_TO_TURN_ON.SetActive(true); 
    }

    private void OnTriggerExit(Collider col)
    {
        LIGHT_TO_TURN_ON.SetActive(false);
    }
}
