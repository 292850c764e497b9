using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class START_SLOW_MOTION : MonoBehaviour
{

    public GameObject TUTORIAL_STEP;
    public GameObject NEXT_STEP;
    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Hides the tutorial step; the next step shows 5 seconds later.
    /// </summary>
    public void SLOW_MOTION_OFF()
    {
        TUTORIAL_STEP.SetActive(false);
        StartCoroutine(SHOW_NEXT_STEP());
    }
    
    IEnumerator SHOW_NEXT_STEP()
    {
        yield return new WaitForSeconds(5f);
        NEXT_STEP.SetActive(true);
    }
}
