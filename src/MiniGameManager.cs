/*
 * Registers the side mini-games and routes their messages. GetMiniGameListRequest asks the server
 * for the list. OnSMiniGameListResponse walks the reply, finds or creates each known game's object
 * under MiniGameObject, and registers its IGame by code. Later server messages arrive through
 * OnOperationResponse and are passed on to the registered game. JoinGameRequest either brings an
 * already-open slot or mini poker window to the front or asks the server to join. All static
 * members rely on the instance set in OnEnable, so an enabled manager must exist before any of
 * them is called.
 */
using System;
using System.Collections.Generic;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
using UnityEngine;

public class MiniGameManager : MonoBehaviour
{

    static MiniGameManager _instance;
    public PanelMiniGame MiniGameObject;

    public GameObject SlotMachineObject;
    public GameObject SlotMachinePrefab;

    public GameObject TomCuaCaObject;
    public GameObject TomCuaCaPrefabs;

    public GameObject TaiXiuObject;
    public GameObject TaiXiuPrefab;

    public GameObject MiniPokerObject;
    public GameObject MiniPokerPrefab;

    public GameObject UpDownObject;
    public GameObject UpDownPrefab;


    protected static object syncObj = new object();
    private Dictionary<int, IGame> _games = new Dictionary<int, IGame>();


    public static MiniGameManager Instance
    {
        get
        {
            return _instance;
        }
    }
    #region Mono

    public void OnEnable()
    {
        lock (syncObj)
        {
            // The first manager to be enabled keeps the slot; later ones never replace it.
            _instance = _instance == null ? this : _instance;
        }
    }

    #endregion

    public void onMiniGameClick()
    {
        GameController.Instance.setScreen(ScreenCode.LIST_MINI_GAMES);
    }

    public Dictionary<int, IGame> Games
    {
        get
        {
            return _games;
        }
    }

    /// <summary>
    /// Only the first game registered under a code is kept, and duplicates are ignored; any
    /// exception is logged instead of being thrown.
    /// </summary>
    private void AddGame(IGame game)
    {
        try
        {
            if (!_games.ContainsKey(game.Code))
            {
                _games.Add(game.Code, game);
            }
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("Game register failed {0} {1}", ex.Message, ex.StackTrace);
        }
    }

    /// <summary>
    /// An unregistered code gives null, not an exception.
    /// </summary>
    public static IGame GetGame(int code)
    {
        IGame game;
        if (Instance.Games.TryGetValue(code, out game))
        {
            return game;
        }
        return null;
    }


    public static void SendMessage(Dictionary<byte, object> data)
    {
        // Every mini-game message uses the MINI_GAMES operation code and is sent reliably.
        PhotonNetwork.networkingPeer.OpCustom((byte)OperationCode.MINI_GAMES, data, true);
    }

