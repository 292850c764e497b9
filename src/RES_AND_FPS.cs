using UnityEngine;

public class RES_AND_FPS : MonoBehaviour
{
    int Med_Width;
    int Med_Height;
    int Low_Width; 
    int Low_Height;
    
    /// <summary>
    /// These field initialisers read the native size while the object is being constructed; HIGH
    /// goes back to it.
    /// </summary>
    int Width = Screen.width;
    int Height = Screen.height;

   void Start()
   {
       // The presets are worked out once from the resolution at Start. For example, 1920x1080
       // gives 1536x864 for medium and 1152x648 for low.
       Med_Width = Screen.width*80/100;
       Med_Height = Screen.height*80/100;
       
       Low_Width = Screen.width*60/100;
       Low_Height = Screen.height*60/100;
   }

    public void RESOLUTION_LOW()
    {
        Screen.SetResolution(Low_Width, Low_Height, true);
        Debug.Log("RESOLUTION : LOW");
    }
    
    public void RESOLUTION_MEDIUM()
    {
        Screen.SetResolution(Med_Width,Med_Height , true);
        Debug.Log("RESOLUTION : MEDIUM");
    }
    
    public void RESOLUTION_HIGH()
    {
        Screen.SetResolution(Width, Height, true);
        Debug.Log("RESOLUTION : HIGH");
    }
}
