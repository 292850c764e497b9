/*
 * Reads the device's system memory in MB in Awake. In Start, a value under 2048 shows the first
 * child as a warning; otherwise this whole object is deactivated.
 */
using UnityEngine;

public class SystemReq : MonoBehaviour {

    public int RamMemory;
   
    void Awake()
    {
        RamMemory = SystemInfo.systemMemorySize;
    }
    private void Start()
    {
        if (RamMemory < 2048)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            
        }
        else
        {
            DisableWarning();
        }
       
    }

    public void DisableWarning()
    {
        gameObject.SetActive(false);
    }
}
