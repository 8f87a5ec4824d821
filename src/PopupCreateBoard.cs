/*
 * Runs the create-board form. OnEnable fills the bet popup from the config list for the current
 * game and room and resets the board type to DEFAULT. The create button validates and trims the
 * name and maps the chosen bet to its index in that same list. It then sends MCreateBoard and
 * closes the popup in the same click. The server's reply text is shown through
 * CreateBoardResponse.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PopupCreateBoard : MonoBehaviour
{
    private TypeBoard TBoard;

    public UIInput inputBoardName;
    public UIPopupList pulValue;

    public UIToggle tglSolo;
    public UIToggle tglDefault;

    public UIButton btnCreateBoard;
    public UIButton btnCancel;
    public UILabel StatusLb;

    private void Awake()
    {
        if (btnCreateBoard != null)
        {
            // The popup closes in the same click even when onCreateBoard returns early because of
            // a bad word.
            EventDelegate.Set(btnCreateBoard.onClick, delegate()
            {
                this.onCreateBoard();
                this.onCancel();
            });
        }
        if (btnCancel != null)
        {
            EventDelegate.Set(btnCancel.onClick, delegate()
            {
                this.onCancel();
            });
        }

        StatusLb.text = string.Empty;
    }

    public void CreateBoardResponse(OperationResponse operation_response)
    {
        // Shows parameter key 1 of the Photon response as a string, prefixed with "* ".
        StatusLb.text = string.Format("* {0}", (string)operation_response[(byte)1]);
    }

    public void setTypeBoardSolo()
    {
        TBoard = TypeBoard.SOLO;
    }

    public void setTypeBoardDefault()
    {
        TBoard = TypeBoard.DEFAULT;
    }

    public void setTypeMoneyZen()
    {
    }

    public void setTypeMoneyCoin(TypeMoney type)
    {
    }

    private void onCreateBoard()
    {
        var boardName = this.inputBoardName.value;

        if (Utils.DetectBadWord(boardName))
        {
            GameController.showToast("Tên bàn không được chứa từ nhạy cảm");
            return;
        }

        // A name longer than 20 characters keeps its first 20 and gains "...", so a 25-character
        // name becomes 23 characters.
        boardName = boardName.Length > 20 ? boardName.Substring(0, 20) + "..." : boardName;
        long liMoneyBet = long.Parse(pulValue.value);
        
        int nMoneyBetIndex = -1;

        var betting = Config.DataConfig.getIdsValue(GameController.CurrentGameId, GameController.CurrentRoomId);
        // The index of the amount in the config list is sent, not the amount. When the value is
        // not found (index -1), nothing is sent.
        nMoneyBetIndex = betting.FindIndex(x => x == liMoneyBet);

        if (nMoneyBetIndex != -1)
        {
            GameController.onLoading(false);
            MessageSender.MCreateBoard(boardName, GameController.TypeMoneyBet, nMoneyBetIndex, TBoard);
        }
    }

    public void onCancel()
    {
        if (GameController.Instance.PopupCreateBoard.gameObject.activeSelf)
        {
            GameController.Instance.PopupCreateBoard.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        StatusLb.text = string.Empty;
        this.pulValue.Clear();
        // The config list must hold at least one value, because entry 0 becomes the default
        // selection.
        List<int> nBetList = Config.DataConfig.getIdsValue(GameController.CurrentGameId, GameController.CurrentRoomId);
        for (int i = 0; i < nBetList.Count; i++){
            pulValue.AddItem(nBetList[i].ToString());
        }
        pulValue.value = nBetList[0].ToString();

        // Each time the popup opens, the default board type is selected, matching TBoard below.
        tglSolo.Set(false, true);
        tglDefault.Set(true, true);

        TBoard = TypeBoard.DEFAULT;
    }
}
