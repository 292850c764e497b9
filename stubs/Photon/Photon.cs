// Stand-in for the game-networking cloud's client and server (not the service): the client's
// calls and callbacks the scripts use, answered by PhotonServer, an in-process server.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key] { get { return TryGetValue(key, out object v) ? v : null; } set { base[key] = value; } }
    }
}

public class RoomOptions
{
    public int maxPlayers;
}

public class TypedLobby { }

public class FriendInfo
{
    public string Name { get; set; }
    public bool IsOnline { get; set; }
    public string Room { get; set; }
    public bool IsInRoom { get { return IsOnline && !string.IsNullOrEmpty(Room); } }
}

public class PhotonPlayer
{
    public ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> p in propertiesToSet) customProperties[p.Key] = p.Value;
    }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public PhotonPlayer owner;
    public bool isMine { get { return owner == PhotonNetwork.player; } }
    public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }
}

public static class PhotonNetwork
{
    public static string playerName = "";
    public static bool autoJoinLobby;
    public static bool connected;
    public static bool insideLobby;
    public static List<FriendInfo> Friends;
    public static PhotonPlayer player = new PhotonPlayer();

    // Puts the player online; with autoJoinLobby it enters the lobby and OnJoinedLobby follows.
    public static bool ConnectUsingSettings(string gameVersion)
    {
        PhotonServer.Connect(playerName);
        connected = true;
        if (autoJoinLobby) EngineHost.NextFrame(() => { insideLobby = true; EngineHost.Broadcast("OnJoinedLobby"); });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        string name = connected ? PhotonServer.CreateRoom(roomName, roomOptions.maxPlayers) : null;
        return name != null && JoinRoom(name);
    }

    public static bool JoinRoom(string roomName)
    {
        if (!connected || !PhotonServer.Join(playerName, roomName)) return false;
        insideLobby = false;
        return true;
    }

    // The server's answer fills Friends on a later frame, then OnUpdatedFriendList follows.
    public static bool FindFriends(string[] friendsToFind)
    {
        if (!connected) return false;
        List<FriendInfo> answer = friendsToFind.Select(PhotonServer.Find).ToList();
        EngineHost.NextFrame(() => { Friends = answer; EngineHost.Broadcast("OnUpdatedFriendList"); });
        return true;
    }

    public static void Reset()
    {
        playerName = "";
        autoJoinLobby = connected = insideLobby = false;
        Friends = null;
        player = new PhotonPlayer();
        PhotonServer.Reset();
    }
}

// The cloud server: who is online (by player name), which rooms exist and who is in them. Other
// players, who would be other game clients, come online and join rooms through it.
public static class PhotonServer
{
    class Room { public int maxPlayers; public List<string> players = new List<string>(); }

    static readonly Dictionary<string, string> online = new Dictionary<string, string>();
    static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();

    public static void Reset() { online.Clear(); rooms.Clear(); }

    public static void Connect(string player) { online[player] = null; }

    // A null name gets a unique server-given one; an existing name is refused (null).
    public static string CreateRoom(string name, int maxPlayers)
    {
        name = name ?? Guid.NewGuid().ToString("N");
        if (rooms.ContainsKey(name)) return null;
        rooms[name] = new Room { maxPlayers = maxPlayers };
        return name;
    }

    public static bool Join(string player, string roomName)
    {
        if (!online.ContainsKey(player) || !rooms.TryGetValue(roomName, out Room room) || room.players.Count >= room.maxPlayers) return false;
        if (online[player] != null) rooms[online[player]].players.Remove(player);
        room.players.Add(player);
        online[player] = roomName;
        return true;
    }

    public static string RoomOf(string player) { return online.TryGetValue(player, out string room) ? room : null; }

    internal static FriendInfo Find(string name)
    {
        return new FriendInfo { Name = name, IsOnline = online.ContainsKey(name), Room = RoomOf(name) ?? "" };
    }
}
