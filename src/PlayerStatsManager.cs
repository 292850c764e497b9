/*
 * Shows and changes the player's money and gold, which live in PlayerPreferences' static fields
 * and in PlayerPrefs. Each change writes both stores and refreshes the text labels. A change that
 * would go below zero is refused, and a warning object appears for two seconds. FixedUpdate keeps
 * the labels current and looks them up again by tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsManager : MonoBehaviour {

	//UI FOR PLAYER STATS
	public Text txt_Money;
	public Text txt_Gold;

	public GameObject INSUFFICIENT_CASH;
	public GameObject INSUFFICIENT_GOLD;

	/// <summary>
	/// Labels are set from the statics first and then looked up by tag, so labels in a newly loaded
	/// scene take over from the next step. Both tags must be found for either label to be replaced.
	/// </summary>
	void FixedUpdate () {
        if (txt_Gold != null && txt_Money != null)
        {
            txt_Money.text = "" + PlayerPreferences._playerMoney;
            txt_Gold.text = "" + PlayerPreferences._playerGold;
        }

        if (GameObject.FindWithTag("TAG_TXT_MONEY") != null && GameObject.FindWithTag("TAG_TXT_GOLD") != null)
        {
            txt_Money = GameObject.FindWithTag("TAG_TXT_MONEY").GetComponent<Text>();
            txt_Gold = GameObject.FindWithTag("TAG_TXT_GOLD").GetComponent<Text>();
        }
	}

	#region " ::PLAYER MONEY:: "
	//SET PLAYER MONEY VALUE
	public void SetPlayerMoney(int amount)
	{
		// Overwrites without a range check and, unlike GivePlayerMoney, needs txt_Money to be set.
		PlayerPreferences.ChangeIntPreferences(PlayerPreferencesID.STATS_MONEY, amount);
		PlayerPreferences._playerMoney = amount;
		txt_Money.text = ""+PlayerPreferences._playerMoney;
	}

    //ONLY FOR CALLING FROM BUTTONS
    public void ButtonGivePlayerMoney(int amount)
    {
        GivePlayerMoney(amount);
    }

	//ADD/SUBTRACT PLAYER MONEY VALUE
	public bool GivePlayerMoney(int amount)
	{
        // Negative amounts subtract. With 100 money, -150 gives -50, so nothing changes, the
        // warning shows and false is returned; -100 is allowed and leaves 0.
        if (GetPlayerMoney() + amount < 0)
        {
            StartCoroutine(NOT_ENOUGH_CASH());
            return false;
        }
        else
        {
            PlayerPreferences.ChangeIntPreferences(PlayerPreferencesID.STATS_MONEY, GetPlayerMoney() + amount);
            PlayerPreferences._playerMoney = GetPlayerMoney() + amount;

            if (txt_Money != null)
            {
                txt_Money.text = "" + PlayerPreferences._playerMoney;
            }

            return true;
        }
	}

	//GET PLAYER MONEY VALUE
	public int GetPlayerMoney()
	{
		return PlayerPreferences._playerMoney;
	}
	#endregion

	#region " ::PLAYER GOLD:: "
	//SET PLAYER GOLD VALUE
	public void SetPlayerGold(int amount)
	{
		// Same as SetPlayerMoney for gold; txt_Gold must be set.
		PlayerPreferences.ChangeIntPreferences(PlayerPreferencesID.STATS_GOLD, amount);
		PlayerPreferences._playerGold = amount;
		txt_Gold.text = ""+PlayerPreferences._playerGold;
	}

    //ONLY FOR CALLING FROM BUTTONS
    public void ButtonGivePlayerGold(int amount)
    {
        GivePlayerGold(amount);
    }

    //ADD/SUBTRACT PLAYER GOLD VALUE
    public bool GivePlayerGold(int amount)
	{
        // Same rule as money: the result must stay at or above zero.
        if (GetPlayerGold() + amount < 0)
        {
            StartCoroutine(NOT_ENOUGH_GOLD());
            return false;
        }
        else
        {
            PlayerPreferences.ChangeIntPreferences(PlayerPreferencesID.STATS_GOLD, GetPlayerGold() + amount);
            PlayerPreferences._playerGold = GetPlayerGold() + amount;

            if (txt_Gold != null)
            {
                txt_Gold.text = "" + PlayerPreferences._playerGold;
            }

            return true;
        }
	}

	//GET PLAYER GOLD VALUE
	public int GetPlayerGold()
	{
		return PlayerPreferences._playerGold;
	}
	#endregion

  /// <summary>
  /// The warning stays visible for two seconds of scaled game time.
  /// </summary>
  IEnumerator NOT_ENOUGH_CASH()
  {
      INSUFFICIENT_CASH.SetActive(true);
      yield return new WaitForSeconds(2f);
      INSUFFICIENT_CASH.SetActive(false);
  }

  IEnumerator NOT_ENOUGH_GOLD()
  {
      INSUFFICIENT_GOLD.SetActive(true);
      yield return new WaitForSeconds(2f);
      INSUFFICIENT_GOLD.SetActive(false);
  }
}
