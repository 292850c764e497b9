/*
 * Fills one friend plate from a FriendInfo, showing the name and online status, showing the join
 * button only when the friend is in a room, and joining that room on request. Removal is handed to
 * the FriendListGUI object, which is found by its name.
 */
using PUNFriendList;
using UnityEngine;
using UnityEngine.UI;

public class FriendDetails : MonoBehaviour
{
    public Text NameTxt;
    public Text StatTxt;

    public GameObject ButJoin;


    private FriendListGUI _list;
    private void Start()
    {
        // FriendListGUI.Instance must already be set; its FriendListName is used as the object
        // name to search for.
        GameObject mListObj = GameObject.Find(FriendListGUI.Instance.FriendListName);
        if (mListObj != null) _list = mListObj.GetComponent<FriendListGUI>();
    }

    private string _roomName = string.Empty;
    public void GetFriendDetails(FriendInfo details)
    {
        NameTxt.text = details.Name;
        

        //Check for Player Online Status 
        if (StatTxt != null && details.IsOnline)
        {
            
            StatTxt.text = "ONLINE";
            GetComponent<Image>().color = Color.grey;
            StatTxt.color = Color.green;
        }
        else if(StatTxt != null && !details.IsOnline)
        {
            StatTxt.text = "OFFLINE";

        }

        // The room name is kept for JoinFriend, so the button and the stored name come from the
        // same FriendInfo.
        ButJoin.SetActive(details.IsInRoom);
        _roomName = details.Room;
    }

    public void JoinFriend()
    {
        // If the friend was in no room, the stored name is empty and nothing happens.
        if(!string.IsNullOrEmpty(_roomName)) PhotonNetwork.JoinRoom(_roomName);
        
    }

    public void RemoveFriend()
    {
        // The lookup is tried again here in case Start found no object by that name.
        if (_list == null)
        {
            GameObject mListObj = GameObject.Find(FriendListGUI.Instance.FriendListName);
            if (mListObj != null) _list = mListObj.GetComponent<FriendListGUI>();
        }

        // The friend is identified by the name shown on the plate, which is the string
        // FriendListGUI removes.
        if (_list != null) _list.RemoveFriend(NameTxt.text);
    }
}
