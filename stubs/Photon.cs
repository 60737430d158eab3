// Stand-in for Photon PUN 1 and Photon Chat: one client in this process, with the server in process too.
// What the other player's client does reaches this one only through the server events at the end of
// PhotonNetwork (OtherPlayerJoins, OtherPlayerHoldsRoom, OtherPlayerRpc, ConnectionLost).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient }

public class PhotonPlayer
{
    public int ID;
    public string NickName = "";
    public string name { get => NickName; set => NickName = value; }
    public PhotonPlayer(int id) { ID = id; }
}

public class RoomOptions
{
    public bool IsVisible = true, IsOpen = true;
    public int maxPlayers;
}

public class TypedLobby { public static readonly TypedLobby Default = new TypedLobby(); }

public class RoomInfo
{
    public string Name;
    public int MaxPlayers;
    public int maxPlayers => MaxPlayers;
    public bool IsOpen = true, IsVisible = true;
    public ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
    /// <summary>
    /// The master stays fixed at actor 1, even after that player leaves; PUN picks a new master
    /// client in that case and calls OnMasterClientSwitched.
    /// </summary>
    internal int masterId = 1;
    public int PlayerCount => players.Count;
}

public class Room : RoomInfo
{
    /// <summary>Merges the properties at once.</summary>
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable properties)
    {
        // No OnPhotonCustomRoomPropertiesChanged callback follows in this stub, and a null value
        // is stored, whereas PUN removes the key.
        foreach (var p in properties) CustomProperties[p.Key] = p.Value;
    }
}

/// <summary>Read from the game's PhotonServerSettings.json.</summary>
public class ServerSettings
{
    public string AppID { get; set; }
    public string ChatAppID { get; set; }
}

public struct PhotonMessageInfo { }

public class PhotonStream
{
    readonly List<object> data;
    int read;
    public readonly bool isWriting;
    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        data = new List<object>(incomingData ?? new object[0]);
    }
    public void SendNext(object obj) => data.Add(obj);
    public object ReceiveNext() => data[read++];
    public object[] ToArray() => data.ToArray();
}

public class PhotonView : MonoBehaviour
{
    public int viewID, instantiationId;
    public PhotonPlayer owner;
    public bool isMine => owner == null ? PhotonNetwork.isMasterClient : owner == PhotonNetwork.player;

