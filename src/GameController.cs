using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using SimpleJSON;
using UnityEngine;

// The game's controller: the screens and popups, the shared state and the handlers of the server's tags.
// The payload keys of each handler are listed on it; arrays hold one entry per row.
public class GameController : MonoBehaviour
{
	public static GameController Instance;

	public static BaseBoardController CurrentBoard { get; private set; }
	public static GameCode CurrentGameId { get; set; }
	public static RoomType CurrentRoomId { get; set; }
	public static ScreenCode CurrentScreen { get; set; }
	public static TypeMoney TypeMoneyBet { get; set; } = TypeMoney.Zen;

	public static CGame CurrentGame {
		get { return ListGames.FirstOrDefault (game => game.Id == CurrentGameId); }
	}

	public static bool IsLogin;
	public static bool IsLogout;
	public static bool IsTest;
	public static bool Resume;
	public static bool StraitScreen;
	public static bool DataConfigLoaded;

	public static List<CGame> ListGames = new List<CGame> ();
	private List<CBoard> ListBoards = new List<CBoard> ();
	public static List<string> messageChatAll = new List<string> ();
	public static Action<OnlineBonus[]> OnResponseOnlineBonus;
	public static Action<OnlineBonus[]> OnResponseOnlineDayBonus;

	private static JSONNode VersionConfig;
	private const int MAX_CHAT_HISTORY = 50;

	public string Version = "1.0.0";
	public int VersionCode = 1;
	public string Hotline;
	public int CountMail { get; set; }

	// Screens
	public PanelLogin PanelLogin;
	public PanelRegister PanelRegister;
	public PanelBoardControl PanelBoardControl;
	public PanelListBoard PanelListBoard;
	public PanelListMiniInGame PanelListMiniInGame;
	public PanelGeneral PanelGeneral;
	public PanelMainControl PanelMainControl;
	public GeneralBoardController GeneralBoardController;
	public Notification Notification;

	// Boards, one per game
	public BaCayBoardController BaCayBoardController;
	public TlmnBoardController TlmnBoardController;
	public TlmnBoardTournament TlmnBoardTournament;
	public SamBoardController SamBoardController;
	public PhomBoardController PhomBoardController;
	public PokerBoardController PokerBoardController;
	public XocDiaController XocDiaController;
	public CotuongBoardController CotuongBoardController;

	// Popups
	public PanelPopupLoading PanelPopupLoading;
	public PopupToast PopupToast;
	public PopupConfirm PopupConfirm;
	public PopupConfirm PopupConfirm2;
	public PopupInfo PopupInfo;
	public PopupSettings PopupSettings;
	public PopupRankings PopupRankings;
	public PopupUserInfos PopupUserInfos;
	public PopupInviteToPlay PopupInviteToPlay;
	public PopupPlayerInfosInboard PopupPlayerInfosInboard;
	public CSlider PopupSlider;
	public PopupCreateBoard PopupCreateBoard;
	public PopupFindBoard PopupFindBoard;
	public PopupGift PopupGift;
	public PopupCOT PopupCOT;
	public PopupJPHistory PopupJPHistory;
	public PopupAds PopupAds;
	public PopupSetName PopupSetName;
	public PopupEvent PopupEvent;
	public PopupChatAll PopupChatAll;
	public PopupChatLobby PopupChatLobby;
	public JackpotWinEffect JackpotWinEffect;
	public GameObject MarkEvent;

	void Awake ()
	{
		Instance = this;
		// A scene (re)load starts a new connection, so a new session.
		IsLogin = false;
		IsLogout = false;
		CurrentBoard = null;
		CurrentScreen = ScreenCode.UNKNOW;
	}

	void Start ()
	{
		closeAllPopup ();
		PopupToast.gameObject.SetActive (false);
		setScreen (ScreenCode.UNKNOW);
		onLoading (true);
		NetworkController.Instance.Connect (delegate {
			MessageSender.MInit ();
		});
	}

	#region Screens

	private IEnumerable<GameObject> ScreenObjects ()
	{
		yield return PanelLogin.gameObject;
		yield return PanelRegister.gameObject;
		yield return PanelGeneral.gameObject;
		yield return PanelMainControl.gameObject;
		yield return PanelBoardControl.gameObject;
		yield return PanelListBoard.gameObject;
		yield return GeneralBoardController.gameObject;
		yield return PopupChatAll.gameObject;
		yield return PopupChatLobby.gameObject;
		foreach (BaseBoardController board in Boards ())
			yield return board.gameObject;
	}

