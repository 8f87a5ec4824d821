/*
 * The Mini Poker game as MiniGameManager sees it (IGame): it answers the replies of its game code
 * and sends the spins. MiniPokerManager on the same object is the view: the reels, the result, the
 * balance. Replies: 450 join ([1] int money type, [2] long pool, [3] long round), 451 spin result
 * ([1] int[5] cards, [2] int TypeMiniPoker, [3] long prize, [4] long pool, [5] long Zen, [6] long
 * Gold, [7] long round, [8] long jackpot won, optional), 452 pool update ([1] int money type, [2]
 * long pool), 453 currency switched ([1] long pool, [2] int money type, [3] long balance), 454
 * refused spin ([1] text), 462 history and 463 ranking ([2] rows).
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
using UnityEngine;

public class MiniPokerController : MonoBehaviour, IGame
{
    // isRoll: a spin is on its way; isRollAndAuto: auto play goes on after the spin.
    public enum statusRoll
    {
        none,
        isRoll,
        isRollAndAuto
    }

    public static MiniPokerController Instance;
    public RankMiniPoker rank;
    public TypeMoney curentTypeMoney = TypeMoney.Zen;

    private statusRoll status = statusRoll.none;

    public int Code { get; set; }
    public string Name { get; set; }
    public bool Enable { get; set; }
    public int Sort { get; set; }
    public string Icon { get; set; }

    // Saved shown, the board hides until its join (450), as the slot machine does.
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void setStatus(statusRoll status)
    {
        this.status = status;
    }

    public statusRoll getStatus()
    {
        return status;
    }

    // Sends a spin at the bet level whose toggle is on (the first when none is).
    public void btQuay()
    {
        if (status == statusRoll.isRoll)
            return;
        if (status == statusRoll.none)
            status = statusRoll.isRoll;
        MiniPokerManager view = MiniPokerManager.Instance;
        int betIndex = 0;
        for (int i = 0; i < view.listBtSelectMoney.Length; i++)
        {
            if (view.listBtSelectMoney[i].GetComponent<UIToggle>().value)
                betIndex = i;
        }
        view.btQuay.enabled = false;
        view.startQuay = true;
        MiniGameManager.SendMessage(new Dictionary<byte, object>()
        {
            { (byte)PARAM.GAME_ID, Code },
            { (byte)PARAM.SUB_OP, MiniPokerTag.M_QUAY_MINI_POKER },
            { (byte)PARAM.TYPE_MONEY, curentTypeMoney },
            { (byte)2, betIndex }
        });
    }

    // The currency button: switches Zen and Gold (453) when no spin or auto run is on.
    public void btChangeTypeMoney()
    {
        if (status != statusRoll.none)
            return;
        MiniGameManager.SendMessage(new Dictionary<byte, object>()
        {
            { (byte)PARAM.GAME_ID, Code },
            { (byte)PARAM.SUB_OP, MiniPokerTag.M_TYPE_MONEY },
            { (byte)PARAM.TYPE_MONEY, curentTypeMoney }
        });
    }

    public void OnEvent(EventData photonEvent)
    {
    }

    public void OnOperationResponse(int subOperationCode, OperationResponse operationResponse)
    {
        MiniPokerManager view = MiniPokerManager.Instance;
        switch (subOperationCode)
        {
            case MiniPokerTag.S_PLAYER_JOIN_MINI_POKER:
                foreach (IGame game in MiniGameManager.Instance.Games.Values)
                {
                    if (game.Code != Code)
                        game.OnCloseGame();
                }
                gameObject.SetActive(true);
                view = MiniPokerManager.Instance;
                gameObject.transform.localPosition = Vector3.zero;
                status = statusRoll.none;
                setTypeMoney((TypeMoney)(int)operationResponse[(byte)1]);
                view.txTongQuy.text = AppUtils.FormatMoney((long)operationResponse[(byte)2]);
                view.txPhien.text = Localization.Get("phien_") + (long)operationResponse[(byte)3];
                view.btQuay.enabled = true;
                MiniGameManager.Instance.MiniGameObject.showBoard((GameCode)Code);
                view.tutorial.StartTutorial();
                GameController.onLoadComplete();
                break;
            case MiniPokerTag.S_RESULT_QUAY_MINI_POKER:
                long jackpot = 0;
                if (operationResponse.Parameters.ContainsKey(8))
                    jackpot = (long)operationResponse[(byte)8];
                view.txPhien.text = Localization.Get("phien_") + (long)operationResponse[(byte)7];
                view.startResult((int[])operationResponse[(byte)1], (TypeMiniPoker)(int)operationResponse[(byte)2],
                    (long)operationResponse[(byte)3], AppUtils.FormatMoney((long)operationResponse[(byte)4]),
                    (long)operationResponse[(byte)5], (long)operationResponse[(byte)6], jackpot);
                break;
            case MiniPokerTag.S_UPDATE_QUY_THUONG:
                if ((TypeMoney)(int)operationResponse[(byte)1] == curentTypeMoney)
                    view.txTongQuy.text = AppUtils.FormatMoney((long)operationResponse[(byte)2]);
                break;
            case MiniPokerTag.S_RESULT_FAILE:
                status = statusRoll.none;
                view.startQuay = false;
                view.btQuay.enabled = true;
                view.setBetEnabled(true);
                GameController.showToast((string)operationResponse[(byte)1]);
                break;
            case MiniPokerTag.S_CHANGE_TYPE_MONEY:
                TypeMoney type = (TypeMoney)(int)operationResponse[(byte)2];
                if (type == TypeMoney.Gold)
                    Mine.Gold = (long)operationResponse[(byte)3];
                else
                    Mine.Zen = (long)operationResponse[(byte)3];
                view.txTongQuy.text = AppUtils.FormatMoney((long)operationResponse[(byte)1]);
                setTypeMoney(type);
                break;
            case MiniPokerTag.S_HISTORY:
                view.onInfoResponse(operationResponse);
                break;
            case MiniPokerTag.S_RANKING:
                rank.loadItemsRank((object[][])operationResponse[(byte)2]);
                GameController.onLoadComplete();
                break;
        }
    }

    void setTypeMoney(TypeMoney type)
    {
        curentTypeMoney = type;
        string sprite = type == TypeMoney.Gold ? "gold" : "zen1";
        MiniPokerManager view = MiniPokerManager.Instance;
        view.sprBtTypeMoney.spriteName = sprite;
        view.PrizeMoneyIcon.spriteName = sprite;
        view.txMoney.text = AppUtils.FormatMoney(type == TypeMoney.Gold ? Mine.Gold : Mine.Zen, true);
    }

    // During auto play the game keeps running off screen; otherwise it closes.
    public void OnCloseGame()
    {
        if (!gameObject.activeSelf)
            return;
        if (status == statusRoll.isRollAndAuto)
        {
            gameObject.transform.localPosition = new Vector3(10000, 10000, 0);
        }
        else
        {
            gameObject.SetActive(false);
            status = statusRoll.none;
        }
        PanelMiniGame.Instance.hideMark();
    }
}
