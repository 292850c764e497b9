/*
 * Drives the friend-list scene through its three components: FriendListJoinServer for avatar
 * choice and login, FriendListGUI for the saved list, counts and menus, and FriendDetails for one
 * friend's plate. Scene builds every UI object these components read and wires them to each other.
 * LoggedIn seeds a saved list and a second player sitting in a room before logging in, so later
 * tests start from a list that is already partly online. Results are read back through the
 * PlayerPrefs key built from the login name, through the plates under ListBox, and through
 * PhotonServer's rooms.
 */
using System.Linq;
using PUNFriendList;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The online friends list: login, the list, and each friend's plate, on the networking stand-in.
public class FriendTests : SceneTest
{
    /// <summary>
    /// Both are assigned inside Scene, so every test must call Scene, directly or through LoggedIn,
    /// before touching them.
    /// </summary>
    FriendListGUI list;
    FriendListJoinServer login;

    /// <summary>
    /// Builds the MENU scene: a FriendPlate prefab with name text, status text and join button,
    /// which FriendListGUI clones once per friend, then the list and login components with every
    /// reference they use. One Frame afterwards lets the components run their start-up code before
    /// a test acts.
    /// </summary>
    void Scene()
    {
        Load("MENU", () =>
        {
            GameObject plate = EngineHost.Prefab("FriendPlate");
            plate.AddComponent<Image>();
            FriendDetails details = plate.AddComponent<FriendDetails>();
            details.NameTxt = Make<Text>("Name", plate, "FriendName");
            details.StatTxt = Make<Text>("Status", plate);
            details.ButJoin = Make("Join", plate);

            list = Make<FriendListGUI>("List");
            list.FriendListName = "FriendList";
            list.FriendPlate = plate;
            list.AvatarSlot = Make<Image>("AvatarSlot").gameObject;
            list.ListBox = Make("ListBox").transform;
            list.FriendCount = Make<Text>("Count");
            list.ViewPanelFriendCount = Make<Text>("ViewCount");
            list.PlayerNameTop = Make<Text>("PlayerName");
            list.FriendCanvas = Make<Canvas>("FriendCanvas");
            list.AvatarMenu = Make("AvatarMenu");
            list.FriendInputField = Make<InputField>("FriendField");

            login = Make<FriendListJoinServer>("Login");
            login.gameObject.AddComponent<Canvas>();
            login.NotChosenText = Make("NotChosen");
            login.LoginName = Make<Text>("LoginName").gameObject;
            login.LoginPlaceholder = Make<Text>("Placeholder").gameObject;
            // The placeholder wording matters: the refusal test shows a login name equal to this
            // text is treated like an empty name.
            login.LoginPlaceholder.GetComponent<Text>().text = "Enter name";
            login.LoginInputField = Make<InputField>("LoginField");
            // Four avatar images, each given its own sprite so Assert.Same can tell which index
            // the avatar slot shows.
            login.Avatars = Enumerable.Range(0, 4).Select(i => Make<Image>("Avatar" + i)).ToArray();
            foreach (Image avatar in login.Avatars) avatar.sprite = new Sprite();
            // The list gets an array with the same four images, so both components index the same
            // sprites.
            list.Avatar = login.Avatars.ToArray();
        });
        Frame();
    }

    // Kim logs in with friends Ann (online, in room R1) and Bo (offline) saved.
    void LoggedIn()
    {
        // A non-empty _username lets AddNewFriend accept names; the refusal test clears it to show
        // additions are then dropped.
        PlayerPreferences._username = "kim";
        PlayerPreferences._avatarID = 1;
        // The save key is the login name plus FriendListName, so "Kim" reads "KimFriendList";
        // names are joined with '|'.
        PlayerPrefs.SetString("KimFriendList", "Ann|Bo");
        // Ann connects and sits in room R1 before Kim logs in, so her plate shows ONLINE with a
        // join button while Bo, never connected, shows OFFLINE.
        PhotonServer.Connect("Ann");
        PhotonServer.CreateRoom("R1", 4);
        PhotonServer.Join("Ann", "R1");
        Scene();
        login.PickAvatar2();
        login.LoginName.GetComponent<Text>().text = "Kim";
        login.SendLoginInfo(login.LoginInputField);
        // A short run lets the login finish and the list build its plates from the saved names.
        Run(0.1f);
    }