	private IEnumerable<BaseBoardController> Boards ()
	{
		return new BaseBoardController[] {
			BaCayBoardController, TlmnBoardController, TlmnBoardTournament, SamBoardController, PhomBoardController,
			PokerBoardController, XocDiaController, CotuongBoardController
		};
	}

	private BaseBoardController getBoard (GameCode game_id)
	{
		switch (game_id) {
		case GameCode.BA_CAY:
			return BaCayBoardController;
		case GameCode.TIEN_LEN_MIEN_NAM:
			return TlmnBoardController;
		case GameCode.TLMN_NEW:
			return TlmnBoardTournament;
		case GameCode.SAM:
			return SamBoardController;
		case GameCode.PHOM:
			return PhomBoardController;
		case GameCode.POKER:
			return PokerBoardController;
		case GameCode.XOC_DIA:
			return XocDiaController;
		case GameCode.CO_TUONG:
			return CotuongBoardController;
		}
		return null;
	}

	// Shows the panels of that screen and hides the others; isBack returns to the login screen
	// without its automatic login.
	public void setScreen (ScreenCode screen, bool isBack = false)
	{
		foreach (GameObject go in ScreenObjects ())
			go.SetActive (false);
		if (screen != ScreenCode.IN_BOARD)
			CurrentBoard = null;
		CurrentScreen = screen;
		switch (screen) {
		case ScreenCode.LOGIN:
			if (isBack)
				PanelLogin.isReload = false;
			PanelLogin.show ();
			break;
		case ScreenCode.REGISTER:
			PanelRegister.show ();
			break;
		case ScreenCode.LIST_GAMES:
			PanelGeneral.show ();
			PopupChatAll.gameObject.SetActive (true);
			break;
		case ScreenCode.LIST_MINI_GAMES:
			PanelMainControl.show ();
			PanelMainControl.onMiniGameClick ();
			break;
		case ScreenCode.LIST_BOARDS:
			PanelGeneral.show ();
			PopupChatAll.gameObject.SetActive (true);
			PanelBoardControl.gameObject.SetActive (true);
			PanelListBoard.gameObject.SetActive (true);
			break;
		case ScreenCode.IN_BOARD:
			GeneralBoardController.gameObject.SetActive (true);
			PopupChatLobby.gameObject.SetActive (true);
			if (CurrentBoard != null)
				CurrentBoard.gameObject.SetActive (true);
			break;
		}
		if (PanelGeneral.gameObject.activeSelf && CountMail > 0)
			PanelGeneral.showMark (CountMail);
	}

	private IEnumerable<MonoBehaviour> Popups ()
	{
		return new MonoBehaviour[] {
			PopupConfirm, PopupConfirm2, PopupInfo, PopupSettings, PopupRankings, PopupUserInfos, PopupInviteToPlay,
			PopupPlayerInfosInboard, PopupSlider, PopupCreateBoard, PopupFindBoard, PopupGift, PopupCOT, PopupJPHistory,
			PopupAds, PopupSetName, PopupEvent, PanelGeneral.ShopPanel, GeneralBoardController.GetComponentInChildren<PopupBoardSetting> (true)
		};
	}

	// True when some popup is open.
	public bool checkAllPopupClose ()
	{
		return Popups ().Any (popup => popup.gameObject.activeSelf);
	}

	public void closeAllPopup ()
	{
		if (PopupSettings.gameObject.activeSelf)
			PopupSettings.onCloseClick ();
		if (PopupConfirm.gameObject.activeSelf)
			PopupConfirm.onCancelClick ();
		if (PopupConfirm2.gameObject.activeSelf)
			PopupConfirm2.onCancelClick ();
		foreach (MonoBehaviour popup in Popups ())
			popup.gameObject.SetActive (false);
	}

	public void OnClosePopupEvent ()
	{
		PopupEvent.gameObject.SetActive (false);
	}

	public void hideMarkNewMail ()
	{
		PanelGeneral.hideMark ();
		PopupUserInfos.hideMark ();
	}

	public void onOpenPopupReply (int friend_id, string display_name)
	{
		PopupUserInfos.PopupReply.gameObject.SetActive (true);
		PopupUserInfos.PopupReply.setTitleId (friend_id, display_name);
	}

	#endregion

	#region Loading, toast and dialogs

