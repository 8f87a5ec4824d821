/*
 * Edits the current board's bet and maximum player count. show() opens only when
 * GameController.CurrentBoard exists. It lists player counts from 2 to the game's MaxPlayerInBoard
 * and preselects the board's current values, fixing the count at 2 in the TRIEU_PHU room.
 * onAcceptClick parses the bet, closes the popup and sends one MChangeBoardSetting message per
 * changed value, so nothing is sent when both are unchanged. Escape closes the popup from Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupBoardSetting : MonoBehaviour
{
    public UIPopupList PopupListNumberPlayer;
    public UIInput inputBoardBet;

    [HideInInspector]
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
            this.gameObject.SetActive(false);
    }

    public void show()
    {
        if (GameController.CurrentBoard != null)
        {
            this.gameObject.SetActive(true);
            List<string> numberPlayers = new List<string>();
            // For example, MaxPlayerInBoard 4 gives the choices 2, 3 and 4; a maximum below 2
            // leaves the list empty.
            for (int i = 2; i <= GameController.CurrentGame.MaxPlayerInBoard; i++)
            {
                numberPlayers.Add(i.ToString());
            }
            PopupListNumberPlayer.items = numberPlayers;

            if (GameController.CurrentRoomId == RoomType.TRIEU_PHU)
            {
                //Trieu Phu la 2 nguoi choi
                PopupListNumberPlayer.value = "2";
                //Khong cho thay doi
                PopupListNumberPlayer.enabled = false;
            }
            else
            {
                PopupListNumberPlayer.value = GameController.CurrentBoard.MaxPlayer.ToString();
                PopupListNumberPlayer.enabled = true;
            }

            inputBoardBet.value = GameController.CurrentBoard.Bet.ToString();
        }
    }

    public void onCloseClick()
    {
        this.gameObject.SetActive(false);
    }

    public void onAcceptClick()
    {
        if (GameController.CurrentBoard != null)
        {
            int inputBoardBetValue;
            // A non-numeric or out-of-range bet shows a toast, keeps the popup open, and sends
            // neither setting.
            if (!int.TryParse(inputBoardBet.value, out inputBoardBetValue))
            {
                GameController.showToast("Mức cược không hợp lệ");
                return;
            }
            this.gameObject.SetActive(false);
            // The values show() puts into this list are numeric strings, so the parse succeeds for
            // them.
            int numberPlayerPopup = int.Parse(PopupListNumberPlayer.value);

            long old_bet = GameController.CurrentBoard.Bet;
            int old_max_player = GameController.CurrentBoard.MaxPlayer;

            // Compares against the board's current values. For example, an unchanged bet of 1000
            // with players changed from 4 to 3 sends only the MAX_PLAYER change.
            if (inputBoardBetValue == old_bet && numberPlayerPopup == old_max_player)
                return;
            if (inputBoardBetValue != old_bet)
                MessageSender.MChangeBoardSetting(BoardSettingCode.BET, inputBoardBetValue);
            if (numberPlayerPopup != old_max_player)
                MessageSender.MChangeBoardSetting(BoardSettingCode.MAX_PLAYER, numberPlayerPopup);
        }
    }
}