    /// <summary>
    /// Reads plates in ListBox child order, so assertions on the sequence also check the order
    /// plates were created.
    /// </summary>
    FriendDetails[] Plates() { return Enumerable.Range(0, list.ListBox.childCount).Select(i => list.ListBox.GetChild(i).GetComponent<FriendDetails>()).ToArray(); }

    /// <summary>
    /// First throws when no plate carries that name, which makes a missing plate fail the test.
    /// </summary>
    FriendDetails Plate(string name) { return Plates().First(d => d.NameTxt.text == name); }

    /// <summary>
    /// Focuses the field, sets its text and holds Return for exactly one Frame before releasing it,
    /// so the component sees the submit key once.
    /// </summary>
    void Type(InputField field, string text)
    {
        field.ActivateInputField();
        field.text = text;
        EngineHost.HoldKey(KeyCode.Return, true);
        Frame();
        EngineHost.HoldKey(KeyCode.Return, false);
    }

    [Fact]
    public void J4_FriendListJoinServer_PicksAnAvatarAndLogsInWithReturn()
    {
        PlayerPreferences._username = "";
        Scene();
        login.PickAvatar2();
        // Picking an avatar copies its sprite into the list's slot and hides the "not chosen"
        // warning at once, before any login.
        Assert.Same(login.Avatars[2].sprite, list.AvatarSlot.GetComponent<Image>().sprite);
        Assert.False(login.NotChosenText.activeSelf);
        login.LoginName.GetComponent<Text>().text = "Kim";
        Type(login.LoginInputField, "Kim");
        // A successful login sets the network player name, connects, hides the login canvas and
        // clears the input field.
        Assert.Equal(("Kim", true, false, ""), (PhotonNetwork.playerName, PhotonNetwork.connected, login.GetComponent<Canvas>().enabled, login.LoginInputField.text));
        Assert.Equal(login.Avatars, list.Avatar);
        // Joining the lobby takes one more frame; only then is the avatar slot refilled from the
        // saved ID, which is 0 here.
        Frame();
        Assert.True(PhotonNetwork.insideLobby);
        Assert.Same(login.Avatars[0].sprite, list.AvatarSlot.GetComponent<Image>().sprite);
    }