	// Shows the loading overlay; mask also darkens the screen behind it.
	public static void onLoading (bool mask)
	{
		Instance.PanelPopupLoading.gameObject.SetActive (true);
		Instance.PanelPopupLoading.backgroundMask.gameObject.SetActive (mask);
	}

	public static void onLoadComplete ()
	{
		Instance.PanelPopupLoading.gameObject.SetActive (false);
	}

	public static void showToast (string message)
	{
		Instance.PopupToast.show (message);
	}

	public static void showConfirm (bool invite_play, string message, EndCallback action_ok, EndCallback action_cancel = null, string title = null)
	{
		showConfirm (Instance.PopupConfirm, invite_play, message, action_ok, action_cancel, title);
	}

	public static void showConfirm2 (bool invite_play, string message, EndCallback action_ok = null, EndCallback action_cancel = null, string title = null)
	{
		showConfirm (Instance.PopupConfirm2, invite_play, message, action_ok, action_cancel, title);
	}

	private static void showConfirm (PopupConfirm popup, bool invite_play, string message, EndCallback action_ok, EndCallback action_cancel, string title)
	{
		popup.show (invite_play, message, action_ok, action_cancel);
		if (!string.IsNullOrEmpty (title))
			popup.LbHeader.text = title;
	}

	public static void showMessage (string message, string title = null)
	{
		Instance.PopupInfo.show (message, title, null);
	}

	public static void showInfo (string message, string title, string url)
	{
		Instance.PopupInfo.show (message, title, url);
	}

	public static Coroutine RunCoroutine (IEnumerator routine)
	{
		return Instance.StartCoroutine (routine);
	}

	#endregion

	#region Configs and session

	public static string getDeviceOs ()
	{
#if UNITY_ANDROID
		return "android";
#elif UNITY_IOS
		return "ios";
#else
		return "pc";
#endif
	}

	// The version config (keys MuaZen, MuaGold, NapThe, DoiThuong, DoiThuongIos, URLPAY,
	// GooglePlayVersion, TimeReady, Maintain); null until tag 432.
	public static JSONNode GetVersionConfig ()
	{
		return VersionConfig;
	}

	// 432 {1 string version config json}; its ListExchangeData [{amount, zen}] is the cash-out table.
	public static void onLoadSdkDataConfigs (OperationResponse operation_response)
	{
		VersionConfig = JSON.Parse ((string)operation_response [(byte)1]);
		if (VersionConfig ["ListExchangeData"] != null)
			Instance.PopupCOT.LoadExchangeData (LitJson.JsonMapper.ToObject<ExchangeItem[]> (VersionConfig ["ListExchangeData"].ToString ()));
	}

	// 209 {1 int[] game codes, 2 int[] room types, 3 int[][] bet values}, one row per game and room.
	public static void onLoadDataConfigs (OperationResponse operation_response)
	{
		int[] games = (int[])operation_response [(byte)1];
		int[] rooms = (int[])operation_response [(byte)2];
		int[][] bets = (int[][])operation_response [(byte)3];
		for (int i = 0; i < games.Length; i++)
			Config.DataConfig.setIdsValue ((GameCode)games [i], (RoomType)rooms [i], bets [i]);
		DataConfigLoaded = true;
	}

	// False when the server is not in maintenance (the version config's Maintain flag).
	public void CheckMaintain (Action<bool> callback)
	{
		bool maintain = VersionConfig != null && VersionConfig ["Maintain"].AsBool;
		if (maintain)
			showConfirm2 (false, "Hệ thống đang bảo trì, vui lòng quay lại sau.", delegate {
				Application.Quit ();
			});
		callback (maintain);
	}

	// The SDK's sign-in is the login screen when the SDK gives none.
	public void onLoginSDK ()
	{
		setScreen (ScreenCode.LOGIN);
	}

	public void onLogout ()
	{
		MessageSender.MLogout (true);
	}

