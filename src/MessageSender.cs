using System.Collections.Generic;
using UnityEngine;

// The game's requests to the server, one method per request; each names its tag once.
// A request answered by a reply tag of MessageParser uses that tag; its keys are listed on it.
public class MessageSender
{
	private static void send (int tag, Dictionary<byte, object> data)
	{
		NetworkController.sendMessage (tag, data);
	}

	// 427 {1 device os, 2 version, 3 cp id, 4 bool data configs loaded}; replies 432, 209, then 427.
	public static void MInit ()
	{
		send (427, new Dictionary<byte, object> {
			{ 1, GameController.getDeviceOs () },
			{ 2, GameController.Instance.Version },
			{ 3, ApplicationConfig.CP_ID },
			{ 4, GameController.DataConfigLoaded }
		});
	}

	// 201, the keys of MRegister: {1 login type, 2 username, 3 md5(password + username), 4 cp id,
	// 5 device id, 6 device os, 7 device model, 8 version, 9 bool data configs loaded}; a refused login
	// is answered with the server's message (toast 222).
	public static void MLogin (LoginType login_type, string username, string password_hash)
	{
		send (201, new Dictionary<byte, object> {
			{ 1, (int)login_type },
			{ 2, username },
			{ 3, password_hash },
			{ 4, ApplicationConfig.CP_ID },
			{ 5, SystemInfo.deviceUniqueIdentifier },
			{ 6, GameController.getDeviceOs () },
			{ 7, SystemInfo.deviceModel },
			{ 8, GameController.Instance.Version },
			{ 9, GameController.DataConfigLoaded }
		});
	}

	// 202, keys as MLogin (built by PanelRegister); the server answers as to a login (201).
	public static void MRegister (Dictionary<byte, object> data)
	{
		send (202, data);
	}

	// 233 {}; the reply 233 ends the connection, which then reloads to the login screen.
	public static void MLogout (bool logout)
	{
		GameController.IsLogout = logout;
		send (233, new Dictionary<byte, object> ());
	}

	// 204 {}.
	public static void MGameListRequest ()
	{
		send (204, new Dictionary<byte, object> ());
	}

	// 203 {1 game code, 2 room type, 3 type money}.
	public static void MBoardListRequest (GameCode game_id, RoomType room_id, TypeMoney type_money)
	{
		send (203, new Dictionary<byte, object> { { 1, (int)game_id }, { 2, (int)room_id }, { 3, (int)type_money } });
	}

	// 206 {1 long board id, 2 password}.
	public static void MJoinBoard (long board_id, string password)
	{
		send (206, new Dictionary<byte, object> { { 1, board_id }, { 2, password } });
	}

	// 228 {1 game code, 2 type money}; the reply is a board (206).
	public static void MPlay (GameCode game_id, TypeMoney type_money)
	{
		send (228, new Dictionary<byte, object> { { 1, (int)game_id }, { 2, (int)type_money } });
	}

	// 229 {1 game code, 2 room type, 3 type money}.
	public static void MQuickPlay ()
	{
		send (229, new Dictionary<byte, object> {
			{ 1, (int)GameController.CurrentGameId },
			{ 2, (int)GameController.CurrentRoomId },
			{ 3, (int)GameController.TypeMoneyBet }
		});
	}

	// 205 {1 game code, 2 room type, 3 name, 4 type money, 5 bet index, 6 type board}.
	public static void MCreateBoard (string name, TypeMoney type_money, int bet_index, TypeBoard type_board)
	{
		send (205, new Dictionary<byte, object> {
			{ 1, (int)GameController.CurrentGameId },
			{ 2, (int)GameController.CurrentRoomId },
			{ 3, name },
			{ 4, (int)type_money },
			{ 5, bet_index },
			{ 6, (int)type_board }
		});
	}

	// 221 {1 bool exit, 2 bool idle kick}.
	public static void MExitBoardRequest (bool exit, bool idle_kick = false)
	{
		send (221, new Dictionary<byte, object> { { 1, exit }, { 2, idle_kick } });
	}

	// 208 {1 bool}.
	public static void MReady (bool ready)
	{
		send (208, new Dictionary<byte, object> { { 1, ready } });
	}

	// 210, the keys of each game's turn.
	public static void MTurn (Dictionary<byte, object> data)
	{
		send (210, data);
	}

