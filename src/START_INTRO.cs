/*
 * Plays the intro engine sound at start, then after 4.5 seconds hides the intro cover, shows the
 * video-ad reward object and starts the menu music.
 */
using System.Collections;
using UnityEngine;

public class START_INTRO : MonoBehaviour
{
    public GameObject INTRO_COVER;
    public GameObject VIDEO_ADS_REWARD;
    public AudioSource MENU_MUSIC;
    public AudioSource INTRO_ENGINE;
   
    void Start()
    {
        StartCoroutine(START_GAME_INTRO());
    }

    IEnumerator START_GAME_INTRO()
    {
        INTRO_ENGINE.Play();
        
        yield return new WaitForSeconds(4.5f);
        INTRO_COVER.SetActive(false);
        VIDEO_ADS_REWARD.SetActive(true);
        MENU_MUSIC.Play();

    }
}
