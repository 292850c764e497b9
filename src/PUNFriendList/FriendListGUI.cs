/*
 * Keeps a friend list for each player. The names are stored in PlayerPrefs as one '|'-joined
 * string, and each friend is shown as a plate instantiated under ListBox. After the lobby is
 * joined while logged in, the saved names go to PhotonNetwork.FindFriends, and they are sent again
 * every ten seconds and after each add or remove. UpdateFriends turns the results in
 * PhotonNetwork.Friends into FriendDetails plates, either rebuilding all plates or refreshing them
 * in place. Other scripts find this component through the static Instance or through its object
 * name, FriendListName.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace PUNFriendList
{
    public class FriendListGUI : MonoBehaviour
    {
        #region Variables
        
        //Members
        private List<FriendDetails> _storedFriends = null;
        /// <summary>
        /// Recounted from scratch on every UpdateCount call.
        /// </summary>
        private int _onlineCount = 0;
        /// <summary>
        /// Separates names in the saved string; a name containing '|' would be split in two on the
        /// next load.
        /// </summary>
        private const char Splitter = '|';
        /// <summary>
        /// Seconds between the repeated FindFriends requests started in OnJoinedLobby.
        /// </summary>
        private const float UpdateInSecs = 10f;
        /// <summary>
        /// 0 means the friend canvas is shown and 1 means hidden; HideShowList flips between them.
        /// </summary>
        private int _listState;
        
        //Inspector Set references
        public GameObject AvatarSlot;
        public GameObject FriendPlate;
        public Transform ListBox;
        public Text FriendCount;
        public Text ViewPanelFriendCount;
        public Text PlayerNameTop;
        public Canvas FriendCanvas;
        public Canvas ToggleCanvas;
        public Image[] Avatar;
        public GameObject AvatarMenu;
        public InputField FriendInputField;
        
        //Public
        public List<string> Friends;
        /// <summary>
        /// PlayerPrefs key for the saved names, "&lt;playerName&gt;FriendList"; it is rebuilt while
        /// logged in, so each player name has its own list.
        /// </summary>
        public string FriendSaveKey;
        public string FriendListName;
        public static FriendListGUI Instance;

        //Flags
        public bool DoEvent;
        /// <summary>
        /// Starts at 1 to match the menu being hidden in Awake, so the first toggle opens it.
        /// </summary>
        private int _avatarMenuState = 1;

        #endregion

        #region Default Callbacks

        private void Awake()
        {
                // The object is renamed so that FriendDetails can find it with GameObject.Find.
                name = FriendListName;
                Instance = this;
                AvatarMenu.SetActive(false);
                // Both lists are created here, so later methods can use them without null checks.
                _storedFriends = new List<FriendDetails>();
                Friends = new List<string>();
        }

        private void Update()
        {
            PlayerNameTop.text = PhotonNetwork.playerName;

            // While logged in, the key, list name and object name are rebuilt every frame from the
            // Photon player name. For example, "Player1" gives "Player1FriendList".
            if (PlayerPreferences.CheckLoggedIn())
            {
                PlayerPreferences._playerName = PhotonNetwork.playerName;
                FriendSaveKey = PhotonNetwork.playerName + "FriendList";
                FriendListName = PhotonNetwork.playerName + "FriendList";
                name = FriendListName;
                Instance = this;
                
                // AddNewFriend clears the field only on success; clearing it here as well discards
                // rejected names and stops a held Return from adding again.
                if (FriendInputField.isFocused && FriendInputField.text != string.Empty && Input.GetKey(KeyCode.Return))
                {
                    AddNewFriend(FriendInputField);
                    FriendInputField.text = string.Empty;
                    print(FriendInputField.text);
                }
            }
        }

        #endregion

        #region Update Logic

        public void OnJoinedLobby()
        {
           
           

            // Only a logged-in player gets a saved list, a stored avatar and periodic friend
            // polling.
            if (PlayerPreferences.CheckLoggedIn())
            {
                FriendSaveKey = PhotonNetwork.playerName + "FriendList";

                GetSavedList();
                LoadAvatar();
                //Update List after 2 secs then repeatedly every 10 secs
                InvokeRepeating("UpdateList", 2f, UpdateInSecs);
            }
            else
            {
                // A player who is not logged in is shown avatar 0 without it being saved.
                AvatarSlot.GetComponent<Image>().sprite = Avatar[0].sprite;
                AvatarSlot.GetComponent<Image>().color = Color.white;
            }

            Debug.Log("Player: " + PhotonNetwork.playerName);

            

        }

        private void LoadAvatar()
        {
            // Any stored ID outside 0 to 3 falls back to avatar 0. Each select call also writes
            // the ID back to PlayerPrefs.
            switch (PlayerPreferences._avatarID)
            {
                case 0:
                    AvatarSelect0();
                    break;
                case 1:
                    AvatarSelect1();
                    break;
                case 2:
                    AvatarSelect2();
                    break;
                case 3:
                    AvatarSelect3();
                    break;
                default:
                    AvatarSelect0();
                    break;
            }
        }

        public void HideShowList()
        {
            // Any other state value leaves the canvas unchanged.
            switch (_listState)
            {
                case 0:
                    _listState = 1;
                    FriendCanvas.enabled = false;
                    break;
                case 1:
                    _listState = 0;
                    FriendCanvas.enabled = true;
                    break;
            }
        }


        public void AvatarMenuToggle()
        {
            //Toggle        
            switch (_avatarMenuState)
            {
                case 0:
                    _avatarMenuState = 1;
                    AvatarMenu.SetActive(false);
                    break;


                case 1:
                    _avatarMenuState = 0;
                    AvatarMenu.SetActive(true);
                    break;
           
            }
        }

        //Avatar Select Images //Runs at View
        public void AvatarSelect0()
        {
            // Each select method shows its sprite untinted, records the ID in PlayerPreferences,
            // and saves it under "AvatarID" so it can be restored.
            AvatarSlot.GetComponent<Image>().sprite = Avatar[0].sprite;
            AvatarSlot.GetComponent<Image>().color = Color.white;
            PlayerPreferences._avatarID = 0;
            PlayerPrefs.SetInt("AvatarID", 0);
        }

        public void AvatarSelect1()
        {
            AvatarSlot.GetComponent<Image>().sprite = Avatar[1].sprite;
            AvatarSlot.GetComponent<Image>().color = Color.white;
            PlayerPreferences._avatarID = 1;
            PlayerPrefs.SetInt("AvatarID", 1);
        }

        public void AvatarSelect2()
        {
            AvatarSlot.GetComponent<Image>().sprite = Avatar[2].sprite;
            AvatarSlot.GetComponent<Image>().color = Color.white;
            PlayerPreferences._avatarID = 2;
            PlayerPrefs.SetInt("AvatarID", 2);
        }

        public void AvatarSelect3()
        {
            AvatarSlot.GetComponent<Image>().sprite = Avatar[3].sprite;
            AvatarSlot.GetComponent<Image>().color = Color.white;
            PlayerPreferences._avatarID = 3;
            PlayerPrefs.SetInt("AvatarID", 3);
        }

       
        //Network 
        void GetSavedList()
        {
            Debug.Log("PlayerPrefsKey: " + FriendSaveKey);
            // If no list is saved, the default "Null" becomes a single entry. It is sent to
            // FindFriends like a name and is skipped when plates are built.
            string savedList = PlayerPrefs.GetString(FriendSaveKey, "Null");
            Friends.Clear();
           
            // An empty saved string, left by saving an empty list, adds nothing. Loaded names
            // replace Friends, so joining the lobby again does not add them twice.
            if (!string.IsNullOrEmpty(savedList))
            {
                 
                //Add all names from PlayerPrefs to the String List
                var arr = savedList.Split(Splitter);

                // Split keeps empty pieces, so "a||b" yields "a", "" and "b".
                Friends.AddRange(arr);
            }

            if (Friends.Count <= 0) return;
            // The request's results arrive later, in OnUpdatedFriendList.
            PhotonNetwork.FindFriends(Friends.ToArray());

            // This builds plates from whatever PhotonNetwork.Friends holds right now, which may
            // still be the previous results.
            UpdateFriends(true);
        }

        public void InstantiateList(string[] friends)
        {
            for (int n = 0; n < friends.Length ; n++)
            {
                // These plates get no details and are not added to _storedFriends, so ClearStore
                // does not destroy them.
                GameObject g = Instantiate(FriendPlate);
                g.transform.SetParent(ListBox, false); 
            }
        }

        //Updates Friends in secs
        void UpdateList()
        {
                //Check for Availability
                if (!PhotonNetwork.connected || PhotonNetwork.Friends == null)
                    return;

                 // With no names there is nothing to poll.
                 if (Friends.Count <= 0 ) return;
                
            // The "Null" placeholder is dropped only once a real name exists. Remove takes one
            // copy per call, so up to two copies go, and the cleaned list is saved.
            if (Friends.Count > 1 && Friends.Contains("Null"))
            {
                Friends.Remove("Null");
                Friends.Remove("Null");
                SaveList();
            }

                //Check for friends on PhotonServer
                PhotonNetwork.FindFriends(Friends.ToArray());
        }

        //Saving
        public void SaveList()
        {
            //Declare List items seperated by Splitter char '|'
            string saveList = string.Join(Splitter.ToString(CultureInfo.InvariantCulture), Friends.ToArray());
            // For example, names a and b are saved as "a|b".
            PlayerPrefs.SetString(FriendSaveKey, saveList);
        }

        //Button Input Callback //Networked Call
        public void AddNewFriend(InputField field)
        {
          
            //Only Register Copied names once

            if(PlayerPreferences.CheckLoggedIn())
            {

                //Get All Added Names
                var nameHistory = GameObject.FindGameObjectsWithTag("FriendName");

                // Duplicates are checked against names shown on objects tagged FriendName and
                // against Friends itself.
                bool mRegisterName = true;

                string nameInput = field.text;

                if (field.text != string.Empty)
                {
                    if (nameHistory != null)
                    {
                        // Every object tagged FriendName must carry a Text component.
                        var names = nameHistory.Select(fObj => fObj.GetComponent<Text>().text);

                        foreach (var name in names) //Check Array for Matches in Input
                        {
                            if (string.IsNullOrEmpty(nameInput)) return;

                            if (nameInput == name)
                            {
                                mRegisterName = false;

                            }
                        }
                    }

                    // A name matching a shown one or one already in Friends is rejected, and the
                    // field is left as typed.
                    if (!mRegisterName || Friends.Contains(nameInput))
                    {
                        return; //if Name is Registered Return
                    }
                    // The order is: add, request the friend status, redraw, persist, clear the
                    // field, then flag a rebuild for the next status update.
                    Friends.Add(nameInput);
                    PhotonNetwork.FindFriends(Friends.ToArray());

                    UpdateFriends(true);

                    SaveList();

                    //Clear Field
                    field.text = string.Empty;

                    DoEvent = true;

                }

            }

            else
            {
                // Input from a player who is not logged in is discarded.
                field.text = string.Empty;
            }
           
        }
        //Button Input Callback //NetworkCall
        public void RemoveFriend(string friend)
        {
           
            // Unknown names are ignored, so nothing is saved or redrawn.
            if (!Friends.Contains(friend))
            {
                return; // Return if not in list
               
            }
            // Only the first matching entry is removed.
            Friends.Remove(friend);

            if (Friends.Count > 0)
            {
                if (Friends.Count > 1 && Friends.Contains("Null"))
                {
                    //Remove Ones
                    Friends.Remove("Null");
                    Friends.Remove("Null");

                }

                // The status request is sent only when names remain.
                PhotonNetwork.FindFriends(Friends.ToArray());
            }
            SaveList();
            //Update GUI
            UpdateFriends(true);

            // No FindFriends request is sent for an empty list, so the plates and the count are
            // cleared here directly.
            if (Friends.Count == 0) { ClearStore(); UpdateCount(new FriendInfo[0]); }

            DoEvent = true;
        }

        //GUI Callback
        public void UpdateFriends(bool instance)
        {
            //Check Connection and make sure you have friends to load if else don't poll
            if (PhotonNetwork.Friends == null || PhotonNetwork.insideLobby == false)
            {
                return; 
            }
            
            // A snapshot is taken so both branches and UpdateCount use the same results.
            FriendInfo[] info = PhotonNetwork.Friends.ToArray();
            

            //Instantianate Hierarchies
            if (instance)
            {
                
               
                // All existing plates are destroyed first, so a rebuild never duplicates them.
                ClearStore();
                
            
                if (info.Length > 0)
                {
                   
                    foreach (FriendInfo friend in info)
                    {
                        // The placeholder entry gets no plate.
                        if (friend.Name == "Null")
                        {
                            continue;
                        }
                        GameObject g = Instantiate(FriendPlate);
                        FriendDetails d = g.GetComponent<FriendDetails>();
                        d.GetFriendDetails(friend);
                        _storedFriends.Add(d);
                        // Passing false keeps the prefab's local layout instead of its world
                        // position.
                        g.transform.SetParent(ListBox, false);

                    }
                }
              
            }
            else
            {
               
                //Update Local Details Only
                for (int n = 0; n < _storedFriends.Count; n++)
                {
                    // Plate n is paired with info[n], so the plates must be in the same order as
                    // PhotonNetwork.Friends.
                    if (_storedFriends[n] != null && info.Length > 0 && info[n].Name != "Null")
                    {
                        _storedFriends[n].GetFriendDetails(info[n]);
                    }
                }
          
            }

           
            // The count uses every result, including skipped placeholder entries.
            UpdateCount(info);
        }

        void UpdateCount(IEnumerable<FriendInfo> friends)
        {
            // For example, three results with two online give "2 ONLINE".
            _onlineCount = 0;
            //Update GUI Counter and Online Check
            foreach (var info in friends.Where(info => info.IsOnline))
            {
            
                _onlineCount++;
            }

            // Without a FriendCount label the count is kept but not shown. When it is set,
            // ViewPanelFriendCount must be set too.
            if (FriendCount == null) return;
            FriendCount.text = _onlineCount + " ONLINE";
            
            // Friends Panel in View
            ViewPanelFriendCount.text = FriendCount.text;
            
        }

        //Called AutoMatically on Friends List Update
        public void OnUpdatedFriendList()
        {

            //Not connected, no friend data or not in lobby: clear store
            if (!PhotonNetwork.connected || PhotonNetwork.Friends == null || PhotonNetwork.insideLobby == false)
            {
                // Plates are cleared only while result data exists, and no redraw follows.
                if (PhotonNetwork.Friends != null) ClearStore();


                return;

            }

            //Clear Store if Stored List is Different from Updated Network List
            if (PhotonNetwork.Friends != null)
            {
                // A size mismatch means plates and results no longer line up, so the store is
                // cleared and rebuilt below.
                if (PhotonNetwork.Friends.Count != _storedFriends.Count)
                {
                    ClearStore();
                }

                else
                {
                    FriendInfo[] friends = PhotonNetwork.Friends.ToArray();
                    // With exactly one result the store is always cleared, so a single friend is
                    // rebuilt on every update.
                    if (friends.Length == 1) ClearStore();
                }
            }

            //For Adding or removing friends
            if (DoEvent || (PhotonNetwork.Friends != null && _storedFriends.Count <= 0))
            {
                // A rebuild also happens whenever the store is empty, which covers the clears
                // above.
                UpdateFriends(true); //New Instance
            }
            //For checking Online Stats of Friends
            else UpdateFriends(false);  //Same Instance
       
            
        }

        private void ClearStore()
        {
            // Only the plate objects in the store are destroyed, and then the store list is
            // emptied.
            if (_storedFriends.Count > 0)
            {
                foreach (FriendDetails details in _storedFriends)
                {
                    Destroy(details.gameObject);
                }
                
            }
            _storedFriends.Clear();
        }
        #endregion
    }
}