	// 201 {1 int id, 2 username, 3 display name, 4 long zen, 5 long gold, 6 int level, 7 status text,
	// 8 address, 9 phone number, 10 register time, 11 bool alow invite play, 12 int new mails}.
	public void onLoginResponse (OperationResponse operation_response)
	{
		Mine.Id = (int)operation_response [(byte)1];
		Mine.Username = (string)operation_response [(byte)2];
		Mine.DisplayName = (string)operation_response [(byte)3];
		Mine.Zen = (long)operation_response [(byte)4];
		Mine.Gold = (long)operation_response [(byte)5];
		Mine.Level = (int)operation_response [(byte)6];
		Mine.StatusText = (string)operation_response [(byte)7];
		Mine.Address = (string)operation_response [(byte)8];
		Mine.PhoneNumber = (string)operation_response [(byte)9];
		Mine.RegisterTime = (string)operation_response [(byte)10];
		Mine.AlowInvitePlay = (bool)operation_response [(byte)11];
		CountMail = (int)operation_response [(byte)12];
		IsLogin = true;
		IsLogout = false;
		PanelLogin.onLoginSuccess ();
		onLoading (true);
		MessageSender.MGameListRequest ();
		MiniGameManager.GetMiniGameListRequest ();
		Assets.Kp.Shop.ShopClient.GetInstance ().CheckSubscription ();

		setScreen (ScreenCode.LIST_GAMES);
		PanelGeneral.lblUsername.text = Mine.DisplayName;
		PanelGeneral.OnZenChange ();
		PanelGeneral.OnGoldChange ();
		if (string.IsNullOrEmpty (Mine.DisplayName))
			PopupSetName.gameObject.SetActive (true);
		if (CountMail > 0)
			PanelGeneral.showMark (CountMail);
	}

	// 244 {1 display name, 2 status text, 3 address, 4 phone number}.
	public void onUpdateUserInfosResponse (OperationResponse operation_response)
	{
		Mine.DisplayName = (string)operation_response [(byte)1];
		Mine.StatusText = (string)operation_response [(byte)2];
		Mine.Address = (string)operation_response [(byte)3];
		Mine.PhoneNumber = (string)operation_response [(byte)4];
		PanelGeneral.lblUsername.text = Mine.DisplayName;
		if (PopupUserInfos.gameObject.activeSelf)
			PopupUserInfos.show ();
	}

	// 254 {1 display name}.
	public void onSetNameComplete (OperationResponse operation_response)
	{
		Mine.DisplayName = (string)operation_response [(byte)1];
		PanelGeneral.lblUsername.text = Mine.DisplayName;
		PopupSetName.gameObject.SetActive (false);
		onLoadComplete ();
	}

	#endregion

	#region Lobby

	// 204 {1 int[] game codes, 2 string[] codes, 3 string[] names, 4 string[] sort names,
	// 5 int[] max players, 6 bool[] active, 7 int[] sort}.
	public void onGameListResponse (OperationResponse operation_response)
	{
		int[] ids = (int[])operation_response [(byte)1];
		string[] codes = (string[])operation_response [(byte)2];
		string[] names = (string[])operation_response [(byte)3];
		string[] sortNames = (string[])operation_response [(byte)4];
		int[] maxPlayers = (int[])operation_response [(byte)5];
		bool[] actives = (bool[])operation_response [(byte)6];
		int[] sorts = (int[])operation_response [(byte)7];
		ListGames = new List<CGame> ();
		for (int i = 0; i < ids.Length; i++) {
			ListGames.Add (new CGame {
				Id = (GameCode)ids [i],
				Code = codes [i],
				Name = names [i],
				SortName = sortNames [i],
				MaxPlayerInBoard = maxPlayers [i],
				Active = actives [i],
				Sort = sorts [i]
			});
		}
		PanelGeneral.showListGame ();
	}

	// 203 {1 int game code, 2 long[] board ids, 3 string[] names, 4 long[] bets, 5 int[] max players,
	// 6 int[] player counts}.
	public void onBoardListResponse (OperationResponse operation_response)
	{
		CurrentGameId = (GameCode)(int)operation_response [(byte)1];
		long[] ids = (long[])operation_response [(byte)2];
		string[] names = (string[])operation_response [(byte)3];
		long[] bets = (long[])operation_response [(byte)4];
		int[] maxPlayers = (int[])operation_response [(byte)5];
		int[] numPlayers = (int[])operation_response [(byte)6];
		ListBoards = new List<CBoard> ();
		for (int i = 0; i < ids.Length; i++) {
			ListBoards.Add (new CBoard {
				Id = ids [i],
				Name = names [i],
				MoneyRequire = bets [i],
				MaxPlayer = maxPlayers [i],
				NumPlayer = numPlayers [i],
				BetMoneyType = TypeMoneyBet
			});
		}
		if (CurrentScreen != ScreenCode.LIST_BOARDS)
			setScreen (ScreenCode.LIST_BOARDS);
		CGame game = CurrentGame;
		PanelBoardControl.SetGameCode (CurrentGameId, game != null ? game.Name : null);
		PanelListBoard.show (ListBoards);
	}

