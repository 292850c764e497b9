/*
 * Runs the login screen. Before logging in, the player has to pick one of four avatars. The
 * entered name then becomes the Photon player name, the client connects, and this canvas is
 * hidden. When joining a random room fails, it creates a room for up to four players instead.
 */
using PUNFriendList;
using UnityEngine;
using UnityEngine.UI;

public class FriendListJoinServer : Photon.MonoBehaviour
{
    public string PlayerName = "Player"; 
    public byte Version = 1;

    public GameObject LoginObject;
    public GameObject LoginName;
    public GameObject LoginPlaceholder;
    public GameObject NotChosenText;

    public InputField LoginInputField;

    public Image[] Avatars;
    private bool _hasChosenAvatar;

    public static FriendListJoinServer Instance;

    public void Start()
    {
        // Turning on automatic lobby join means the client enters the lobby after connecting,
        // which is where FriendListGUI.OnJoinedLobby does its loading.
        PhotonNetwork.autoJoinLobby = true;
        NotChosenText.SetActive(false);
        Instance = this;
    }
    /// <summary>
    /// The name matches a PUN callback. A null room name lets the server pick one, and the room
    /// holds at most four players.
    /// </summary>
    public virtual void OnPhotonRandomJoinFailed()
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.maxPlayers = 4;
        PhotonNetwork.CreateRoom(null, roomOptions, null);        
    }

    public void Update()
    {
        // GetKey stays true while Return is held, but the text is cleared on the first pass, so
        // the empty-text check stops repeated sends.
        if (LoginInputField.isFocused && LoginInputField.text != string.Empty && Input.GetKey(KeyCode.Return))
        {
            SendLoginInfo(LoginInputField);
            LoginInputField.text = string.Empty;

            
        }
    }

    public void SendLoginInfo(InputField field)
    {
        if (_hasChosenAvatar)
        {
            // The name is taken from the LoginName text. An empty name, or one equal to the
            // placeholder text, is rejected silently.
            if (LoginName.GetComponent<Text>().text == string.Empty || LoginName.GetComponent<Text>().text == LoginPlaceholder.GetComponent<Text>().text)
                return;

            PhotonNetwork.playerName = LoginName.GetComponent<Text>().text;
            // The game version string joins Version and the loaded level index. For example,
            // Version 1 in level 2 gives "1.2".
            PhotonNetwork.ConnectUsingSettings(Version + "." + Application.loadedLevel);
            //Disable Gui Object 
            GetComponent<Canvas>().enabled = false;
        }
        else
        {
            NotChosenText.SetActive(true);
        }

        // The four avatars are copied whether or not login went ahead. Both arrays need at least
        // four entries.
        FriendListGUI.Instance.Avatar[0] = Avatars[0];
        FriendListGUI.Instance.Avatar[1] = Avatars[1];
        FriendListGUI.Instance.Avatar[2] = Avatars[2];
        FriendListGUI.Instance.Avatar[3] = Avatars[3];
    }

    //Avatar Picker
    public void PickAvatar0()
    {
        // Each picker puts its avatar's sprite into the shared slot, then AvatarSet marks the
        // choice as made.
        FriendListGUI.Instance.AvatarSlot.GetComponent<Image>().sprite = Avatars[0].sprite;
        AvatarSet();
    }

    public void PickAvatar1()
    {
        FriendListGUI.Instance.AvatarSlot.GetComponent<Image>().sprite = Avatars[1].sprite;
        AvatarSet();
    }

    public void PickAvatar2()
    {
        FriendListGUI.Instance.AvatarSlot.GetComponent<Image>().sprite = Avatars[2].sprite;
        AvatarSet();
    }

    public void PickAvatar3()
    {
        FriendListGUI.Instance.AvatarSlot.GetComponent<Image>().sprite = Avatars[3].sprite;
        AvatarSet();
    }

    /// <summary>
    /// Making the slot opaque white shows the sprite untinted. The flag unblocks SendLoginInfo, and
    /// the missing-avatar warning is hidden again.
    /// </summary>
    public void AvatarSet()
    {
        FriendListGUI.Instance.AvatarSlot.GetComponent<Image>().color = Color.white;
        _hasChosenAvatar = true;
        NotChosenText.SetActive(false);
    }
}
