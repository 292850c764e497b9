/*
 * Copies the typed player name into a name text element, finding that element by tag on first use
 * when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLAYER_NAME_TO_CANVAS : MonoBehaviour
{
    public Text PLAYER_NAME_INPUT;
    public Text PLAYER_NAME_MP;

    public void TRANSFER_PLAYER_NAME_TO_CANVAS()
    {
        if(PLAYER_NAME_MP == null)
        {
           PLAYER_NAME_MP = GameObject.FindWithTag("PLAYER_NAME_MP").GetComponent<Text>();
        }


        //Show player name
        PLAYER_NAME_MP.text = PLAYER_NAME_INPUT.text;
    }
}
