/*
 * Connects the client to a Photon master server picked in the Inspector, joins one shared room
 * named lobby, and forwards PUN callbacks to public Action hooks set by other code. Connect sets
 * isConnecting, so OnConnectedToMaster goes on to JoinLobby, and OnJoinedLobby then joins or
 * creates the room. On disconnect, a coroutine spends a retry budget kept in PlayerPrefs, then
 * waits and reloads the scene or shows a popup; a successful room join refills the budget.
 * Operation responses go to the mini-game handler or to the general message parser.
 */
using Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NetworkManager : PunBehaviour
{
    /// <summary>
    /// Chooses the master host through _masterIP and the direct game host through
    /// getAddressFromEnum; members not listed in those switches, such as LOCALHOST, fall to the
    /// default case.
    /// </summary>
    public enum SERVER_ADDRESS
    {
        LOCALHOST,
        TIEN_TM,
        HOANG_KM,
        DEV_GLOBAL_SERVER,
        ANHNN,
        LIVE_GLOBAL_SERVER,
        ABT_GLOBAL_SERVER,
        LIVE_GLOBAL_SERVER_2,
        ZORO
    }

    /// <summary>
    /// PlayerPrefs key holding how many automatic reconnects remain; MAX_RETRY_RECONNECT is both
    /// the refill value and the default when the key is unset.
    /// </summary>
    public const string RETRY_RECONNECT_KEY = "RETRY_RECONNECT_KEY";
    public const int MAX_RETRY_RECONNECT = 2;

    public SERVER_ADDRESS ServerSelection;

    public static NetworkManager Instance;
    /// <summary>
    /// Set by Connect and cleared on disconnect; OnConnectedToMaster joins the lobby only while it
    /// is true.
    /// </summary>
    private bool isConnecting;
    /// <summary>
    /// Master host for ServerSelection; LIVE_GLOBAL_SERVER uses IsFixIp to choose between a fixed
    /// IP and a host name.
    /// </summary>
    private string _masterIP
    {
        get
        {
            switch (ServerSelection)
            {
                case SERVER_ADDRESS.TIEN_TM:
                    return "192.168.43.234";
                case SERVER_ADDRESS.HOANG_KM:
                    return "192.168.43.69";
                case SERVER_ADDRESS.DEV_GLOBAL_SERVER:
                    return "203.0.113.10";
                case SERVER_ADDRESS.ANHNN:
                    return "192.168.43.235";
                case SERVER_ADDRESS.LIVE_GLOBAL_SERVER:
                    return IsFixIp ? "203.0.113.20" : "s1.live-server.example";
                case SERVER_ADDRESS.ABT_GLOBAL_SERVER:
                    return "s1.abt-server.example";
                case SERVER_ADDRESS.LIVE_GLOBAL_SERVER_2:
                    return "s2.live-server.example";
                case SERVER_ADDRESS.ZORO:
                    return "s1.alt-server.example";
                default:
                    return "127.0.0.1";
            }
        }
    }
    /// <summary>
    /// Static copy of the same mapping as _masterIP, so changing a host in one switch leaves the
    /// other unchanged; used for GameServerSelection.
    /// </summary>
    public static string getAddressFromEnum(SERVER_ADDRESS server)
    {
        switch (server)
        {
            case SERVER_ADDRESS.TIEN_TM:
                return "192.168.43.234";
            case SERVER_ADDRESS.HOANG_KM:
                return "192.168.43.69";
            case SERVER_ADDRESS.DEV_GLOBAL_SERVER:
                return "203.0.113.10";
            case SERVER_ADDRESS.ANHNN:
                return "192.168.43.235";
            case SERVER_ADDRESS.LIVE_GLOBAL_SERVER:
                return IsFixIp ? "203.0.113.20" : "s1.live-server.example";
            case SERVER_ADDRESS.ABT_GLOBAL_SERVER:
                return "s1.abt-server.example";
            case SERVER_ADDRESS.LIVE_GLOBAL_SERVER_2:
                return "s2.live-server.example";
            case SERVER_ADDRESS.ZORO:
                return "s1.alt-server.example";
            default:
                return "127.0.0.1";
        }
    }

    // Test only
    [Space(10)]
    [Header("Test Only!")]
    public bool ConnectDirectlyToGameServer;
    /// <summary>
    /// Copied into the static IsFixIp in Awake, so static lookups made before Awake see false.
    /// </summary>
    public bool FixIp;
    public SERVER_ADDRESS GameServerSelection;
    public static bool IsFixIp;
    /// <summary>
    /// When set, Connect resolves and pings the master host through getWorkingIp before connecting.
    /// </summary>
    public bool ManualDns;

    /// <summary>
    /// Set when a room join fails. The next OnJoinedLobby then reports through
    /// onPhotonRandomJoinFailed instead of joining again, and clears the flag.
    /// </summary>
    private bool forceCreateRoom = false;

    /// <summary>
    /// Hooks for other code; each PUN override below invokes its hook only if it is non-null.
    /// </summary>
    public Action onJoinedRoom;
    public Action<string> onCustomAuthenticationFailed;
    public Action<object[]> onPhotonRandomJoinFailed;
    public Action<PhotonPlayer> onPhotonPlayerConnected;
    public Action<PhotonPlayer> onPhotonPlayerDisconnected;
    ConnectionProtocol Protocol = ConnectionProtocol.Tcp;

    /// <summary>
    /// Port used with every master host. _gameVersion goes to ConnectToMaster, and Photon keeps
    /// clients with different versions apart.
    /// </summary>
    private int _masterPort = 4530;
    [SerializeField]
    private string _gameVersion = "1";

    /// <summary>
    /// Last failure cause from OnConnectionFail or OnFailedToConnectToPhoton, shown in the
    /// disconnect popup; starts as InvalidRegion.
    /// </summary>
    DisconnectCause cause = DisconnectCause.InvalidRegion;

    public static bool responseDebug = true;

    /// <summary>
    /// Publishes this component as Instance, so the last one to wake wins, and turns off PUN scene
    /// syncing so scene loads stay with this game's own code.
    /// </summary>
    void Awake()
    {
        Instance = this;
        IsFixIp = FixIp;
        PhotonNetwork.automaticallySyncScene = false;
    }

    /// <summary>
    /// If already connected, goes straight to JoinLobby; otherwise connects to the master over
    /// Protocol with no custom authentication.
    /// </summary>
    public void Connect()
    {
        isConnecting = true;
        if (PhotonNetwork.connected)
        {
            LogFeedback("Joining Room...");
            PhotonNetwork.JoinLobby();
        }
        else
        {
            LogFeedback("Connecting...");

            PhotonNetwork.AuthValues = new AuthenticationValues();
            PhotonNetwork.AuthValues.AuthType = CustomAuthenticationType.None;

            PhotonNetwork.SwitchToProtocol(Protocol);

            if (ManualDns)
            {
                // Here the connect happens from the coroutine's callback, possibly frames later
                // and after the direct game address below is set. An empty result falls back to
                // the host string.
                StartCoroutine(getWorkingIp(_masterIP, true, (string ip) =>
                {
                    if (string.IsNullOrEmpty(ip))
                    {
                        PhotonNetwork.ConnectToMaster(_masterIP, _masterPort, string.Empty, _gameVersion);
                    }
                    else
                    {
                        PhotonNetwork.ConnectToMaster(ip, _masterPort, string.Empty, _gameVersion);
                    }
                }));
            }
            else
            {
                PhotonNetwork.ConnectToMaster(_masterIP, _masterPort, string.Empty, _gameVersion);
            }

            if (ConnectDirectlyToGameServer)
            {
                Debug.Log("Fix game server address");
                PhotonNetwork.SetDirectGameAddress(getAddressFromEnum(GameServerSelection));
            }
        }
    }

    /// <summary>
    /// Resolves address on a thread-pool thread, keeping only IPv4 and IPv6 results, and passes one
    /// to cb from the coroutine; cb must not be null. With warpV6 set, IPv6 addresses are wrapped
    /// in square brackets.
    /// </summary>
    public static IEnumerator getWorkingIp(string address, bool warpV6, Action<string> cb)
    {
        string[] ip = null;
        AddressFamily[] types = null;

        // A lookup failure yields empty arrays, which the code below treats the same as no
        // results.
        ThreadPool.QueueUserWorkItem(delegate (object o)
        {
            try
            {
                IPHostEntry iPHostEntry = Dns.GetHostEntry(address);

                List<string> _ip = new List<string>();
                List<AddressFamily> _type = new List<AddressFamily>();

                foreach (IPAddress iPAddress in iPHostEntry.AddressList)
                {
                    if (iPAddress.AddressFamily == AddressFamily.InterNetwork || iPAddress.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        _type.Add(iPAddress.AddressFamily);
                        _ip.Add(iPAddress.ToString());
                    }
                }
                ip = _ip.ToArray();
                types = _type.ToArray();
            }
            catch (Exception)
            {
                ip = new string[0];
                types = new AddressFamily[0];
            }
        });

        // Polls once per frame until the worker has filled both arrays.
        while (ip == null || types == null)
        {
            yield return 0;
        }

        if (ip.Length > 0)
        {
            // A single address is used without pinging.
            if (ip.Length == 1)
            {
                cb.Invoke(warpV6 && types[0] == AddressFamily.InterNetworkV6 ? "[" + ip[0] + "]" : ip[0]);
            }
            else
            {
                // add starts as the original host, so if no ping succeeds, cb gets the host string
                // unchanged.
                bool done = false;
                string add = address;
                for (int i = 0; i < ip.Length; i++)
                {
                    int _try = 0;
                    string _address = ip[i];
                    AddressFamily type = types[i];
                    Ping p = new Ping(_address);
                    // Waits in 0.5 s steps. _try reaches 10 after nine waits, so each address gets
                    // about 4.5 s before it is dropped.
                    while (!p.isDone)
                    {
                        _try++;
                        if (_try < 10)
                            yield return new WaitForSeconds(0.5f);
                        else
                            break;
                    }
                    // The first address whose ping finished, or reported a positive time, is
                    // chosen and ends the loop.
                    if (p.isDone || p.time > 0)
                    {
                        done = true;
                        if (warpV6)
                        {
                            add = type == AddressFamily.InterNetwork ? _address : "[" + _address + "]";
                        }
                        else
                        {
                            add = _address;
                        }
                    }
                    p.DestroyPing();
                    if (done)
                        break;
                }
                cb.Invoke(add);
            }
        }
        else
        {
            // With no usable address, logs and returns the original host string.
            Debug.LogError("No ip from " + PhotonNetwork.ServerAddress);
            cb.Invoke(address);
        }
    }

    public static void LogFeedback(string message, bool error = false)
    {
        if (error)
        {
            Debug.LogError(message);
        }
        else
        {
            Debug.Log(message);
        }
    }

    public override void OnCustomAuthenticationFailed(string debugMessage)
    {
        LogFeedback("<Color=Red>OnCustomAuthenticationFailed</Color>: " + debugMessage, true);

        base.OnCustomAuthenticationFailed(debugMessage);
        if (onCustomAuthenticationFailed != null)
            onCustomAuthenticationFailed(debugMessage);
    }

    public override void OnConnectedToMaster()
    {
        LogFeedback("OnConnectedToMaster:" + PhotonNetwork.networkingPeer.MasterServerAddress);
        // Only a connection begun by Connect goes on to the lobby.
        if (isConnecting)
        {
            LogFeedback("OnConnectedToMaster: Next -> try to Join Random Room");
            LogFeedback("DemoAnimator/Launcher: OnConnectedToMaster() was called by PUN. Now this client is connected and could join a room.\n Calling: PhotonNetwork.JoinRandomRoom(); Operation will fail if no room found");
            PhotonNetwork.JoinLobby();

        }
    }

    public override void OnJoinedLobby()
    {
        LogFeedback("OnJoinedLobby");
        // After a failed room join, joins no room and lets the onPhotonRandomJoinFailed hook react
        // with an empty argument array.
        if (forceCreateRoom)
        {
            if (onPhotonRandomJoinFailed != null)
                onPhotonRandomJoinFailed(new object[0]);
            forceCreateRoom = false;
        }
        else
        {
            base.OnJoinedLobby();
            // Normal path: every client joins or creates the single room named lobby; MaxPlayers 0
            // means Photon sets no player limit.
            string roomName = "lobby";
            RoomOptions options = new RoomOptions();
            options.MaxPlayers = 0;
            PhotonNetwork.JoinOrCreateRoom(roomName, options, null);
        }
    }

    public override void OnJoinedRoom()
    {
        // A successful join refills the reconnect budget to MAX_RETRY_RECONNECT.
        PlayerPrefs.SetInt(RETRY_RECONNECT_KEY, MAX_RETRY_RECONNECT);
        PlayerPrefs.Save();
        LogFeedback("<Color=Green>OnJoinedRoom</Color> with name " + PhotonNetwork.room.Name + " and have " + PhotonNetwork.room.PlayerCount + " Player(s)");
        if (onJoinedRoom != null)
            onJoinedRoom();
        base.OnJoinedRoom();
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (onPhotonPlayerConnected != null)
            onPhotonPlayerConnected(newPlayer);
        base.OnPhotonPlayerConnected(newPlayer);
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (onPhotonPlayerDisconnected != null)
            onPhotonPlayerDisconnected(otherPlayer);
        base.OnPhotonPlayerDisconnected(otherPlayer);
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        LogFeedback("<Color=Red>OnPhotonRandomJoinFailed</Color>: Next -> Create a new Room", true);
        if (onPhotonRandomJoinFailed != null)
            onPhotonRandomJoinFailed(codeAndMsg);
        base.OnPhotonRandomJoinFailed(codeAndMsg);
    }

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        LogFeedback("<Color=Red>OnPhotonJoinRoomFailed</Color>", true);
        // Makes the next OnJoinedLobby call the random-join-failed hook instead of joining the
        // room.
        forceCreateRoom = true;
        base.OnPhotonJoinRoomFailed(codeAndMsg);
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        LogFeedback("<Color=Red>OnConnectionFail: " + cause + "</Color>", true);
        this.cause = cause;
        base.OnConnectionFail(cause);

    }

    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        LogFeedback("<Color=Red>OnFailedToConnectToPhoton: " + cause + "</Color>", true);
        this.cause = cause;
        base.OnFailedToConnectToPhoton(cause);
    }

    public override void OnDisconnectedFromPhoton()
    {
        // Runs the retry logic as a coroutine on the shared Instance. Clears isConnecting, so a
        // later master connect not begun by Connect won't auto-join the lobby.
        NetworkManager.Instance.StartCoroutine(onDisconect());
        isConnecting = false;
    }

    /// <summary>
    /// Reads the budget (default MAX_RETRY_RECONNECT) and stores it minus one before branching.
    /// Starting from 2, the first two disconnects take the automatic path (storing 1, then 0). The
    /// third reads 0 and takes the popup path, which refills the budget to 2.
    /// </summary>
    IEnumerator onDisconect()
    {
        yield return 0;

        int retry = PlayerPrefs.GetInt(RETRY_RECONNECT_KEY, MAX_RETRY_RECONNECT);
        PlayerPrefs.SetInt(RETRY_RECONNECT_KEY, retry - 1);
        PlayerPrefs.Save();
        LogFeedback("<Color=Red>OnDisconnectedFromPhoton, retry count down: " + retry + "</Color>");

        // When NetworkController.isLoggedByAnother is set: with budget left, it reloads after 5 s
        // without asking; otherwise it shows a confirm popup first and refills the budget on
        // confirm.
        if (NetworkController.isLoggedByAnother)
        {
            if (retry <= 0)
            {
                GameController.showConfirm2(false, "Tài khoản của bạn hiện đang được đăng nhập trên thiết bị khác", () =>
                {
                    NetworkController.isLoggedByAnother = false;
                    Mine.clearUserInfor();
                    GameController.onLoadComplete();
                    PlayerPrefs.SetInt(RETRY_RECONNECT_KEY, MAX_RETRY_RECONNECT);
                    PlayerPrefs.Save();
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }, null, string.Empty);
            }
            else
            {
                LogFeedback("<Color=Red>OnDisconnectedFromPhoton, auto 1</Color>");
                // This path reloads without refilling the budget, so repeated cases soon reach the
                // popup.
                GameController.onLoading(true);
                yield return new WaitForSeconds(5f);

                NetworkController.isLoggedByAnother = false;
                Mine.clearUserInfor();
                GameController.onLoadComplete();
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }
        else if (retry <= 0 || GameController.IsLogout)
        {
            // Reached when the budget is spent or on logout. Logout reloads the scene unless the
            // login screen is already current.
            if (GameController.IsLogout)
            {
                PanelLogin.isReload = false;
                if (GameController.CurrentScreen != ScreenCode.LOGIN)
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
                else
                {
                    GameController.onLoadComplete();
                }
            }
            else
            {
                // Budget spent: runs the maintenance check. On failure, it clears the session and
                // shows the disconnect message with the stored cause, reloading on confirm.
                GameController controller = GameController.Instance;
                controller.CheckMaintain((bool success) =>
                {
                    if (!success)
                    {
                        NetworkController.isLoggedByAnother = false;
                        Mine.clearUserInfor();
                        EndCallback callback = delegate
                        {
                            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                        };
                        controller.PopupConfirm2.show(false, NetworkingPeer.disconnectMessage + "\ncause: " + cause, callback, null);
                        GameController.onLoadComplete();
                    }
                });
            }
            // The refill runs right away, before the maintenance callback, in both sub-branches.
            PlayerPrefs.SetInt(RETRY_RECONNECT_KEY, MAX_RETRY_RECONNECT);
            PlayerPrefs.Save();
        }
        else
        {
            // Automatic path: shows loading, waits 5 s, then checks maintenance. A failed check
            // clears the session and reloads; on success this method does nothing more.
            LogFeedback("<Color=Red>OnDisconnectedFromPhoton, auto 2</Color>");
            GameController.onLoading(true);
            yield return new WaitForSeconds(5f);

            Debug.Log("Check maintain api");
            GameController.Instance.CheckMaintain((bool success) =>
            {
                Debug.Log("Check maintain api response " + success);

                if (!success)
                {
                    NetworkController.isLoggedByAnother = false;
                    Mine.clearUserInfor();
                    GameController.onLoadComplete();

                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
            });
        }
    }

    public override void OnPhotonMaxCccuReached()
    {
        base.OnPhotonMaxCccuReached();
        Debug.LogError("OnPhotonMaxCccuReached");
    }

    /// <summary>
    /// Routes a server operation response by code: MINI_GAMES goes to MiniGameManager, all others
    /// to MessageParser. Exceptions are logged and not rethrown.
    /// </summary>
    public void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        try
        {
            if (operationResponse.OperationCode == OperationCode.MINI_GAMES)
            {
                MiniGameManager.OnOperationResponse(operationResponse);
            }
            else
            {
                MessageParser.parse(operationResponse);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("OnOperationResponse: " + e.ToString());
        }
    }
}