	// 206, read by the board of CurrentGameId.
	public void onBoardInfosResponse (OperationResponse operation_response)
	{
		BaseBoardController board = getBoard (CurrentGameId);
		if (board == null) {
			Debug.LogError ("No board for game " + CurrentGameId);
			return;
		}
		CurrentBoard = board;
		setScreen (ScreenCode.IN_BOARD);
		board.onBoardInfosResponse (operation_response);
	}

	// 229 {1 message (when no board was found)}; a board found comes as 206.
	public void onQuickPlayResponse (OperationResponse operation_response)
	{
		if (operation_response.Parameters.ContainsKey (1))
			showToast ((string)operation_response [(byte)1]);
	}

	// 236 {1 int room type, 2 int RoomStatus}: the status bar of that room's tab (a RoomItem).
	public void onUpdateRoomStatus (OperationResponse operation_response)
	{
		UIButton[] rooms = { PanelBoardControl.btnBinhDan, PanelBoardControl.btnDaiGia, PanelBoardControl.btnTrieuPhu, PanelBoardControl.btnVip };
		rooms [(int)operation_response [(byte)1]].GetComponent<RoomItem> ().setRoomStatus ((RoomStatus)(int)operation_response [(byte)2]);
	}

	// 235 {1 long board id, 2 int player count}: the board list shows the new count.
	public void onUpdateBoardStatus (OperationResponse operation_response)
	{
		CBoard board = ListBoards.FirstOrDefault (b => b.Id == (long)operation_response [(byte)1]);
		if (board == null)
			return;
		board.NumPlayer = (int)operation_response [(byte)2];
		if (CurrentScreen == ScreenCode.LIST_BOARDS)
			PanelListBoard.show (ListBoards);
	}

	// 226 {1 int InviteToPlayType, 2 int[] ids, 3 string[] display names, 4 long[] balances}.
	public void onGetPlayerToInviteResponse (OperationResponse operation_response)
	{
		int[] ids = (int[])operation_response [(byte)2];
		string[] names = (string[])operation_response [(byte)3];
		long[] balances = (long[])operation_response [(byte)4];
		List<CPlayer> players = new List<CPlayer> ();
		for (int i = 0; i < ids.Length; i++)
			players.Add (new CPlayer { Id = ids [i], DisplayName = names [i], Balance = balances [i] });
		PopupInviteToPlay.show ((InviteToPlayType)(int)operation_response [(byte)1], players);
	}

	// 227 {1 long board id, 2 inviter's display name, 3 int game code, 4 long bet}.
	public void onInviteToPlay (OperationResponse operation_response)
	{
		if (!Mine.AlowInvitePlay || CurrentScreen == ScreenCode.IN_BOARD)
			return;
		long boardId = (long)operation_response [(byte)1];
		GameCode gameId = (GameCode)(int)operation_response [(byte)3];
		string message = string.Format ("{0} mời bạn chơi {1}, mức cược {2}", (string)operation_response [(byte)2],
			AppUtils.GetGameName (gameId), AppUtils.FormatMoney ((long)operation_response [(byte)4], true));
		showConfirm (true, message, delegate {
			CurrentGameId = gameId;
			onLoading (true);
			MessageSender.MJoinBoard (boardId, string.Empty);
		});
	}

	// 234 {1 message}.
	public void onPromotionResponse (OperationResponse operation_response)
	{
		showMessage ((string)operation_response [(byte)1]);
	}

	// 217: the top lists are the rankings service's (402); nothing shows this one.
	public void onTopBalanceResponse (OperationResponse operation_response)
	{
		onLoadComplete ();
	}

	// 218: as 217.
	public void onTopAchievementResponse (OperationResponse operation_response)
	{
		onLoadComplete ();
	}

	public void onTopMessage (string message, int rotation)
	{
		Notification.ShowNotification (message, 3, rotation);
	}

	// The chat payloads are ChatContent json.
	public void onChatAllResponse (string message)
	{
		messageChatAll.Add (message);
		if (messageChatAll.Count > MAX_CHAT_HISTORY)
			messageChatAll.RemoveAt (0);
		PopupChatAll.setTextChatWhenInvisible (message);
		if (PopupChatAll.sprChatWindow.gameObject.activeSelf)
			PopupChatAll.OnShowText (message);
		if (PopupChatLobby.gameObject.activeInHierarchy)
			PopupChatLobby.OnShowAllText (message);
	}

