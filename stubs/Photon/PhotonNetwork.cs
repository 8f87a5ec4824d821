// Stand-in for PUN classic's PhotonNetwork and NetworkingPeer (PUN is not available here).
// No socket is ever opened. ConnectToMaster accepts only this machine; every answer comes as the PUN callbacks
// on the next frame of the simulated clock, called on each active MonoBehaviour that declares the method.
// Operations the client sends go to GameServerStandIn, which prints them; its replies reach OnOperationResponse.
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public class NetworkingPeer
{
    // Not stock PUN: the text the game shows when the connection is lost.
    public static string disconnectMessage = "Mất kết nối với máy chủ.";

    public string MasterServerAddress { get; internal set; }
    public string ServerAddress { get; internal set; }

    // Sends (records and prints) one operation; refused while not connected, as PUN would.
    public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
    {
        if (!PhotonNetwork.connected)
            return false;
        Dictionary<byte, object> sent = customOpParameters == null ? new Dictionary<byte, object>() : new Dictionary<byte, object>(customOpParameters);
        GameServerStandIn.Sent.Add(new KeyValuePair<byte, Dictionary<byte, object>>(customOpCode, sent));
        GameServerStandIn.Output(">> op " + customOpCode + " " + GameServerStandIn.Format(sent));
        return true;
    }
}

public static class PhotonNetwork
{
    public static NetworkingPeer networkingPeer = new NetworkingPeer();
    public static AuthenticationValues AuthValues;
    public static bool automaticallySyncScene;

    public static bool connected { get; private set; }
    public static bool insideLobby { get; private set; }
    public static bool inRoom { get { return room != null; } }
    public static Room room { get; private set; }
    public static string ServerAddress { get { return networkingPeer.ServerAddress; } }

    internal static ConnectionProtocol protocol;
    internal static string directGameAddress;
    static bool connecting;
    static int session;
    static readonly HashSet<string> createdRooms = new HashSet<string>();
    static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
    static PhotonHandler handler;

    public static bool SwitchToProtocol(ConnectionProtocol cp)
    {
        protocol = cp;
        return true;
    }

    // Not stock PUN: the game server to use instead of the one the master names. Only stored.
    public static void SetDirectGameAddress(string address)
    {
        directGameAddress = address;
    }

    public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
    {
        if (connected || connecting)
            return false;
        connecting = true;
        networkingPeer.MasterServerAddress = networkingPeer.ServerAddress = masterServerAddress + ":" + port;
        string host = (masterServerAddress ?? "").Trim().ToLowerInvariant();
        if (host == "127.0.0.1" || host == "localhost" || host == "::1" || host == "[::1]")
        {
            Later(() =>
            {
                connecting = false;
                connected = true;
                Call("OnConnectedToMaster", null, null);
            });
        }
        else
        {
            Debug.Log("PhotonNetwork: " + masterServerAddress + " is not this machine; it is not contacted.");
            Later(() =>
            {
                connecting = false;
                Call("OnFailedToConnectToPhoton", typeof(DisconnectCause), DisconnectCause.ExceptionOnConnect);
                Call("OnDisconnectedFromPhoton", null, null);
            });
        }
        return true;
    }

    public static bool JoinLobby()
    {
        if (!connected)
            return false;
        Later(() =>
        {
            insideLobby = true;
            Call("OnJoinedLobby", null, null);
        });
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected)
            return false;
        Later(() =>
        {
            insideLobby = false;
            room = new Room { Name = roomName, PlayerCount = 1 };
            if (createdRooms.Add(roomName))
                Call("OnCreatedRoom", null, null);
            Call("OnJoinedRoom", null, null);
        });
        return true;
    }

    public static void Disconnect()
    {
        if (!connected && !connecting)
            return;
        ClearState();
        Later(() => Call("OnDisconnectedFromPhoton", null, null));
    }

    static void ClearState()
    {
        session++;
        connected = connecting = insideLobby = false;
        room = null;
    }

    internal static void Reset()
    {
        ClearState();
        queue.Clear();
        createdRooms.Clear();
        networkingPeer = new NetworkingPeer();
        AuthValues = null;
        automaticallySyncScene = false;
        directGameAddress = null;
    }

    internal static void DeliverResponse(OperationResponse response)
    {
        Enqueue(() => Call("OnOperationResponse", typeof(OperationResponse), response));
    }

    // Runs on the next frame unless the connection has been closed or reset meanwhile.
    static void Later(Action action)
    {
        int s = session;
        Enqueue(() =>
        {
            if (s == session)
                action();
        });
    }

    static void Enqueue(Action action)
    {
        if (!handler)
        {
            GameObject go = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(go);
            handler = go.AddComponent<PhotonHandler>();
        }
        queue.Add(new KeyValuePair<int, Action>(Engine.frameCount, action));
    }

    internal static void RunQueue()
    {
        List<Action> due = new List<Action>();
        queue.RemoveAll(e =>
        {
            if (e.Key >= Engine.frameCount)
                return false;
            due.Add(e.Value);
            return true;
        });
        foreach (Action action in due)
            action();
    }

    // Calls the instance method of that name and signature on every active MonoBehaviour in the scene.
    static void Call(string methodName, Type parameterType, object argument)
    {
        Type[] types = parameterType == null ? Type.EmptyTypes : new[] { parameterType };
        object[] args = parameterType == null ? null : new[] { argument };
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
        {
            MonoBehaviour mb = (MonoBehaviour)o;
            if (!mb || !mb.gameObject.activeInHierarchy)
                continue;
            MethodInfo method = null;
            for (Type t = mb.GetType(); t != null && method == null; t = t.BaseType)
                method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
            if (method == null)
                continue;
            try
            {
                method.Invoke(mb, args);
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }
}

// The hidden object's behaviour that delivers the queued callbacks each frame.
class PhotonHandler : MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.RunQueue();
    }
}
