using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Reward_Timer : MonoBehaviour {

    private int hours = 0;
    private int minutes = 0;
    private int seconds = 0;
    private float time_float = 0;
    public string timer = "";

    public bool reward = false;

    private bool time_set = false;
    /// <summary>
    /// Both times are read as "HH:MM:SS". Hours are taken from characters 0-1, minutes from 3-4 and
    /// seconds from 6 onward.
    /// </summary>
    private void SetTimers()
    {
        reward = false;
        string startTime = PlayerPreferences._currentTime;

        // If the current time is empty, time_set stays false, so Update keeps calling this every
        // frame.
        if (startTime != string.Empty)
        {
            // Remove throws if the string is shorter than the cut points, so each time needs at
            // least 6 characters.
            string tempTime = startTime.Remove(2);
            int currentHours = 0;
            int.TryParse(tempTime, out currentHours);
            tempTime = startTime.Remove(5);
            tempTime = tempTime.Remove(0, 3);
            int currentMins = 0;
            int.TryParse(tempTime, out currentMins);
            tempTime = startTime.Remove(0, 6);
            int currentSecs = 0;
            int.TryParse(tempTime, out currentSecs);

            string timeToWait = PlayerPreferences._nextRewardTime;
            if (timeToWait != string.Empty)
            {
                tempTime = timeToWait.Remove(2);
                int.TryParse(tempTime, out hours);
                tempTime = timeToWait.Remove(5);
                tempTime = tempTime.Remove(0, 3);
                int.TryParse(tempTime, out minutes);
                tempTime = timeToWait.Remove(0, 6);
                int.TryParse(tempTime, out seconds);

                time_set = true;
                // This subtracts the current time from the reward time with borrowing. For
                // example, 10:05:10 minus 09:59:30 gives 0:05:40.
                seconds -= currentSecs;

                if (seconds < 0)
                {
                    seconds += 60;
                    minutes--;
                }

                minutes -= currentMins;

                if (minutes < 0)
                {
                    minutes += 60;
                    hours--;
                }

                hours -= currentHours;
                // A reward time past midnight ("01:15:00" at 22:15) comes out a day short.
                if (hours < 0)
                {
                    hours += 24;
                }
                // The wait is never more than 3 hours, so a longer one is a reward time that has
                // passed, or one saved unwrapped ("25:15:00"): it is a day too long.
                if (hours * 3600 + minutes * 60 + seconds > 3 * 3600)
                {
                    hours -= 24;
                }
                // A negative hour difference means the reward time has passed, so ads are refilled
                // at once and the countdown stands at zero.
                if (hours < 0)
                {
                    hours = minutes = seconds = 0;
                    Reward();
                }
            }
           

        }

    }

    void Update () {
      
        if (time_set)
        {
            // Counts down one second each time more than a second of frame time has built up. The
            // carry-over past 1 is kept for the next second.
            time_float += Time.deltaTime;
            if (time_float > 1)
            {
                time_float -= 1;
                if (seconds == 0)
                {
                    if (minutes == 0)
                    {
                        if (hours == 0)
                        {
                            // At 0:00:00 Reward fires once and the countdown stays at zero.
                            if (!reward)
                                Reward();
                        }
                        else
                        {
                            hours--;
                            minutes = 59;
                            seconds = 59;
                        }
                    }
                    else
                    {
                        minutes--;
                        seconds = 59;
                    }
                }
                else
                {
                    seconds--;
                }
            }

            // Parts are not zero-padded, so 1h 5m 3s shows as "1:5:3".
            timer = hours.ToString() + ":" + minutes.ToString() + ":" + seconds.ToString();
        }
        else
        {
                        
            SetTimers();
            timer = "Loading...";
        }

        GetComponent<Text>().text = timer;
	}

    public void Reward()
    {
        Debug.Log("Rewarded dem ads");
        // The PlayerPrefs key and the cached PlayerPreferences value are both set so they stay in
        // sync.
        PlayerPrefs.SetInt("AvalabileADS", 5);
        PlayerPreferences._avalabileAds = 5;
        reward = true;
    }

    public void DoubleReward()
    {
        Debug.Log("Rewarded dem ads");
        PlayerPrefs.SetInt("AvalabileADS", 10);
        PlayerPreferences._avalabileAds = 10;
        reward = true;
    }
}
