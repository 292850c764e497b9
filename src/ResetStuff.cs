/*
 * On start, clears the old-account flag and sets First_play to 1.
 */
using UnityEngine;

public class ResetStuff : MonoBehaviour
{
    
    
   private void Start()
   {
       
       PlayerPrefs.SetInt(PlayerPreferencesID.OLD_ACCOUNT, 0);
      
       PlayerPrefs.SetInt("First_play",1);
   }
}