    /// <summary>All, and MasterClient on the master, run here at once; the rest go to the other player.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.All || target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient)
            Receive(methodName, parameters);
        else
            Console.WriteLine("RPC " + methodName + " sent to the other player");
    }

    internal void Receive(string methodName, object[] parameters)
    {
        foreach (var b in gameObject.components.OfType<UnityEngine.MonoBehaviour>().ToList())
        {
            var m = Engine.Method(b.GetType(), methodName);
            if (m != null && m.GetCustomAttribute<PunRPC>() != null) Engine.Call(b, methodName, parameters);
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

public static class PhotonNetwork
{
    public static bool connected;
    public static Room room;
    public static PhotonPlayer player = new PhotonPlayer(-1);
    public static ServerSettings PhotonServerSettings = LoadSettings();
    public static bool isMasterClient => room != null && room.masterId == player.ID;
    /// <summary>The prefabs that PhotonNetwork.Instantiate can copy, by name (PUN's Resources folder).</summary>
    public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    public delegate void EventCallback(byte eventCode, object content, int senderId);
    public static EventCallback OnEventCall;
    static readonly List<Room> rooms = new List<Room>();
    static int lastId;

    static ServerSettings LoadSettings()
        => JsonSerializer.Deserialize<ServerSettings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PhotonServerSettings.json")));

    public static void Reset()
    {
        connected = false; room = null; player = new PhotonPlayer(-1); PhotonServerSettings = LoadSettings();
        prefabs.Clear(); rooms.Clear(); lastId = 0;
        ExitGames.Client.Photon.Chat.ChatClient.channels.Clear();
    }

    static void Callback(string method, params object[] args) => Engine.Later(() => Engine.Broadcast(method, args));
    static void RoomListChanged() { if (connected && room == null) Callback("OnReceivedRoomListUpdate"); }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected) return false;
        Engine.Later(() => { connected = true; Engine.Broadcast("OnJoinedLobby"); RoomListChanged(); });
        return true;
    }

    /// <summary>
    /// This stub leaves nothing and calls nothing back; PUN leaves the lobby and calls OnLeftLobby.
    /// </summary>
    public static bool LeaveLobby() => connected;

    public static RoomInfo[] GetRoomList() => rooms.Where(r => r.IsVisible).ToArray();

    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
    {
        if (!connected || room != null) return false;
        // A null name gets "Room" plus the room count in this stub; PUN lets the server assign a
        // unique name.
        roomName ??= "Room" + (rooms.Count + 1);
        if (rooms.Any(r => r.Name == roomName)) { Callback("OnPhotonCreateRoomFailed"); return true; }
        rooms.Add(new Room { Name = roomName, MaxPlayers = options.maxPlayers, IsOpen = options.IsOpen, IsVisible = options.IsVisible });
        Enter(rooms.Last());
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!connected || room != null) return false;
        var r = rooms.FirstOrDefault(x => x.Name == roomName && x.IsOpen && x.PlayerCount < x.MaxPlayers);
        if (r == null) Callback("OnPhotonJoinRoomFailed"); else Enter(r);
        return true;
    }

    public static bool JoinRandomRoom()
    {
        if (!connected || room != null) return false;
        var r = rooms.FirstOrDefault(x => x.IsVisible && x.IsOpen && x.PlayerCount < x.MaxPlayers);
        if (r == null) Callback("OnPhotonRandomJoinFailed"); else Enter(r);
        return true;
    }

    static void Enter(Room r)
    {
        // Actor numbers here are one more than the highest in the room, so a number can return
        // after its holder leaves; Photon's server does not reuse one within a room.
        player.ID = r.players.Count == 0 ? 1 : r.players.Max(p => p.ID) + 1;
        r.players.Add(player);
        room = r;
        Callback("OnJoinedRoom");
    }

    public static bool LeaveRoom()
    {
        if (room == null) return false;
        Leave();
        Callback("OnLeftRoom");
        return true;
    }

    static void Leave()
    {
        room.players.Remove(player);
        if (room.PlayerCount == 0) rooms.Remove(room);
        room = null;
        player.ID = -1;
        RoomListChanged();
    }

    /// <summary>A copy of the registered prefab, owned by this client.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        // There is no room check here, so outside a room the copy gets a negative view ID from
        // player ID -1; PUN refuses to instantiate outside a room and returns null.
        var go = UnityEngine.Object.Instantiate(prefabs[prefabName], position, rotation);
        var view = go.GetComponent<PhotonView>();
        view.owner = player;
        view.instantiationId = view.viewID = player.ID * 1000 + ++lastId;
        return go;
    }

    /// <summary>Events go through the server, so they arrive on a later frame, here too when asked.</summary>
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        if (room == null) return false;
        if (options.Receivers == ReceiverGroup.All) Engine.Later(() => OnEventCall?.Invoke(eventCode, eventContent, player.ID));
        return true;
    }

    /// <summary>PUN's send loop: this client's views write their state for the other player.</summary>
    internal static void SendSerializeViews()
    {
        if (room == null) return;
        foreach (var view in Engine.Active<PhotonView>().Where(v => v.isMine && v.instantiationId != 0).ToList())
            Engine.Send(view.gameObject, "OnPhotonSerializeView", new PhotonStream(true, null), new PhotonMessageInfo());
    }

    // The server events that the other player's client causes.

    public static void OtherPlayerJoins()
    {
        if (room == null || room.PlayerCount >= room.MaxPlayers) return;
        var other = new PhotonPlayer(room.players.Max(p => p.ID) + 1);
        room.players.Add(other);
        Callback("OnPhotonPlayerConnected", other);
    }

    /// <summary>Another player made an open room of that name with that many rounds, and waits in it.</summary>
    public static void OtherPlayerHoldsRoom(string roomName, int rounds)
    {
        var r = new Room { Name = roomName, MaxPlayers = 2 };
        r.players.Add(new PhotonPlayer(1));
        r.CustomProperties["rounds"] = rounds;
        r.CustomProperties["roundsPlayed"] = 0;
        rooms.Add(r);
        RoomListChanged();
    }

    /// <summary>The other player's RPC on this client's view.</summary>
    public static void OtherPlayerRpc(PhotonView view, string methodName, object[] parameters) => view.Receive(methodName, parameters);

    public static void ConnectionLost()
    {
        if (!connected) return;
        connected = false;
        // Only OnLeftRoom is called back; PUN reports a lost connection with OnConnectionFail and
        // OnDisconnectedFromPhoton, which this stub never broadcasts.
        if (room != null) { Leave(); Callback("OnLeftRoom"); }
    }
}

