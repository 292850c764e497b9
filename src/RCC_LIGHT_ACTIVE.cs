/*
 * Each frame, shows or hides a separate renderer object from the intensity of the Light on this
 * GameObject: hidden at 0.07 or below, shown above it.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Light/RCC Light Emission")]
public class RCC_LIGHT_ACTIVE : MonoBehaviour
{

    private Light sharedLight;
    public GameObject lightRenderer;


    // Use this for initialization
    private void Start()
    {
        sharedLight = GetComponent<Light>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (sharedLight.intensity <= 0.07f)
        {
            lightRenderer.SetActive(false);
        }
        else if(sharedLight.intensity > 0.0f)
        {
            lightRenderer.SetActive(true);
        }
    }

}
