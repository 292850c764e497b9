/*
 * Turns scene fog off only while the attached camera renders, then restores the fog setting
 * captured at start.
 */
using UnityEngine;

// ATTACH THIS SCRIPT TO ANY CAMERA

public class NoFog : MonoBehaviour
{
    private bool doWeHaveFogInScene;

    void Start()
    {
        doWeHaveFogInScene = RenderSettings.fog;
    }

    void OnPreRender()
    {
        RenderSettings.fog = false;
    }

    void OnPostRender()
    {
        RenderSettings.fog = doWeHaveFogInScene;
    }
}