public enum ReceiverGroup { Others, All, MasterClient }
public class RaiseEventOptions { public ReceiverGroup Receivers; }

namespace ExitGames.Client.Photon
{
    public enum DebugLevel { OFF, ERROR, WARNING, INFO, ALL }

    /// <summary>A missing key reads as null, as in Photon.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out var v) ? v : null;
            set => base[key] = value;
        }
    }
}

namespace ExitGames.Client.Photon.Chat
{
    public enum ChatState { Uninitialized, ConnectedToFrontEnd, Disconnected }
    public static class ChatUserStatus { public const int Online = 2; }

    public class AuthenticationValues
    {
        public string UserId;
        public AuthenticationValues(string userId) { UserId = userId; }
    }

    public interface IChatClientListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnDisconnected();
        void OnConnected();
        void OnChatStateChange(ChatState state);
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        void OnPrivateMessage(string sender, object message, string channelName);
        void OnSubscribed(string[] channels, bool[] results);
        void OnUnsubscribed(string[] channels);
        void OnStatusUpdate(string user, int status, bool gotMessage, object message);
    }

    /// <summary>The chat server is in process: a message reaches every subscriber of its channel.</summary>
    public class ChatClient
    {
        internal static readonly Dictionary<string, List<ChatClient>> channels = new Dictionary<string, List<ChatClient>>();
        readonly IChatClientListener listener;
        readonly List<Action> incoming = new List<Action>();
        public string UserId;
        public ChatState State = ChatState.Uninitialized;

        public ChatClient(IChatClientListener listener) { this.listener = listener; }

        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            UserId = authValues.UserId;
            incoming.Add(() => { State = ChatState.ConnectedToFrontEnd; listener.OnChatStateChange(State); listener.OnConnected(); });
            return true;
        }

        /// <summary>Delivers what arrived since the last call.</summary>
        public void Service()
        {
            var now = incoming.ToList();
            incoming.Clear();
            foreach (var a in now) a();
        }

        public bool Subscribe(string[] channelNames)
        {
            foreach (var c in channelNames)
            {
                if (!channels.TryGetValue(c, out var list)) channels[c] = list = new List<ChatClient>();
                list.Add(this);
            }
            incoming.Add(() => listener.OnSubscribed(channelNames, channelNames.Select(c => true).ToArray()));
            return true;
        }

        public bool PublishMessage(string channelName, object message)
        {
            if (!channels.TryGetValue(channelName, out var list) || !list.Contains(this)) return false;
            foreach (var c in list)
                c.incoming.Add(() => c.listener.OnGetMessages(channelName, new[] { UserId }, new[] { message }));
            return true;
        }

        /// <summary>
        /// This only reports whether the client is connected; unlike Photon Chat, no status is
        /// sent, so no listener ever gets OnStatusUpdate.
        /// </summary>
        public bool SetOnlineStatus(int status) => State == ChatState.ConnectedToFrontEnd;
    }
}
