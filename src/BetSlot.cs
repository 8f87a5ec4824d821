/*
 * One betting square of the Xoc Dia table (XocDiaController.BetSlots[SlotId]). A tap bets the
 * chosen chip's Amount on it; re-bet and double bet last round's and this round's own bet again;
 * all go out as the JSON turn {codeRun: "bet", slotId, amount}, and the dealer's sale and a
 * player's purchase of the square as {codeRun: "sellSlot" / "buySlot", slotId}. The square keeps
 * its total, the local player's bet and last round's, and the chips on it per player, which fly in
 * from the players and back to them, or to the dealer.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Photon.LoadBalancing.ObneLio.Games;
using SimpleJSON;
using UnityEngine;

public class BetSlot : MonoBehaviour
{
    const float FLY_TIME = 0.5f;

    public int SlotId;
    public UILabel lblTotalBet;
    public UILabel lblUserBet;
    public UILabel lblOwnerName;
    public GameObject WinEffect;
    public GameObject SellBtn;
    public GameObject BuyBtn;
    public GameObject ChipPrefab;

    public bool isSold;

    public long Amount { get; set; }
    public int CurrentChipType { get; set; }
    public long MaxBetPerUser { get; set; }
    public long TotalBet { get; private set; }
    public bool noOneBuyThisSlot { get; set; }

    public string SlotOwnerName
    {
        set { lblOwnerName.text = value; }
    }

    private bool slotEnable = true;
    private long userBet;
    private long lastPlayerBet;
    // The chips on the square by the id of the player who put them there (-1: the buyer's).
    private Dictionary<int, List<GameObject>> chips = new Dictionary<int, List<GameObject>>();

    void OnClick()
    {
        XocDiaController board = XocDiaController.Instance;
        if (board.IsBetState() && !board.CurrentPlayerIsDealer())
            bet(Amount);
    }

    public void onSellClick()
    {
        NetworkSender.SendResquest(request("sellSlot"));
        SellBtn.SetActive(false);
    }

    public void onBuyClick()
    {
        NetworkSender.SendResquest(request("buySlot"));
        BuyBtn.SetActive(false);
    }

    void bet(long amount)
    {
        if (!slotEnable || amount <= 0)
            return;
        RequestBase bet = request("bet");
        bet.Data["amount"] = amount.ToString();
        NetworkSender.SendResquest(bet);
        // My chip, in the look of the chip button I chose, flies in from my seat.
        Vector3? from = playerPosition(Mine.Id);
        if (from.HasValue)
            flyIn(from.Value, Mine.Id).GetComponent<UISprite>().spriteName = "chip" + CurrentChipType;
    }

    RequestBase request(string codeRun)
    {
        RequestBase request = new RequestBase();
        request.Data["codeRun"] = codeRun;
        request.Data["slotId"] = new JSONData(SlotId);
        return request;
    }

    public void SetWin(bool win)
    {
        WinEffect.SetActive(win);
    }

    public void SetSlotEnable(bool enable)
    {
        slotEnable = enable;
    }

    public void Reset()
    {
        ClearSlot();
        lastPlayerBet = 0;
        SetWin(false);
    }

    public void ClearSlot()
    {
        foreach (int uid in new List<int>(chips.Keys))
            removeChips(uid, null);
        SetTotalBet(0);
        SetUserBet(0);
        SlotOwnerName = string.Empty;
        isSold = false;
        noOneBuyThisSlot = false;
        DisableBuySellBtn();
    }

    public void SetTotalBet(long total)
    {
        TotalBet = total;
        lblTotalBet.text = AppUtils.FormatMoney(total);
    }

    public void SetUserBet(long bet)
    {
        userBet = bet;
        lblUserBet.text = bet > 0 ? AppUtils.FormatMoney(bet) : string.Empty;
    }

    public long GetUserBetAmount()
    {
        return userBet;
    }

    public long GetLastPlayerBetAmount()
    {
        return slotEnable ? lastPlayerBet : 0;
    }

    public void SavePlayerBetAmount()
    {
        lastPlayerBet = userBet;
    }

    public bool CanRebet()
    {
        return slotEnable && lastPlayerBet > 0;
    }

    public bool IsLessThanMaxPerUser()
    {
        return MaxBetPerUser <= 0 || userBet < MaxBetPerUser;
    }

    public void Rebet()
    {
        bet(lastPlayerBet);
    }

    public void BetX2()
    {
        bet(userBet);
    }

    // A bet already on the square when the table is shown: no flight.
    public void SetBet(int uid, long bet)
    {
        addChip(uid).transform.localPosition = Vector3.zero;
        if (uid == Mine.Id)
            SetUserBet(bet);
    }

    // The balance settles uid's stake on the square at amount: their chips become one.
    public void FakeBalance(int uid, long amount)
    {
        removeChips(uid, null);
        if (amount > 0)
            SetBet(uid, amount);
    }

    public void PlayerBet(Vector3 from, int uid, long amount)
    {
        flyIn(from, uid);
    }

    GameObject flyIn(Vector3 from, int uid)
    {
        GameObject chip = addChip(uid);
        chip.transform.position = from;
        fly(chip, transform.position, false);
        return chip;
    }

    public void PlayerBuySlot(Vector3 from)
    {
        PlayerBet(from, -1, TotalBet);
    }

    public void ReturnChip(int uid)
    {
        removeChips(uid, playerPosition(uid));
        if (uid == Mine.Id)
            SetUserBet(0);
    }

    public void ReturnChipToPlayer()
    {
        foreach (int uid in new List<int>(chips.Keys))
            removeChips(uid, playerPosition(uid));
        SetTotalBet(0);
        SetUserBet(0);
    }

    // A refused bet: the chip that flew in on my tap goes back to my seat.
    public void ReturnRefusedChip()
    {
        List<GameObject> list;
        if (!chips.TryGetValue(Mine.Id, out list))
            return;
        fly(list[list.Count - 1], playerPosition(Mine.Id).Value, true);
        list.RemoveAt(list.Count - 1);
    }

    public void SendAllChipToPlayer(Vector3 to)
    {
        foreach (int uid in new List<int>(chips.Keys))
            removeChips(uid, to);
    }

    public void EnableSellBtn()
    {
        SellBtn.SetActive(true);
    }

    public void EnableBuyBtn()
    {
        BuyBtn.SetActive(true);
    }

    public void DisableBuySellBtn()
    {
        SellBtn.SetActive(false);
        BuyBtn.SetActive(false);
    }

    GameObject addChip(int uid)
    {
        GameObject chip = NGUITools.AddChild(gameObject, ChipPrefab);
        if (!chips.ContainsKey(uid))
            chips[uid] = new List<GameObject>();
        chips[uid].Add(chip);
        return chip;
    }

    // Takes uid's chips off the square, flying them to a position when one is given.
    void removeChips(int uid, Vector3? to)
    {
        List<GameObject> list;
        if (!chips.TryGetValue(uid, out list))
            return;
        chips.Remove(uid);
        foreach (GameObject chip in list)
        {
            if (to.HasValue)
                fly(chip, to.Value, true);
            else
                Destroy(chip);
        }
    }

    Vector3? playerPosition(int uid)
    {
        BasePlayerController player = XocDiaController.Instance.getPlayerById(uid);
        return player != null ? player.Avatar.transform.position : (Vector3?)null;
    }

    void fly(GameObject chip, Vector3 to, bool destroy)
    {
        HOTween.To(chip.transform, FLY_TIME, new TweenParms().Prop("position", to).OnComplete(() =>
        {
            if (destroy)
                Destroy(chip);
        }));
    }
}
