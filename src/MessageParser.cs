/*
 * Routes each server operation response to the client code that handles its tag. parse drops
 * responses whose OperationCode differs from NetworkController.OPERATION_CODE, reads the integer
 * tag through getTag, logs it in debug mode, then walks one if/else chain. In that chain each tag
 * calls a GameController method, the current board, a singleton client, or writes Mine's balances
 * directly. Tags with no branch fall through with no effect. Many branches also call
 * GameController.onLoadComplete after handing off the data, and board-level branches skip their
 * call when no CurrentBoard exists.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using LitJson;
using Assets.Kp.Shop;

public class MessageParser
{
	private static EndCallback rp;
	private static EndCallback rq;

	/// <summary>
	/// Unboxes the parameter stored under NetworkController.TAG_KEY; a direct (int) cast only
	/// succeeds on a boxed int, so a tag sent as any other numeric type throws here.
	/// </summary>
	public static int getTag (OperationResponse opRespond)
	{
		return (int)opRespond [NetworkController.TAG_KEY];
	}

	public static void parse (OperationResponse operation_response)
	{
		// Only responses with this operation code are dispatched; any other response returns
		// before its tag is read.
		if (operation_response.OperationCode != NetworkController.OPERATION_CODE) {
			return;
		}

		int tag = getTag (operation_response);
		if (NetworkController.Instance.isDebug) {
			// printData formats the whole response, so this string is built only while debug mode
			// is on.
			Debug.Log ("Receive tag: " + tag + " " + NetworkController.printData (operation_response));
		}
		// Tags are distinct, so at most one branch runs per response; the order of the chain does
		// not change which handler is picked.
		if (tag == 432) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_GET_DATA_SDK");
			}
			GameController.onLoadSdkDataConfigs (operation_response);
		} else if (tag == 427) {
			// Loading ends first, then the login path is chosen, SDK login when WelsaLinSdk
			// reports EnableSDK and the plain LOGIN screen otherwise, and only after that is any
			// open popup closed.
			GameController.onLoadComplete ();
			if (WelsaLinSdk.Instance.EnableSDK)
				GameController.Instance.onLoginSDK (); else
				GameController.Instance.setScreen (ScreenCode.LOGIN);
			GameController.Instance.OnClosePopupEvent ();
		} else if (tag == 209) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_DATA_CONFIGS");
			}
			GameController.onLoadDataConfigs (operation_response);
		} else if (tag == 201) {
			GameController.Instance.onLoginResponse (operation_response);
		} else if (tag == 204) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_GAME_LIST");
			}
			GameController.Instance.onGameListResponse (operation_response);
			GameController.onLoadComplete ();
		} else if (tag == 410) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_NOTIFICATION");
			}
			Notification.GetInstance ().GotResponse (operation_response);
			GameController.onLoadComplete ();
		} else if (tag == 203) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_BOARD_LIST");
			}
			GameController.Instance.onBoardListResponse (operation_response);
			GameController.onLoadComplete ();
		} else if (tag == 206) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_BOARD_INFOS_RESPONSE");
			}
			GameController.Instance.onBoardInfosResponse (operation_response);
			GameController.onLoadComplete ();
		} else if (tag == 207) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_ANOTHER_PLAYER_JOIN_BOARD");
			}
			// Board events that arrive while no board is current are dropped, not queued; every
			// CurrentBoard branch below uses the same null guard.
			if (GameController.CurrentBoard != null) {
				GameController.CurrentBoard.onAnotherPlayerJoinBoard (operation_response);
			}
		} else if (tag == 208) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_READY");
			}
			// Parameter 1 is the player number and parameter 2 the ready flag; both are unboxed
			// directly, so they must arrive as int and bool.
			int playerNo = (int)operation_response [(byte)1];
			bool is_ready = (bool)operation_response [(byte)2];
			if (GameController.CurrentBoard != null) {
				GameController.CurrentBoard.onPlayerReady (playerNo, is_ready);
			}
		} else if (tag == 215) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_START_GAME");
			}
			if (GameController.CurrentBoard != null) {
				GameController.CurrentBoard.onStartGame (operation_response);
			}
		} else if (tag == 210) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_TURN");
			}
			if (GameController.CurrentBoard != null) {
				GameController.CurrentBoard.onTurn (operation_response);
			}
		}
		else if (tag == 600) {
			if (NetworkController.Instance.isDebug)
			{
				Debug.Log ("UpdateMoneyPoker");
			}
			// Overwrites both balances on Mine without any player number, unlike tag 214, which
			// passes one to Mine.setBalance.
			Mine.Zen = (long)operation_response [(byte)1];
			Mine.Gold = (long)operation_response [(byte)2];
		} else if (tag == 216) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_END_GAME");
			}
			if (GameController.CurrentBoard != null) {
				GameController.CurrentBoard.onBaseEndGame (operation_response);
			}
		} else if (tag == 222) {
			string message = (string)operation_response [(byte)1];
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_TOAST " + message);
			}
			// As in the other branches that show a message, loading is ended before the toast
			// appears.
			GameController.onLoadComplete ();
			GameController.showToast (message);
		} else if (tag == 434) {
			string title = (string)operation_response [(byte)1];
			string message = (string)operation_response [(byte)2];
			string url = (string)operation_response [(byte)3];
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_DIALOG " + title + "; " + message + "; " + url);
			}
			// Parameter 4 is optional: when it is missing, or its value cannot be unboxed as int,
			// the dialog falls back to InfoOnly. An int that matches none of the four actions
			// checked below shows no dialog at all.
			DialogAction action = DialogAction.InfoOnly;
			if (operation_response.Parameters.ContainsKey ((byte)4)) {
				try {
					action = (DialogAction)(int)operation_response [(byte)4];
				} catch {
					action = DialogAction.InfoOnly;
				}
			}
			if (action == DialogAction.InfoOnly) {
				GameController.showInfo (message, title, url);
			} else if (action == DialogAction.OpenUrl) {
				// With a null or empty url the confirm gets a null callback, so confirming does
				// nothing; otherwise confirming opens the url captured by this closure.
				GameController.showConfirm (false, message, string.IsNullOrEmpty (url) ? null : delegate() {
					Application.OpenURL (url);
				}, null, title);
			} else if (action == DialogAction.QuitBoard) {
				// The popup check runs when the user confirms, not when the dialog opens, so
				// leaving the board is skipped if any of these four popups is visible at that
				// moment.
				GameController.showConfirm (false, message, delegate() {
					//exit board
					if (!GameController.Instance.PopupPlayerInfosInboard.gameObject.activeSelf
						&& !GameController.Instance.PopupSettings.gameObject.activeSelf
						&& !GameController.Instance.PopupSlider.gameObject.activeSelf
						&& !GameController.Instance.PopupInviteToPlay.gameObject.activeSelf) {
						GeneralBoardController.GetInstance ().onBackClick ();
					}
				}, null, title);
			} else if (action == DialogAction.QuitGame) {
				// Application.Quit is ignored inside the Unity editor, so this only ends a built
				// player.
				GameController.showConfirm (false, message, delegate() {
					//quit game
					Application.Quit ();
				}, null, title);
			}
		} else if (tag == 405) {
			string message = (string)operation_response [(byte)1];
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_CONFIRM " + message);
			}
			GameController.onLoadComplete ();
			GameController.showConfirm2 (false, message, null, null);
		} else if (tag == 213) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_MESSAGE");
			}
			string message = (string)operation_response [(byte)1];
			string title = string.Empty;
			// The title is optional; without parameter 2 the message is shown with an empty title.
			if (operation_response.Parameters.ContainsKey ((byte)2)) {
				title = (string)operation_response [(byte)2];
			}
			GameController.onLoadComplete ();
			GameController.showMessage (message, title);
		} else if (tag == 221) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_EXIT_BOARD_RESPONSE");
			}
			if (GameController.CurrentBoard != null) {
				GameController.CurrentBoard.onExitBoardResponse (operation_response);
			}
		} else if (tag == 223) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_ANOTHER_PLAYER_EXIT_BOARD");
			}
			if (GameController.CurrentBoard != null) {
				GameController.CurrentBoard.onAnotherPlayerExitBoard (operation_response);
			}
		} else if (tag == 225) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_SET_BOARD_OWNER");
			}
			// onSetOwner is always called with true from this branch, with the player number read
			// from parameter 1.
			int playerNo = (int)operation_response [(byte)1];
			if (GameController.CurrentBoard != null) {
				GameController.CurrentBoard.onSetOwner (playerNo, true);
			}
		} else if (tag == 220) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_BILLING_CARD_RESPONSE");
			}
		} else if (tag == 236) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_UPDATE_ROOM_STATUS");
			}
			GameController.Instance.onUpdateRoomStatus (operation_response);
		} else if (tag == 235) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_UPDATE_BOARD_STATUS");
			}
			GameController.Instance.onUpdateBoardStatus (operation_response);
		} else if (tag == 226) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_GET_PLAYER_TO_INVITE_RESPONSE");
			}
			GameController.Instance.onGetPlayerToInviteResponse (operation_response);
		} else if (tag == 227) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_INVITE_TO_PLAY");
			}
			GameController.Instance.onInviteToPlay (operation_response);
		} else if (tag == 229) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_QUICK_PLAY_RESPONSE");
			}
			GameController.Instance.onQuickPlayResponse (operation_response);
			GameController.onLoadComplete ();
		} else if (tag == 230) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_CHANGE_BOARD_SETTING_RESPONSE");
			}
			if (GameController.CurrentBoard != null) {
				GameController.CurrentBoard.onChangeBoardSettingResponse (operation_response);
			}
			GameController.onLoadComplete ();
		} else if (tag == 243) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_CHAT_RESPONSE");
			}
			// Both chat branches read their payload from parameter 2, not 1; the lobby branch
			// passes it on as a JSON string.
			string message = (string)operation_response [(byte)2];
			GameController.Instance.onChatAllResponse (message);
			GameController.onLoadComplete ();
		} else if (tag == 242) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_CHAT_LOBBY_RESPONSE");
			}
			string json = (string)operation_response [(byte)2];
			GameController.Instance.onChatLobbyResponse (json);
			GameController.onLoadComplete ();
		} else if (tag == 233) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_LOGOUT_RESPONSE");
			}
			// Only drops the connection; unlike tag 431, no user data is cleared and no flag is
			// set.
			PhotonNetwork.Disconnect ();
		} else if (tag == 244) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_UPDATE_USER_INFOS_RESPONSE");
			}
			GameController.Instance.onUpdateUserInfosResponse (operation_response);
			GameController.onLoadComplete ();
		} else if (tag == 214) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_UPDATE_BALANCE");
			}
			// Zen, gold and player number come from parameters 1, 2 and 3 and must be boxed as
			// long, long and int, or the casts throw.
			long zen = (long)operation_response [(byte)1];
			long gold = (long)operation_response [(byte)2];
			int playerNo = (int)operation_response [(byte)3];
			Mine.setBalance (zen, gold, playerNo);
		} else if (tag == 234) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_PROMOTION_RESPONSE");
			}
			GameController.Instance.onPromotionResponse (operation_response);
		} else if (tag == 238) {
			string message = (string)operation_response [(byte)1];
			int rotation = (int)operation_response [(byte)2];
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_TOP_MESSAGE: " + message);
			}
			GameController.Instance.onTopMessage (message, rotation);
		} else if (tag == 217) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_TOP_BALANCE_RESPONSE");
			}
			GameController.Instance.onTopBalanceResponse (operation_response);
		} else if (tag == 218) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_TOP_ACHIEVEMENT_RESPONSE");
			}
			GameController.Instance.onTopAchievementResponse (operation_response);
		} else if (tag == 254) {
			if (NetworkController.Instance.isDebug) {
				Debug.Log ("S_SET_NAME");
			}
			GameController.Instance.onSetNameComplete (operation_response);
		}
		#region For Active 
		else if (tag == 402) {
			// These four tags hand the whole response to a singleton fetched by GetInstance; no
			// debug logging or onLoadComplete call happens for them.
			Ranking.GetInstance ().GotResponse (operation_response);
		} else if (tag == 404) {
			ShopClient.GetInstance ().GotResponse (operation_response);
		} else if (tag == 406) {
			GiftEventClient.GetInstance ().GotResponse (operation_response);
		} else if (tag == 407) {
			Distributor.GetInstance ().GotResponse (operation_response);
		}
		#endregion
		else if (tag == 205) {
			// The create-board popup receives the response directly, and loading ends afterwards.
			GameController.Instance.PopupCreateBoard.CreateBoardResponse (operation_response);
			GameController.onLoadComplete ();
		} else if (tag == 411) {
			// Nothing happens unless parameter 1 is present; then parameter 1 is an int type and
			// parameter 2 a JSON string, both passed to addFriendResponse.
			if (operation_response.Parameters.ContainsKey ((byte)1)) {
				int type = (int)operation_response [(byte)1];
				string json = (string)operation_response [(byte)2];
				GameController.Instance.addFriendResponse (type, json);
			}
		} else if (tag == 413) {
			GameController.Instance.onReceiveNewMailBox (operation_response);
		} else if (tag == 414) {
			GameController.Instance.onGetListFriend (operation_response);
		} else if (tag == 415) {
			GameController.Instance.onReceiveMailBox (operation_response);
		} else if (tag == 416) {
			GameController.Instance.onReceiveDetailMail (operation_response);
		} else if (tag == 417) {
			GameController.Instance.onReceiveAds (operation_response);
		} else if (tag == 418) {
			GameController.Instance.onValidationGiftCode (operation_response);
		} else if (tag == 420) {
			GameController.Instance.onResponseOnlineBonus (operation_response);
		} else if (tag == 422) {
			GameController.Instance.onResponseOnlineDayBonus (operation_response);
		} else if (tag == 424) {
			GameController.Instance.winJackPot (operation_response);
		} else if (tag == 700) {
			GameController.Instance.makeZenHistory (operation_response);
		} else if (tag == 701) {
			GameController.Instance.makeGoldHistory (operation_response);
		} else if (tag == 702) {
			GameController.Instance.makeChangeCardHistory (operation_response);
		} else if (tag == 425) {
			GameController.Instance.onTimePhienResponse (operation_response);
		} else if (tag == 426) {
			GameController.Instance.showJPHistory (operation_response);
		} else if (tag == 429) {
			GameController.Instance.showEffectReceiveBonus ();
		} else if (tag == 431) {
			Debug.Log ("S_ANOTHER_LOGGED");
			// The flag is set before user data is cleared and the connection dropped, so it is
			// already true when Disconnect runs.
			NetworkController.isLoggedByAnother = true;
			Mine.clearUserInfor ();
			PhotonNetwork.Disconnect ();
		}
	}


}