	public void onChatLobbyResponse (string json)
	{
		PopupChatLobby.OnShowLobbyText (json);
	}

	#endregion

	#region Mail and friends

	// 411 {1 int type, 2 CMail json}: type 1 is a friend request for me, 0 the answer to mine.
	public void addFriendResponse (int type, string json)
	{
		if (type == 1) {
			PopupUserInfos.onSaveDataMail (new List<CMail> { LitJson.JsonMapper.ToObject<CMail> (json) });
			CountMail++;
			showMarks ();
			if (PopupUserInfos.gameObject.activeSelf)
				PopupUserInfos.showListMails ();
		} else {
			showToast (LitJson.JsonMapper.ToObject<CMail> (json).Content);
		}
	}

	// 413 {1 int new mails}.
	public void onReceiveNewMailBox (OperationResponse operation_response)
	{
		CountMail = (int)operation_response [(byte)1];
		showMarks ();
	}

	// The badges find their label only while shown; the lobby's is shown from CountMail on return, the profile's when it opens.
	private void showMarks ()
	{
		if (PanelGeneral.gameObject.activeInHierarchy)
			PanelGeneral.showMark (CountMail);
		if (PopupUserInfos.gameObject.activeInHierarchy)
			PopupUserInfos.showMark (CountMail);
	}

	// 415 {1 string[] keys, 2 int[] friend ids, 3 string[] display names, 4 string[] contents,
	// 5 int[] TypeMail, 6 bool[] is reply, 7 bool[] is new}.
	public void onReceiveMailBox (OperationResponse operation_response)
	{
		string[] keys = (string[])operation_response [(byte)1];
		int[] friendIds = (int[])operation_response [(byte)2];
		string[] names = (string[])operation_response [(byte)3];
		string[] contents = (string[])operation_response [(byte)4];
		int[] types = (int[])operation_response [(byte)5];
		bool[] replies = (bool[])operation_response [(byte)6];
		bool[] news = (bool[])operation_response [(byte)7];
		List<CMail> mails = new List<CMail> ();
		for (int i = 0; i < keys.Length; i++) {
			mails.Add (new CMail {
				Key = keys [i], IdFriend = friendIds [i], DisplayName = names [i], Content = contents [i],
				TypeMail = (TypeMail)types [i], IsReply = replies [i], IsNew = news [i]
			});
		}
		PopupUserInfos.onSaveDataMail (mails);
		if (PopupUserInfos.gameObject.activeSelf)
			PopupUserInfos.showListMails ();
	}

	// 414 {1 int[] ids, 2 string[] display names, 3 long[] zen, 4 long[] gold}.
	public void onGetListFriend (OperationResponse operation_response)
	{
		int[] ids = (int[])operation_response [(byte)1];
		string[] names = (string[])operation_response [(byte)2];
		long[] zens = (long[])operation_response [(byte)3];
		long[] golds = (long[])operation_response [(byte)4];
		List<CPlayer> players = new List<CPlayer> ();
		for (int i = 0; i < ids.Length; i++)
			players.Add (new CPlayer { Id = ids [i], DisplayName = names [i], Balance = zens [i], BalanceGold = golds [i] });
		PopupUserInfos.onSaveDataFriend (players);
		if (PopupUserInfos.gameObject.activeSelf)
			PopupUserInfos.showListFriends ();
	}

	// 416 {1 string[] mails, json {DisplayName, Content, IsReply}, newest first}.
	public void onReceiveDetailMail (OperationResponse operation_response)
	{
		PopupUserInfos.PopupReply.OnShowAllText ((string[])operation_response [(byte)1]);
	}

	#endregion

	#region Bonus, gift code, news, jackpot, history

	// 417 {1 int[] ids, 2 string[] titles, 3 string[] details, 4 string[] links, 5 string[] image links}.
	public void onReceiveAds (OperationResponse operation_response)
	{
		int[] ids = (int[])operation_response [(byte)1];
		string[] titles = (string[])operation_response [(byte)2];
		string[] details = (string[])operation_response [(byte)3];
		string[] links = (string[])operation_response [(byte)4];
		string[] images = (string[])operation_response [(byte)5];
		CAds[] ads = new CAds[ids.Length];
		for (int i = 0; i < ids.Length; i++)
			ads [i] = new CAds { EventID = ids [i], Title = titles [i], Detail = details [i], Link = links [i], LinkImage = images [i] };
		onLoadComplete ();
		PopupAds.show (ads);
	}

