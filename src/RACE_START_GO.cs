/*
 * Runs a race-start countdown from a coroutine launched in Start. After a one-second pause it
 * shows 3, 2 and 1 at one-second steps, each with a tick sound. It then shows GO! with its own
 * sound and switches on car control and the standard HUD. One second later it hides the countdown
 * object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RACE_START_GO : MonoBehaviour
{
    
    public GameObject STANDARD_HUD;
    public GameObject CAR_CONTROL;
    public GameObject START_GO;
    public Text START_THREE_SECONDS_GO;
    
    [SerializeField] private AudioSource secondsSound;
    [SerializeField] private AudioSource goSound;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(START__THREE_GO_TIMER());
    }


    IEnumerator START__THREE_GO_TIMER()
    {
        yield return new WaitForSeconds(1f);
        START_THREE_SECONDS_GO.text = "3";
        secondsSound.Play();
        yield return new WaitForSeconds(1f);
        START_THREE_SECONDS_GO.text = "2";
        secondsSound.Play();
        yield return new WaitForSeconds(1f);
        START_THREE_SECONDS_GO.text = "1";
        secondsSound.Play();
        yield return new WaitForSeconds(1f);
        START_THREE_SECONDS_GO.text = "GO!";
        goSound.Play();
        CAR_CONTROL.SetActive(true);
        STANDARD_HUD.SetActive(true);
        yield return new WaitForSeconds(1f);
        // GO! stays on screen for one second before its object is hidden.
        START_GO.SetActive(false);
    }
    
    
}