	// 230 {1 setting code, 2 int value}.
	public static void MChangeBoardSetting (BoardSettingCode code, int value)
	{
		send (230, new Dictionary<byte, object> { { 1, (int)code }, { 2, value } });
	}

	// 231 {1 player id}.
	public static void MKickPlayerOutBoard (int player_id)
	{
		send (231, new Dictionary<byte, object> { { 1, player_id } });
	}

	// 232 {1 player id, 2 gift code}.
	public static void MSendGift (int player_id, GiftInBoardCode gift_id)
	{
		send (232, new Dictionary<byte, object> { { 1, player_id }, { 2, (int)gift_id } });
	}

	// 254 {1 name}.
	public static void MSetName (string name)
	{
		send (254, new Dictionary<byte, object> { { 1, name } });
	}

	// 237 {1 bool}.
	public static void MUpdateAlowInvitePlay (bool alow)
	{
		send (237, new Dictionary<byte, object> { { 1, alow } });
	}

	// 226 {1 invite type}.
	public static void MGetPlayerToInvite (InviteToPlayType invite_type)
	{
		send (226, new Dictionary<byte, object> { { 1, (int)invite_type } });
	}

	// 227 {1 int[] player ids}.
	public static void MInviteToPlay (int[] player_ids)
	{
		send (227, new Dictionary<byte, object> { { 1, player_ids } });
	}

	// 243 {1 text}.
	public static void MChat (string text)
	{
		send (243, new Dictionary<byte, object> { { 1, text } });
	}

	// 242 {1 chat state, 2 text}.
	public static void MChatLobby (CurrentStateChat state, string text)
	{
		send (242, new Dictionary<byte, object> { { 1, (int)state }, { 2, text } });
	}

	// 411 {1 player id}.
	public static void MAddFriend (int player_id)
	{
		send (411, new Dictionary<byte, object> { { 1, player_id } });
	}

	// 412 {1 friend id, 2 bool accept}.
	public static void MAcceptOrDenyFriend (int friend_id, bool accept)
	{
		send (412, new Dictionary<byte, object> { { 1, friend_id }, { 2, accept } });
	}

	// 416 {1 friend id}; the reply is that friend's mails (416).
	public static void MSeenMail (int friend_id)
	{
		send (416, new Dictionary<byte, object> { { 1, friend_id } });
	}

	// 415 {1 friend id, 2 text}.
	public static void MSendMailBox (int friend_id, string text)
	{
		send (415, new Dictionary<byte, object> { { 1, friend_id }, { 2, text } });
	}

	// 417 {}.
	public static void MGetListAdvertisement ()
	{
		send (417, new Dictionary<byte, object> ());
	}

	// 420 {}; the replies are 420 and 422.
	public static void MGetOnlineBonus ()
	{
		send (420, new Dictionary<byte, object> ());
	}

	// 419 {1 log code}.
	public static void MUseOnlineBonus (int log_code)
	{
		send (419, new Dictionary<byte, object> { { 1, log_code } });
	}

	// 423 {1 log code}.
	public static void MUseOnlineDayBonus (int log_code)
	{
		send (423, new Dictionary<byte, object> { { 1, log_code } });
	}

	// 418 {1 code}.
	public static void MSendGiftCode (string code)
	{
		send (418, new Dictionary<byte, object> { { 1, code } });
	}

	// 428 {1 card code, 2 card value, 3 number of cards, 4 otp}.
	public static void MCOT (COTItem item)
	{
		send (428, new Dictionary<byte, object> { { 1, item.CardCode }, { 2, item.CardValue }, { 3, item.NumberOfCard }, { 4, item.OTPCode } });
	}

	// 430 {1 receiver id, 2 long zen, 3 reason, 4 otp}.
	public static void MTranferZen (TransferZenItem item)
	{
		send (430, new Dictionary<byte, object> { { 1, item.Id }, { 2, item.Zen }, { 3, item.Reason }, { 4, item.OTPCode } });
	}

	// 700 + kind (0 zen, 1 gold, 2 card) {1 page, 2 page size}; the reply has the same tag.
	public static void M_PMHistoryRequest (int kind, int page, int size)
	{
		send (700 + kind, new Dictionary<byte, object> { { 1, page }, { 2, size } });
	}

	// 426 {1 type money, 2 game code}.
	public static void MJPHistory (TypeMoney type_money, GameCode game_id = GameCode.ALL)
	{
		send (426, new Dictionary<byte, object> { { 1, (int)type_money }, { 2, (int)game_id } });
	}
}
