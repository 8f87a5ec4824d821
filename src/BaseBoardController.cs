/*
 * Drives one game table on the client: it builds a seat UI per position, fills the seats from the
 * server's board-info response, and then updates them from join, exit, ready, owner, chat,
 * setting, start and end events. Seats are stored by client position, which is the server position
 * rotated so the local player sits at index 0. ListPlayerIds keeps the server's order of seated
 * player ids, and every per-player loop and parallel array (balances, chips) follows that order.
 * onBoardInfosResponse must run first, since it calls init and fills ListPlayerIds. While the
 * table waits, a coroutine can send an exit request for a local player who has not readied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using ExitGames.Client.Photon;
using SimpleJSON;

/// <summary>
/// Subclasses are the per-game boards; onBaseEndGame casts this to the subclass matching GameId, so
/// each GameId must be paired with its own subclass.
/// </summary>
public class BaseBoardController : MonoBehaviour {
	private int screenOrientation;

	public static CBoard CBoard {
		get;
		set;
	}

	public GameObject ListPlayerArea;
	public GameObject ListCardsArea;
	
	/// <summary>
	/// Indexed by client seat, from 0 to Game.MaxPlayerInBoard minus 1; an empty seat keeps its
	/// controller.
	/// </summary>
	public List<BasePlayerController> ListPlayers;

	public GameCode GameId {
		get;
		set;
	}

	/// <summary>
	/// Null when the game list is not loaded; otherwise the first game whose Id matches GameId, or
	/// null if none matches.
	/// </summary>
	protected CGame Game {
		get {
			if (GameController.ListGames == null)
				return null;
			else
				return GameController.ListGames.FirstOrDefault(game => game.Id == GameId);
		}
	}

	protected long Id { get; set; }

	protected BasePlayerController Owner {
		get;
		set;
	}
	public long Bet { get; set; }

	public BoardStatus Status { get; set; }

    public GeneralBoardController GeneralBoardController;

	protected Vector3[] localPos;
    protected Vector3[] chatPos;
	protected string[] chatSprite;
	protected int numPlaying;

	protected bool Inited {
		get;
		set;
	}
	public int MaxPlayer {
		get;
		set;
	}

	/// <summary>
	/// Read by subclasses; not touched here.
	/// </summary>
	protected List<Vector3> desMoveCard;

	/// <summary>
	/// Seconds between idle checks in kickIdleUser; replaced by the "TimeReady" config value when
	/// present.
	/// </summary>
	public int MAX_IDLE_TIME_READY = 10;

	protected int[] ClientPositions {
		get {
			return GameConfigs.ClientPositions[this.GameId];
		}
	}

	/// <summary>
	/// Server-ordered ids of the seated players. getPlayerByIndex and the loops over players depend
	/// on this order.
	/// </summary>
	protected List<int> ListPlayerIds { get; set; }
	protected BasePlayerController MinePlayer {
		get {
			return getPlayerById(Mine.Id);
		}
	}

    /// <summary>
    /// Rounds seen since the board was enabled: incremented by onStartGame and by joining a table
    /// already playing, reset in OnDisable. For TLMN_NEW, onWait shows the ready button only while
    /// this is 0.
    /// </summary>
    public int matchCount { get; private set; }

	/// <summary>
	/// On the first call, creates one seat UI per MaxPlayerInBoard from the game's prefab under
	/// ListPlayerArea, after clearing old children. When Inited is true, it reuses the existing
	/// controllers and only re-initialises each one with its seat index, so ListPlayers must
	/// already hold MaxPlayerInBoard entries.
	/// </summary>
	protected virtual void init() {
		if (!Inited) {
			this.ListPlayers = new List<BasePlayerController>();
			Utils.cleanAllChilds(this.ListPlayerArea);
        }
		for (int i = 0; i < Game.MaxPlayerInBoard; i++) {
			BasePlayerController playerUI = null;
			if (Inited) {
				playerUI = this.ListPlayers[i];
			} else {
				GameObject go = Utils.createGO(GameConfigs.PlayerUIs[this.GameId], this.ListPlayerArea, new Vector3(), new Vector3());
				playerUI = go.GetComponent<BasePlayerController>();
				this.ListPlayers.Add(playerUI);
			}
			playerUI.init(this.GameId, i);
		}
	}

	/// <summary>
	/// Returns null when no seat holds the id.
	/// </summary>
	public BasePlayerController getPlayerById(int id) {
		return ListPlayers.FirstOrDefault(player => player.Id == id);
	}

	/// <summary>
	/// Index refers to ListPlayerIds, not to a seat.
	/// </summary>
	public BasePlayerController getPlayerByIndex(int index) {
		return getPlayerById(ListPlayerIds[index]);
	}

	/// <summary>
	/// Rotates a server seat so the local player lands at client seat 0. Example with
	/// MaxPlayerInBoard 4 and our server seat 2: server seat 3 gives 1, and server seat 0 gives 0 +
	/// 4 - 2 = 2. If our server seat is outside the board (&gt;= MaxPlayerInBoard), server seats
	/// are used unchanged.
	/// </summary>
	protected int calcClientPosition(int server_pos) {
		int mine_server_pos = Mine.ServerPosition;

		if (mine_server_pos >= this.Game.MaxPlayerInBoard) {
			return server_pos;
		}

		if (server_pos >= mine_server_pos) {
			return server_pos - mine_server_pos;
		}

		return server_pos + this.Game.MaxPlayerInBoard - mine_server_pos;
	}

    /// <summary>
    /// Depends on Mine.ServerPosition being set already, because the seat is found through
    /// calcClientPosition.
    /// </summary>
    public void setPlayerData(int server_position, int id, string name, string display_name, long balance,
        long bet, PlayerStatus status, int win_time, int lose_time, 
        string register_time, string status_text, bool ready,
        string device_os, string location, int level, long chip, long zen, long gold) {
        
		int client_position = calcClientPosition(server_position);
        BasePlayerController player = this.ListPlayers[client_position];
        player.setData(id, name, display_name, balance, bet, status, ready, 
            win_time, lose_time, register_time, status_text, device_os, location, level, chip);
        player.Zen = zen;
        player.Gold = gold;
	}

	/// <summary>
	/// Ignores ids that are not seated, so a late ready event for a player who left does nothing.
	/// </summary>
	public void onPlayerReady(int ready_id, bool ready) {
		BasePlayerController readyPlayer = getPlayerById(ready_id);
		if (readyPlayer == null) {
			return;
		}
		readyPlayer.Ready = ready;
		readyPlayer.onReady(ready);
		SoundController.play(SoundController.Instance.Ready, 1, 1);
    }

	private void OnDisable() {
        matchCount = 0;		
	}

	/// <summary>
	/// Reads the server's board snapshot. Keys 5 through 44 are parallel arrays with one entry per
	/// seated player, all indexed by the same i. The jackpot key is optional and defaults to 0.
	/// </summary>
	public virtual void onBoardInfosResponse(OperationResponse operation_response) {
		GameController.Resume = false;
		this.gameObject.SetActive(true);
		init();

		this.Id = (long)operation_response[(byte)1];
		int ownerId = (int)operation_response[(byte)2];
		this.Status = (BoardStatus)(int)operation_response[(byte)3];
		this.Bet = (long)operation_response[(byte)4];
		this.MaxPlayer = (int)operation_response[(byte)17];

		int[] sPlayerIds = (int[])operation_response[(byte)5];
		string[] playerNames = (string[])operation_response[(byte)6];
		string[] displayNames = (string[])operation_response[(byte)42];
		long[] balances = (long[])operation_response[(byte)7];
		int[] sPositions = (int[])operation_response[(byte)8];
		PlayerStatus[] statuses = (PlayerStatus[])operation_response[(byte)9];
		bool[] readys = (bool[])operation_response[(byte)11];
		int[] winTimes = (int[])operation_response[(byte)13];
		int[] loseTimes = (int[])operation_response[(byte)14];
		string[] registerTimes = (string[])operation_response[(byte)15];
		string[] statusTexts = (string[])operation_response[(byte)16];
		string[] locations = (string[])operation_response[(byte)19];
		int[] levels = (int[])operation_response[(byte)20];
		long[] chips = (long[])operation_response[(byte)40];
		long[] zens = (long[])operation_response[(byte)43];
		long[] golds = (long[])operation_response[(byte)44];
        long jackpot = 0;
        if (operation_response.Parameters.ContainsKey(45))
            jackpot = (long)operation_response[(byte)45];
        GameController.TypeMoneyBet = (TypeMoney)(int)operation_response[(byte)41];

        if (GameId == GameCode.XOC_DIA || GameId == GameCode.POKER)
        {
            if (GeneralBoardController.iconDealer != null)
            {
                GeneralBoardController.iconDealer.SetActive(true);
            }
        }
        else
        {
            if (GeneralBoardController.iconDealer != null)
            {
                GeneralBoardController.iconDealer.SetActive(false);
            }
        }
        // Fallback status for a local player who is not in the id list; the loop below replaces it
        // when our id is found.
        Mine.Status = (PlayerStatus)(int)operation_response[(byte)12];
		Mine.ServerPosition = 0;

		this.ListPlayerIds = new List<int>();

		// First pass only records ids and our own server seat. setPlayerData rotates seats by
		// Mine.ServerPosition, so that seat must be known before any seat is filled. If our id is
		// absent, the position stays 0.
		for (int i = 0; i < sPlayerIds.Length; i++) {
			this.ListPlayerIds.Add(sPlayerIds[i]);
			if (Mine.Id == sPlayerIds[i]) {
				Mine.Status = statuses[i];
				Mine.ServerPosition = sPositions[i];
			}
		}

		for (int i = 0; i < sPlayerIds.Length; i++) {
			setPlayerData(sPositions[i], sPlayerIds[i], playerNames[i], displayNames[i], balances[i], this.Bet, 
                statuses[i], winTimes[i], loseTimes[i], registerTimes[i], statusTexts[i], 
				readys[i], "0123456", locations[i], levels[i], chips[i], zens[i], golds[i]);
		}
		
		// No scale animation at join; only ownership changed later passes true.
		onSetOwner(ownerId, false);

        GeneralBoardController.init();
        GeneralBoardController.setBoardInfos(this.Game, GameController.CurrentRoomId, this.Id, this.Bet);

		// A WAITING board goes through onWait, which shows the ready button and may start the idle
		// coroutine. A PLAYING board counts the current round in matchCount.
		if (this.Status == BoardStatus.WAITING) {
			onWait();
		}else if(this.Status == BoardStatus.PLAYING){
            matchCount++;
		}

        GeneralBoardController.lblViewing.SetActive(Mine.Status == PlayerStatus.VIEWING);

        GeneralBoardController.btnChat.gameObject.SetActive(true);
        // Resets the quit state that onExitBoardResponse may have left red from an earlier table.
        GeneralBoardController.btnBackBg.color = new Color32(255, 255, 255, 255);
        GeneralBoardController.waitToQuit = false;

        if (GeneralBoardController.Jackpot.activeSelf)
        {
            GeneralBoardController.Jackpot.transform.FindChild("txtJackPot").GetComponent<UILabel>().text = AppUtils.FormatMoney(jackpot);
        }
        PopupSettings.GetInstance().lblQuitBoard.text = Localization.Get("quit");
        SoundController.play(SoundController.Instance.JoinBoard, 1, 1);
	}

	Coroutine kickIsRunning = null;
	/// <summary>
	/// Runs only when the board status is WAITING when it starts. Int32.Parse throws if TimeReady
	/// is not a number. After each interval it checks that the status is still WAITING and that the
	/// local player is seated and not ready. If so, it sends an exit request, except for POKER and
	/// XOC_DIA, which keep looping. It clears kickIsRunning before every exit so onWait can tell
	/// whether it is running.
	/// </summary>
	IEnumerator kickIdleUser() {
		if (this.Status == BoardStatus.WAITING) {
			var config = GameController.GetVersionConfig();
			if (config != null) {
				if (config["TimeReady"] != null) {
					MAX_IDLE_TIME_READY = Int32.Parse(config["TimeReady"].Value);
				}
			}
			while(true) {
				yield return new WaitForSeconds(MAX_IDLE_TIME_READY);
				if (this.Status == BoardStatus.WAITING) {
                    BasePlayerController player = getPlayerById(Mine.Id);
                    if ((player != null) && (!player.Ready) )
                    {
                        if (GameId != GameCode.POKER && GameId != GameCode.XOC_DIA)
                        {
                            MessageSender.MExitBoardRequest(true, true);
                            kickIsRunning = null;
                            yield break;
                        }
					}
				} else {
					kickIsRunning = null;
					yield break;
				}
			}
		} else
			kickIsRunning = null;
	}

	/// <summary>
	/// Marks exactly one seat as owner and clears the mark on the others. When effect is true, the
	/// owner must be seated, because its icon tween is read; getPlayerById returns null otherwise.
	/// </summary>
	public virtual void onSetOwner(int owner_id, bool effect) {
		Owner = getPlayerById(owner_id);
		foreach (BasePlayerController player in this.ListPlayers) {
			player.setOwner(player.Id == owner_id);
		}
		if (effect) {
			TweenScale ownerScale = Owner.iconOwner.GetComponent<TweenScale>();
			ownerScale.ResetToBeginning();
			ownerScale.PlayForward();
		}
		Mine.IsBoardOwner = owner_id == Mine.Id;
	}

	public BasePlayerController getOwner () {
		return this.Owner;
	}

	/// <summary>
	/// Replaces ListPlayerIds with the server's full id list from key 42 rather than appending to
	/// it. The position read from key 4 goes through calcClientPosition in setPlayerData, like
	/// every server seat. A newcomer always starts not ready.
	/// </summary>
	public void onAnotherPlayerJoinBoard (OperationResponse operation_response) {
		int new_player_id = (int)operation_response[(byte)1];
		string newPlayerName = (string)operation_response[(byte)2];
		string newPlayerDisplayName = (string)operation_response[(byte)15];
		long newPlayerBalance = (long)operation_response[(byte)3];
		int newServerPosition = (int)operation_response[(byte)4];
		PlayerStatus newStatus = (PlayerStatus)(int)operation_response[(byte)5];
		int newWinTime = (int)operation_response[(byte)6];
		int newLostTime = (int)operation_response[(byte)7];
		string newRegisterTime = (string)operation_response[(byte)8];
		string newStatusText = (string)operation_response[(byte)9];
		string newDeviceOSs = (string)operation_response[(byte)10];
		string newLocation = (string)operation_response[(byte)11];
		int level = (int)operation_response[(byte)12];
		long chip = (long)operation_response[(byte)13];
		long zen = (long)operation_response[(byte)40];
		long gold = (long)operation_response[(byte)41];
        int[] ids = (int[])operation_response[(byte)42];
        this.ListPlayerIds = new List<int>();
        for (int i = 0; i < ids.Length; i++){
            this.ListPlayerIds.Add(ids[i]);
        }
		setPlayerData(newServerPosition, new_player_id, newPlayerName, newPlayerDisplayName, newPlayerBalance, this.Bet, 
			newStatus, newWinTime, newLostTime, newRegisterTime, newStatusText, 
			false, newDeviceOSs, newLocation, level, chip, zen, gold);
        SoundController.play(SoundController.Instance.JoinBoard, 1, 1);
	}

	/// <summary>
	/// Sets the board to WAITING and every listed player to FINISHED. For a non-viewing local player, it shows
	/// the ready button unless the player is ready: always except in POKER, and in TLMN_NEW only
	/// before the first round.
	/// </summary>
	protected void onWait() {
		Status = BoardStatus.WAITING;
		for (int i = 0; i < this.ListPlayerIds.Count; i++) {
			BasePlayerController _player = getPlayerByIndex(i);
            _player.setStatus(PlayerStatus.FINISHED);
        }

        if (Mine.Status != PlayerStatus.VIEWING) 
        {
            BasePlayerController _minePlayer = getPlayerById(Mine.Id);
            if (GameId == GameCode.TLMN_NEW)
            {
                if (matchCount == 0)
                {
                    GeneralBoardController.btnReady.SetActive(!_minePlayer.Ready);
                }
            }
            else if(GameId != GameCode.POKER)
            {
                GeneralBoardController.btnReady.SetActive(!_minePlayer.Ready);
            }
            BasePlayerController _mineUI = this.getPlayerById(Mine.Id);
            // Puts the local player's UI back at the game's seat 0 position.
            _mineUI.gameObject.transform.localPosition = GameConfigs.PlayerUIPositions[this.GameId][0];           
        }
        
        // Stops any running idle coroutine before a new one may start, so two cannot run at once;
        // TLMN_NEW never starts one.
        if (kickIsRunning != null) {
			StopCoroutine(kickIsRunning);
            kickIsRunning = null;
		}
		if (GameId != GameCode.TLMN_NEW) {
			kickIsRunning = StartCoroutine(kickIdleUser());
		}
	}

    /// <summary>
    /// Clears everyone's ready flag so each round needs a fresh ready. Both the Status field and
    /// setStatus are set, keeping data and visuals in step.
    /// </summary>
    public virtual void onStartGame(OperationResponse operation_response) {
		Status = BoardStatus.PLAYING;
        matchCount++;

        for (int i = 0; i < this.ListPlayerIds.Count; i++) {
			BasePlayerController _player = getPlayerByIndex(i);
            _player.Status = PlayerStatus.PLAYING;
            _player.setStatus(PlayerStatus.PLAYING);
            _player.Ready = false;
            _player.onReady(false);
		}
		
		GeneralBoardController.btnReady.gameObject.SetActive(false);
		GameController.Instance.PopupInviteToPlay.gameObject.SetActive(false);
		if (GameController.Instance.PopupSlider.gameObject.activeSelf) {
			GameController.Instance.PopupSlider.gameObject.SetActive(false);
		}
        SoundController.play(SoundController.Instance.StartGame, 1, 1);
	}

    public virtual void onTurn(OperationResponse operation_response) { }

	/// <summary>
	/// A special turn (TLMN, Sam): 2/3 the two players, 4/5 their balances, 6/7 their results; the
	/// second pays the first.
	/// </summary>
	protected void onSpecialTurn(OperationResponse operation_response) {
		int player1_id = (int)operation_response[2];
		int player2_id = (int)operation_response[3];
		long player1_balance = (long)operation_response[4];
		long player2_balance = (long)operation_response[5];
		long player1_result = (long)operation_response[6];
		long player2_result = (long)operation_response[7];

		BasePlayerController player1 = getPlayerById(player1_id);
		BasePlayerController player2 = getPlayerById(player2_id);

		player1.setBalance(player1_balance);
		player2.setBalance(player2_balance);

		StartCoroutine(player1.setResultSpecialTurn(player1_result));
		player2.MoneyEffect.onPay(player1.gameObject.transform.position);
		StartCoroutine(player2.setResultSpecialTurn(player2_result));
	}
    public virtual void updateMoney(OperationResponse operation_response) {}

	/// <summary>
	/// Hands the response to the coroutine of the subclass that matches GameId. The cast throws if
	/// the instance is not that subclass. GameIds not listed run only the jackpot update. The
	/// jackpot key 5 is optional and defaults to 0; the POKER label is not changed here.
	/// </summary>
	public void onBaseEndGame(OperationResponse operation_response) {

        if (GameId == GameCode.BA_CAY){
            BaCayBoardController BaCayBoardController = (BaCayBoardController) this;
            StartCoroutine(BaCayBoardController.onEndGame (operation_response));
		} else if (GameId == GameCode.TIEN_LEN_MIEN_NAM) {
			TlmnBoardController TlmnBoardController = (TlmnBoardController)this;
			StartCoroutine(TlmnBoardController.onEndGame(operation_response));
		} else if (GameId == GameCode.TLMN_NEW) {
			TlmnBoardTournament TlmnBoardTournament = (TlmnBoardTournament) this;
			StartCoroutine(TlmnBoardTournament.onEndGame (operation_response));
        }
        else if (GameId == GameCode.PHOM)
        {
            PhomBoardController PBController = (PhomBoardController)this;
            StartCoroutine(PBController.onEndGame (operation_response));
        }
        else if (GameId == GameCode.SAM)
        {
            SamBoardController SamBoardController = (SamBoardController)this;
            StartCoroutine(SamBoardController.onEndGame(operation_response));
        }
        else if (GameId == GameCode.POKER)
        {
            PokerBoardController PKController = (PokerBoardController)this;
            StartCoroutine(PKController.onEndGame(operation_response));
        }
        else if(GameId == GameCode.XOC_DIA)
        {
            XocDiaController XocDiaController = (XocDiaController)this;
            StartCoroutine(XocDiaController.onEndGame(operation_response));
        }
        else if(GameId == GameCode.CO_TUONG)
        {
            CotuongBoardController CTController = (CotuongBoardController)this;
            StartCoroutine(CTController.onEndGame(operation_response));
        }
        long jackPot = 0;
        if (operation_response.Parameters.ContainsKey(5))
            jackPot = (long)operation_response[(byte)5];

        if (GeneralBoardController.Jackpot.activeSelf && GameId != GameCode.POKER)
        {
            GeneralBoardController.Jackpot.transform.FindChild("txtJackPot").GetComponent<UILabel>().text = AppUtils.FormatMoney(jackPot);
        }
	}

	/// <summary>
	/// balances[i] and chips[i] are taken in ListPlayerIds order, so both arrays must have at least
	/// as many entries as ListPlayerIds. The local player's balance is also stored in Mine, in the
	/// current bet money type.
	/// </summary>
	protected void setPlayerBalances(long[] balances, long[] chips = null) {
		for (int i = 0; i < this.ListPlayerIds.Count; i++) {
			BasePlayerController _player = getPlayerByIndex (i);
			_player.setBalance (balances[i]);
            if (chips != null)
                _player.setChip(chips[i]);
            if (_player.Id == Mine.Id)
            {
                Mine.setBalance(balances[i],GameController.TypeMoneyBet);
            }
		}
	}

	/// <summary>
	/// waitToQuit true means the exit is queued until the round ends: the back button turns red and
	/// the settings label offers cancel. False restores the normal quit state.
	/// </summary>
	public void onExitBoardResponse(OperationResponse operation_response) {
		bool waitToQuit = (bool)operation_response[(byte)1];
        if (waitToQuit)
        {

            GeneralBoardController.btnBackBg.color = new Color32(255, 0, 0, 255);
            PopupSettings.GetInstance().lblQuitBoard.text = Localization.Get("cancel");
             GeneralBoardController.waitToQuit = true;
        }
        else
        {
            GeneralBoardController.btnBackBg.color = new Color32(255, 255, 255, 255);
            PopupSettings.GetInstance().lblQuitBoard.text = Localization.Get("quit");
             GeneralBoardController.waitToQuit = false;
        }

		if (GameId == GameCode.BA_CAY) {
			((BaCayBoardController)this).clearAuto ("");
		}
	}

	/// <summary>
	/// Clears the seat's status and drops the id from the server order. The seat controller stays
	/// in ListPlayers for reuse. An id that is not seated makes exitPlayer null, and the status
	/// call then throws.
	/// </summary>
	public void onAnotherPlayerExitBoard(OperationResponse operation_response) {
		int exit_player_id = (int)operation_response[(byte)1];

		BasePlayerController exitPlayer = getPlayerById(exit_player_id);
		exitPlayer.setStatus(PlayerStatus.NONE);
		this.ListPlayerIds.Remove(exit_player_id);
	}

	/// <summary>
	/// Stops every listed player's timer first, so at most one timer set runs. A time of 0 only
	/// stops them. A null turn_player starts the same countdown for all listed players at once.
	/// </summary>
	protected void doStartTurnTimer(BasePlayerController turn_player = null, int time = 0) {
		for (int i = 0; i < this.ListPlayerIds.Count; i++) {
			BasePlayerController player = getPlayerByIndex(i);
			player.stopTimer();
		}

		if (time == 0) {
			return;
		}
        
        if (turn_player == null)
        {
            for (int i = 0; i < this.ListPlayerIds.Count; i++) 
            {
                BasePlayerController player = getPlayerByIndex(i);
                player.onStartTurn(time, time, false);
            }
        }
        else
        {
            turn_player.startTimer(time, time, false);
        }	
	}

	/// <summary>
	/// The type at key 2 depends on the setting code: long for BET and int for MAX_PLAYER. Any
	/// change clears every ready mark and re-offers the ready button, except to viewers and in
	/// POKER.
	/// </summary>
	public void onChangeBoardSettingResponse(OperationResponse operation_response) {
		BoardSettingCode board_setting_code = (BoardSettingCode)(int)operation_response[(byte)1];
		if (board_setting_code == BoardSettingCode.BET) {
			long bet = (long)operation_response[(byte)2];
			this.Bet = bet;
		}else if (board_setting_code == BoardSettingCode.MAX_PLAYER) {
			int maxPlayer = (int)operation_response[(byte)2];
			this.MaxPlayer = maxPlayer;
		}
		for (int i = 0; i < this.ListPlayerIds.Count; i++) {
			BasePlayerController playerUI = getPlayerByIndex(i);
			playerUI.onReady(false);
		}
        if (Mine.Status != PlayerStatus.VIEWING && GameId != GameCode.POKER)
        {
            GeneralBoardController.btnReady.SetActive(true);
		}
	}

	/// <summary>
	/// Chat is shown by a coroutine on this board, so the bubble runs while the board is active. A
	/// sender who is not seated makes chatPlayer null and throws.
	/// </summary>
	public void onPlayerChat(OperationResponse operation_response) {
		int chat_id = (int)operation_response[(byte)1];
		string message = (string)operation_response[(byte)2];

		BasePlayerController chatPlayer = getPlayerById(chat_id);
        StartCoroutine(chatPlayer.onChat(message));
	}

    /// <summary>
    /// Same display as the response overload, for chat already unpacked into an id and a message.
    /// </summary>
    public void onPlayerChat(int chat_id, string message)
    {
        BasePlayerController chatPlayer = getPlayerById(chat_id);
        StartCoroutine(chatPlayer.onChat(message));
    }
}