    // xử lý thông tin thằng gửi về
    public static void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        try
        {
			// A missing GAME_ID leaves the code at 0, and such a message is dropped quietly after
			// the sub-operation check. A missing or negative SUB_OP logs a warning and returns
			// (0 is a game's error reply).
			var gameCode = 0;
			object value;
			if (operationResponse.Parameters.TryGetValue((byte)PARAM.GAME_ID, out value))
			{
			    gameCode = (int)value;
			}
            var subOperationCode = -1;
			if (operationResponse.Parameters.TryGetValue((byte)PARAM.SUB_OP, out value))
			{
			    subOperationCode = (int)value;
			}
            if (subOperationCode < 0)
            {
                Debug.LogWarningFormat("Don't understand subOperationCode {0}", subOperationCode);
                return;
            }
            if (subOperationCode == (int)SUB_OP.GAME_LIST)
            {
                OnSMiniGameListResponse((object[][])operationResponse[1]);
                return;
            }
            if (gameCode > 0)
            {
                IGame game;
                if (_instance.Games.TryGetValue(gameCode, out game))
                {
                    game.OnOperationResponse(subOperationCode, operationResponse);
                }
                else
                {
                    // An unregistered code throws on purpose, so it reaches the catch below, which
                    // logs it and calls GameController.onLoadComplete, just as any bad cast here
                    // would.
                    throw new Exception(string.Format("Game {0} not registered or not enable", gameCode));
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogFormat("OnOperationResponse: {0} {1}", ex.Message, ex.StackTrace);
            GameController.onLoadComplete();
        }
    }

    // xử lý thông tin sau khi thằng về
    public static void OnSMiniGameListResponse(object[][] data)
    {
		// tat ca cac game tren client deu bi luu vao data nay
        foreach (var item in data)
        {
            // Each row holds the game code as an int at [0], the name at [1], the enable flag as
            // text at [2] and the sort order as text at [3]. These are parsed without a catch, so
            // a malformed row stops the loop.
            var gameCode = (GameCode)(int)item[0];
            string name = item[1].ToString();
            bool enable = bool.Parse(item[2].ToString());
			int sort = int.Parse(item[3].ToString());
            // Only these five codes have prefab and field pairs; any other code is logged and
            // skipped. The panel is refreshed after the loop either way.
            switch (gameCode)
            {
                case GameCode.SLOT_MACHINE:
                    Instance.InitMiniGameObject(Instance.SlotMachinePrefab, gameCode, name, enable, ref Instance.SlotMachineObject,sort);
                    break;
                case GameCode.TOM_CUA_CA:
                    Instance.InitMiniGameObject(Instance.TomCuaCaPrefabs, gameCode, name, enable, ref Instance.TomCuaCaObject,sort);
                    break;
                case GameCode.TAI_XIU:
                    Instance.InitMiniGameObject(Instance.TaiXiuPrefab, gameCode, name, enable, ref Instance.TaiXiuObject,sort);
                    break;
                case GameCode.MINI_POKER:
                    Instance.InitMiniGameObject(Instance.MiniPokerPrefab, gameCode, name, enable, ref Instance.MiniPokerObject,sort);
                    break;
                case GameCode.UP_DOWN:
                    Instance.InitMiniGameObject(Instance.UpDownPrefab, gameCode, name, enable, ref Instance.UpDownObject,sort);
                    break;
                default:
                    Debug.Log("Unknown game " + name);
                    break;
            }
        }

        GameController.Instance.PanelMainControl.pnMiniGame.showMiniGame();
    }


    /// <summary>
    /// Does nothing when the prefab or container is missing, or when obj is already set, so a
    /// repeated list response does not update enable or sort. Otherwise it looks for a scene object
    /// with the server name and, failing that, creates the prefab under the container and adds its
    /// UIPanel. It then copies the list values onto the IGame and registers it. Because obj is
    /// passed by ref, the manager's field keeps the object.
    /// </summary>
    public void InitMiniGameObject(GameObject prefab, GameCode code, string name, bool enable, ref GameObject obj,int sort)
    {
        if (prefab == null || Instance.MiniGameObject == null)
            return;
        if (obj == null)
        {
            obj = GameObject.Find(name);

            if (obj == null)
            {
                obj = (GameObject)Instantiate(prefab);
                obj.transform.parent = Instance.MiniGameObject.transform;
                Instance.MiniGameObject.addChild(obj.GetComponent<UIPanel>());
            }
            IGame game = obj.GetComponent<IGame>();
            game.Code = (int)code;
            game.Enable = enable;
            game.Name = name;
			game.Sort = sort;
            Instance.AddGame(game);
        }
    }

    public static void JoinGameRequest(GameCode gameCode)
    {
        // An already-active mini poker or slot window skips the server: every other registered
        // game is closed, the window moves to the local origin, showMark is called, and the method
        // returns without showing loading.
        if(gameCode == GameCode.MINI_POKER && Instance.MiniPokerObject!= null && Instance.MiniPokerObject.activeSelf == true)
        {
            GameController.Instance.GeneralBoardController.onClosePnMG();
            foreach (IGame other in Instance.Games.Values)
            {
                if (other.Code != (int)gameCode)
                {
                    other.OnCloseGame();
                }
            }
            MiniPokerManager.Instance.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            Instance.MiniGameObject.showMark();

            return;
        }

        if (gameCode == GameCode.SLOT_MACHINE && Instance.SlotMachineObject != null && Instance.SlotMachineObject.activeSelf == true)
        {
            GameController.Instance.GeneralBoardController.onClosePnMG();
            foreach (IGame other in Instance.Games.Values)
            {
                if (other.Code != (int)gameCode)
                {
                    other.OnCloseGame();
                }
            }
            SlotMachine.Instance.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(true);
            Instance.MiniGameObject.showMark();

            return;
        }


        // Loading starts before the lookup; for an unknown code an error is logged and loading ends.
        GameController.onLoading(true);
        IGame game = GetGame((int)gameCode);
        if (game == null)
{
            Debug.LogErrorFormat("Invalid minigame with code {0}", gameCode);
            GameController.onLoadComplete();
        }
        else
{
            GameController.Instance.GeneralBoardController.onClosePnMG();
            if (NetworkController.Instance.isDebug)
            {
                Debug.LogWarning("M_MINIGAME_JOIN_GAME_REQ");
            }
            // The join request carries the game code and the TO_GAME sub-operation.
            SendMessage(new Dictionary<byte, object>{
			{(byte)PARAM.GAME_ID,game.Code},
			{(byte)PARAM.SUB_OP,(int)SUB_OP.TO_GAME}
		});
        }

    }

    public static void GetMiniGameListRequest()
    {
        if (NetworkController.Instance.isDebug)
        {
            Debug.LogWarning("M_MINIGAME_LIST_REQ");
        }
        // The list request carries only the sub-operation, with no game id.
        SendMessage(new Dictionary<byte, object>
		{
			{(byte)PARAM.SUB_OP,(int)SUB_OP.GAME_LIST}
		});
    }
}
