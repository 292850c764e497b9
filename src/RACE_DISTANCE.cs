using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//The script is one of the RACE_RESULTS child components
//Measures the distance this vehicle travels in a Race and shows the progress distance
//It also manages the payout multiplication

public partial class RACE_DISTANCE : MonoBehaviour
{
    public Text DISTANCE_VALUE;
    public Text TOTAL_DISTANCE;
    public Text TOTAL_PAYOUT;
    public GameObject VIDEO_ADS_BTN;

    private float PAYOUT;
    private float MULTIPLIED_PAYOUT;
    private float KILOMETERS;
    private string UNITS = "KM";
    private Vector3 LAST_POSITION;

    private void Start()
    { 
       //start count meters
       LAST_POSITION = this.transform.position;
    }

    private void FixedUpdate()
    { 
       // Adds the straight-line distance moved since the last physics step, divided by 1000 to
       // turn metres into kilometres.
       KILOMETERS += Vector3.Distance(this.transform.position, LAST_POSITION)/1000;
       // Moving the reference point each step means only the new distance is counted, not the
       // distance from the start.
       LAST_POSITION = this.transform.position;

       //Set the Text
       DISTANCE_VALUE.text = KILOMETERS.ToString("F1") + " " + UNITS;
       //set the payout based on the distance multiplication text
       PAYOUT = KILOMETERS;
       //Pass the distance value to the total distance text
       TOTAL_DISTANCE.text = DISTANCE_VALUE.text;
       // Payout is the kilometres driven so far, so it stands still while the car does.
       TOTAL_PAYOUT.text = (MULTIPLIED_PAYOUT > 0 ? MULTIPLIED_PAYOUT : PAYOUT).ToString("0");

    }
    
    //Button event that starts the multiplication process
    
    public void ADS_MONEY_MULTIPLY()
    {
        //set the active Btn to disabled
        StartCoroutine(MULTIPLY_MONEY());
    }

    IEnumerator MULTIPLY_MONEY()
    {
        
        // The 5x is worked out from the payout at the moment of the press; FixedUpdate keeps
        // showing it from then on.
        MULTIPLIED_PAYOUT = PAYOUT*5;
        TOTAL_PAYOUT.text = MULTIPLIED_PAYOUT.ToString("0");
        yield return new WaitForSeconds(.25f);
        VIDEO_ADS_BTN.SetActive(false);
    }
}