	// 418 {1 bool ok, 2 long zen, 3 long gold, 4 message}.
	public void onValidationGiftCode (OperationResponse operation_response)
	{
		if ((bool)operation_response [(byte)1])
			PopupGift.onReceiveGiftInGiftCodeSuccess ((long)operation_response [(byte)2], (long)operation_response [(byte)3]);
		else
			PopupGift.showValidateGiftCode ((string)operation_response [(byte)4]);
	}

	// 420 {1 long[] amounts, 2 int[] TypeMoney, 3 bool[] used, 4 bool[] allow, 5 string[] contents, 6 int[] log codes}.
	public void onResponseOnlineBonus (OperationResponse operation_response)
	{
		if (OnResponseOnlineBonus != null)
			OnResponseOnlineBonus (readOnlineBonus (operation_response));
	}

	// 422, as 420.
	public void onResponseOnlineDayBonus (OperationResponse operation_response)
	{
		if (OnResponseOnlineDayBonus != null)
			OnResponseOnlineDayBonus (readOnlineBonus (operation_response));
	}

	private static OnlineBonus[] readOnlineBonus (OperationResponse operation_response)
	{
		long[] amounts = (long[])operation_response [(byte)1];
		int[] types = (int[])operation_response [(byte)2];
		bool[] used = (bool[])operation_response [(byte)3];
		bool[] allow = (bool[])operation_response [(byte)4];
		string[] contents = (string[])operation_response [(byte)5];
		int[] logCodes = (int[])operation_response [(byte)6];
		OnlineBonus[] bonus = new OnlineBonus[amounts.Length];
		for (int i = 0; i < amounts.Length; i++) {
			bonus [i] = new OnlineBonus {
				Gold = amounts [i], TypeMoney = (TypeMoney)types [i], Used = used [i], Allow = allow [i],
				Content = contents [i], LogCode = logCodes [i]
			};
		}
		return bonus;
	}

	public void showEffectReceiveBonus ()
	{
		PanelGeneral.showAllowBonus ();
	}

	// 424 {1 long amount}.
	public void winJackPot (OperationResponse operation_response)
	{
		JackpotWinEffect.Show ((long)operation_response [(byte)1]);
	}

	// 426 {1 string[] display names, 2 long[] amounts}.
	public void showJPHistory (OperationResponse operation_response)
	{
		PopupJPHistory.showData ((string[])operation_response [(byte)1], (long[])operation_response [(byte)2]);
	}

	// 425: the Tai Xiu round times come with the mini game's own messages (op 101).
	public void onTimePhienResponse (OperationResponse operation_response)
	{
	}

	// 700 and 701 {1 string[] codes, 2 string[] times, 3 long[] amounts, 4 long[] before, 5 long[] after,
	// 6 string[] reasons, 7 int page}.
	public void makeZenHistory (OperationResponse operation_response)
	{
		PopupUserInfos.onLoadChargeZen ((string[])operation_response [(byte)1], (string[])operation_response [(byte)2],
			(long[])operation_response [(byte)3], (long[])operation_response [(byte)4], (long[])operation_response [(byte)5],
			(string[])operation_response [(byte)6], (int)operation_response [(byte)7]);
	}

	public void makeGoldHistory (OperationResponse operation_response)
	{
		PopupUserInfos.onLoadChargeGold ((string[])operation_response [(byte)1], (string[])operation_response [(byte)2],
			(long[])operation_response [(byte)3], (long[])operation_response [(byte)4], (long[])operation_response [(byte)5],
			(string[])operation_response [(byte)6], (int)operation_response [(byte)7]);
	}

	// 702 {1 string[] times, 2 string[] card types, 3 int[] card values, 4 int[] card counts, 5 long[] zen,
	// 6 string[] card data, 7 int page}.
	public void makeChangeCardHistory (OperationResponse operation_response)
	{
		PopupUserInfos.onLoadChageCard ((string[])operation_response [(byte)1], (string[])operation_response [(byte)2],
			(int[])operation_response [(byte)3], (int[])operation_response [(byte)4], (long[])operation_response [(byte)5],
			(string[])operation_response [(byte)6], (int)operation_response [(byte)7]);
	}

	#endregion
}
