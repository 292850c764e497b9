/*
 * Serializable record of a player's nickname, vehicle and driver IDs, money, XP and level.
 */
using UnityEngine;

[System.Serializable]

public class PLAYER_STATS 
{
    //PLAYER STATS
    public string NICKNAME;
    public int VehicleID;
    public int DriverID;
    public float MONEY;
    public float XP;
    public float LEVEL;
   
}