    [Fact]
    public void J4_FriendListJoinServer_RefusesLoginWithoutAvatarOrName()
    {
        Scene();
        // The warning is cleared first so the next assertion proves the refused login turned it
        // on.
        login.NotChosenText.SetActive(false);
        login.LoginName.GetComponent<Text>().text = "Kim";
        login.SendLoginInfo(login.LoginInputField);
        Assert.True(login.NotChosenText.activeSelf);
        login.PickAvatar0();
        // Both an empty name and the placeholder wording are refused even with an avatar picked,
        // so nothing connects and the login canvas stays shown.
        foreach (string name in new[] { "", "Enter name" })
        {
            login.LoginName.GetComponent<Text>().text = name;
            login.SendLoginInfo(login.LoginInputField);
        }
        Assert.False(PhotonNetwork.connected);
        Assert.True(login.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void J4_FriendListJoinServer_ARandomJoinFailureCreatesARoomForFour()
    {
        Scene();
        PhotonNetwork.playerName = "Kim";
        PhotonNetwork.ConnectUsingSettings("1.0");
        // The broadcast makes the login react as if a random room join failed, and it creates a
        // room that Kim is placed in.
        EngineHost.Broadcast("OnPhotonRandomJoinFailed");
        string room = PhotonServer.RoomOf("Kim");
        Assert.False(string.IsNullOrEmpty(room));
        foreach (string other in new[] { "A", "B", "C", "D" }) PhotonServer.Connect(other);
        // The room holds four: Kim plus A, B and C join, and D is refused.
        Assert.Equal(new[] { true, true, true, false }, new[] { "A", "B", "C", "D" }.Select(p => PhotonServer.Join(p, room)));
    }

    [Fact]
    public void J5_FriendListGUI_LoadsTheSavedFriendsAndKeepsThemUpToDate()
    {
        LoggedIn();
        Assert.Equal(2, list.ListBox.childCount);
        // Ann is the only one online, and both the list count and the view panel count show it.
        Assert.Equal(("1 ONLINE", "1 ONLINE"), (list.FriendCount.text, list.ViewPanelFriendCount.text));
        Assert.Equal(("KimFriendList", "KimFriendList", "Kim"), (list.name, list.FriendSaveKey, list.PlayerNameTop.text));
        Assert.Same(login.Avatars[1].sprite, list.AvatarSlot.GetComponent<Image>().sprite);
        PhotonServer.Connect("Bo");
        // Bo connects afterwards; within two seconds the count refreshes to "2 ONLINE" without any
        // other call.
        Run(2);
        Assert.Equal("2 ONLINE", list.FriendCount.text);
        // Adding by typing is tested after a lobby join, which the broadcast simulates.
        EngineHost.Broadcast("OnJoinedLobby");
        Type(list.FriendInputField, "Cy");
        Run(0.1f);
        // A new name is appended to the saved string with '|' and gets its own plate.
        Assert.Equal("Ann|Bo|Cy", PlayerPrefs.GetString("KimFriendList"));
        Assert.Equal(3, list.ListBox.childCount);
        list.RemoveFriend("Bo");
        Run(0.1f);
        // Removing deletes the name from the saved string and its plate, keeping the others in
        // their order.
        Assert.Equal("Ann|Cy", PlayerPrefs.GetString("KimFriendList"));
        Assert.Equal(new[] { "Ann", "Cy" }, Plates().Select(d => d.NameTxt.text));
    }

    [Fact]
    public void J5_FriendListGUI_RefusesAShownNameAndClearsTheLastPlate()
    {
        LoggedIn();
        list.FriendInputField.text = "Ann";
        // A name that is already on the list is not added a second time.
        list.AddNewFriend(list.FriendInputField);
        Assert.Equal(new[] { "Ann", "Bo" }, list.Friends);
        list.RemoveFriend("Bo");
        Run(0.1f);
        Assert.Equal("1 ONLINE", list.FriendCount.text);
        list.RemoveFriend("Ann");
        Run(0.1f);
        // Removing the last friend leaves no plates, both counts at "0 ONLINE" and an empty saved
        // string.
        Assert.Equal((0, "0 ONLINE", "0 ONLINE"), (list.ListBox.childCount, list.FriendCount.text, list.ViewPanelFriendCount.text));
        Assert.Equal("", PlayerPrefs.GetString("KimFriendList"));
        PlayerPreferences._username = "";
        list.FriendInputField.text = "Dee";
        list.AddNewFriend(list.FriendInputField);
        // With no username the name is dropped, yet the input field is still cleared.
        Assert.Empty(list.Friends);
        Assert.Equal("", list.FriendInputField.text);
    }

    [Fact]
    public void J5_FriendListGUI_TogglesTheListAndAvatarMenuAndSavesTheAvatar()
    {
        Scene();
        Assert.False(list.AvatarMenu.activeSelf);
        // The avatar menu starts hidden and AvatarMenuToggle shows it; HideShowList flips the
        // friend canvas each call.
        list.AvatarMenuToggle();
        Assert.True(list.AvatarMenu.activeSelf);
        list.HideShowList();
        Assert.False(list.FriendCanvas.enabled);
        list.HideShowList();
        Assert.True(list.FriendCanvas.enabled);
        list.AvatarSelect3();
        // Choosing an avatar stores the ID both in PlayerPreferences and under the "AvatarID" key.
        Assert.Equal((3, 3), (PlayerPreferences._avatarID, PlayerPrefs.GetInt("AvatarID")));
        // InstantiateList makes one plate per entry even when names are empty.
        list.InstantiateList(new[] { "", "" });
        Assert.Equal(2, list.ListBox.childCount);
    }

    [Fact]
    public void J6_FriendDetails_ShowsOnlineStateAndJoinsOrRemovesTheFriend()
    {
        LoggedIn();
        FriendDetails ann = Plate("Ann"), bo = Plate("Bo");
        // An online plate shows green "ONLINE" on a grey background with its join button active.
        Assert.Equal(("ONLINE", Color.green, Color.grey, true), (ann.StatTxt.text, ann.StatTxt.color, ann.GetComponent<Image>().color, ann.ButJoin.activeSelf));
        Assert.Equal(("OFFLINE", false), (bo.StatTxt.text, bo.ButJoin.activeSelf));
        // Joining a friend moves Kim into the friend's room, R1.
        ann.JoinFriend();
        Assert.Equal("R1", PhotonServer.RoomOf("Kim"));
        // A plate's own remove button takes that friend out of the list's Friends.
        bo.RemoveFriend();
        Assert.Equal(new[] { "Ann" }, list.Friends);
    }
}
