/*
 * Drives the mini poker reel view: startResult starts one HieuUngQuay coroutine per column with
 * the server's card index for that column. Each coroutine slides its sprites downward and moves
 * any sprite that drops below -150 back to the top, until its stop time runs out and the result
 * card lands at 0. The shared count tracks how many columns have landed. The fifth column to land
 * restores the spin status, shows the winnings and any jackpot effect, writes the new balances,
 * and then either spins again after 2 seconds in auto mode or re-enables the spin button. The
 * manager also fills the history list from server replies, opens the ranking popup, and keeps the
 * balance label in sync through Mine events that it subscribes to while enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using Mit.Collection;

public class MiniPokerManager : MonoBehaviour
{
    /// <summary>
    /// Number of columns that have landed in the current spin. HieuUngQuay finishes the round when
    /// it reaches 5 and then resets it, and resetMiniPoker also zeroes it.
    /// </summary>
    private int count =0;
    public static MiniPokerManager Instance;
    public UILabel txToast;
    public UILabel txTongQuy;
    public UILabel txMoney;
    public UILabel txPhien;
    public UILabel txAuto;
    public UIButton bt1, bt2, bt3,btQuay, btTypeMoney;
    public UISprite sprBtTypeMoney, PrizeMoneyIcon;

    public UIButton btnRanking;
    public UIButton btnInformation;
    public UIButton btnHelp;
    public List<GameObject> listItemTextPlus = new List<GameObject>();

    public UISprite[] listSprCard;
    public UISprite[] listCardView1;
    public UISprite[] listCardView2;
    public UISprite[] listCardView3;
    public UISprite[] listCardView4;
    public UISprite[] listCardView5;

    /// <summary>
    /// Built in Start from the five listCardView fields in order, so column i is paired with
    /// cards[i] and quayListCard[i] in startResult.
    /// </summary>
    private List<UISprite[]> listCardView = new List<UISprite[]>();
    
    /// <summary>
    /// Sprite names for the 52 cards, with four consecutive entries per rank; a card index from the
    /// server (0 to 51) selects the entry directly.
    /// </summary>
    public string[] listNameCard = {"1_bich", "1_chuon", "1_ro", "1_co", "2_bich", "2_chuon", "2_ro", "2_co", "3_bich", "3_chuon", "3_ro", "3_co", "4_bich", "4_chuon", "4_ro", "4_co", "5_bich", "5_chuon", "5_ro", "5_co", "6_bich", "6_chuon", "6_ro", "6_co", "7_bich", "7_chuon", "7_ro", "7_co", "8_bich", "8_chuon", "8_ro", "8_co", "9_bich", "9_chuon", "9_ro", "9_co", "10_bich", "10_chuon", "10_ro", "10_co", "j_bich", "j_chuon", "j_ro", "j_co", "q_bich", "q_chuon", "q_ro", "q_co", "k_bich", "k_chuon", "k_ro", "k_co" };

    public UIButton[] listBtSelectMoney;
    public UILabel[] listLableValueMoney;
    public GameObject listTextPlusMoney, itemPlusMoney;

    public bool startQuay;
    public GameObject objAuto, objTutorial;
    public LinearTutorial tutorial;
    
    /// <summary>
    /// These five are added to quayListCard in Start before any coroutine is assigned, so that list
    /// begins as five null slots that startResult overwrites.
    /// </summary>
    public Coroutine quayListCard1 { get; set; }
    public Coroutine quayListCard2 { get; set; }
    public Coroutine quayListCard3 { get; set; }
    public Coroutine quayListCard4 { get; set; }
    public Coroutine quayListCard5 { get; set; }
    public List<Coroutine> quayListCard { get; set; }
    public Coroutine moveResultCard { get; set; }
    public UISprite sprBgRoll;
    // The history list: one itemHistory row per round of reply 462.
    public UIGrid gridHistory;
    public GameObject itemHistory;
    private List<itemHistoryMiniPoker> listItemHistory = new List<itemHistoryMiniPoker>();
    // Use this for initialization
    void Awake()
    {
        // Set in Awake so other scripts can reach the manager before any Start runs. NGUI's
        // EventDelegate.Set replaces any onClick handlers already on the ranking button.
        Instance = this;
        EventDelegate.Set(this.btnRanking.onClick, () => { this.onRankingButtonClick(); });
    }

    private void OnBalanceChangeMiniPoker()
    {
        // Shows Gold or Zen depending on the controller's current money type; only the Zen amount
        // is formatted with the extra true flag.
        this.txMoney.text = MiniPokerController.Instance.curentTypeMoney == TypeMoney.Gold
            ? AppUtils.FormatMoney(Mine.Gold)
            : AppUtils.FormatMoney(Mine.Zen, true);
    }
    void Start () {
        //Khởi tạo và tạo view cho quay mini poker
        quayListCard = new List<Coroutine>();
        // The order of these Adds matters, because list index i is the column index used by
        // startResult and HieuUngQuay.
        quayListCard.Add(quayListCard1);
        quayListCard.Add(quayListCard2);
        quayListCard.Add(quayListCard3);
        quayListCard.Add(quayListCard4);
        quayListCard.Add(quayListCard5);
        listCardView.Add(listCardView1);
        listCardView.Add(listCardView2);
        listCardView.Add(listCardView3);
        listCardView.Add(listCardView4);
        listCardView.Add(listCardView5);
        // Gives every card sprite a random face so the reels are not blank before the first spin.
        for (int row = 0; row < listCardView.Count; row++)
        {
            var listVesSpr = listCardView[row];
            for (int item = 0; item < listVesSpr.Length; item++)
            {
                int rd = Utils.getRandom(0, this.listNameCard.Length);
                listVesSpr[item].spriteName = listNameCard[rd];
            }
        }
	}
    void OnEnable() {
        // Subscribed while enabled and removed in OnDisable, so a disabled manager gets no balance
        // callbacks and no handler is left on Mine's static events.
        Mine.OnZenChange += OnBalanceChangeMiniPoker;
        Mine.OnGoldChange += OnBalanceChangeMiniPoker;
    }
    void OnDisable() {
        Mine.OnZenChange -= OnBalanceChangeMiniPoker;
        Mine.OnGoldChange -= OnBalanceChangeMiniPoker;
    }
    public void startResult(int[] cards, TypeMiniPoker type, long valueThuong, string txTongQuy,long moneyZen, long moneyGold, long anQuyThuong = 0)
    {
        for (int i = 0; i < quayListCard.Count; i++)
        {
            // Each column stops later than the previous one: timeStop is 1, 1.2, 1.4, 1.6 and 1.8,
            // so column 0 stops after about 50 passes and column 4 after about 90. The cor
            // argument is read before the assignment, so it carries that column's coroutine from
            // the previous spin (null on the first spin). cards needs at least one entry per
            // column.
            quayListCard[i] = StartCoroutine(HieuUngQuay(60f, listCardView[i], 1f + i * 0.2f, cards[i], quayListCard[i], type, valueThuong, txTongQuy, moneyZen, moneyGold, anQuyThuong));
        }
    }
    public void btShowTutorial()
    {
        objTutorial.SetActive(true);
    }
    public void btColseTutorial()
    {
        objTutorial.SetActive(false);
    }
    public void btCloseMiniPoker()
    {
        MiniPokerController.Instance.OnCloseGame();
    }
    public IEnumerator changeSprBgRoll(UISprite spr)
    {
        // Cycles den1 to den4 with 0.2 s steps while startQuay is true; den4 stays up for a single
        // frame before den1 returns. The loop ends once the fifth column clears startQuay.
        while (startQuay)
        {
            spr.spriteName = "den1";

            yield return new WaitForSeconds(0.2f);
            spr.spriteName = "den2";

            yield return new WaitForSeconds(0.2f);
            spr.spriteName = "den3";

            yield return new WaitForSeconds(0.2f);
            spr.spriteName = "den4";


            yield return 0;
        }
    }
    /// <summary>
    /// Puts the spin status back to none, unlocks the bet toggles, and lays out each column with
    /// item 0 at 150, item 1 at 0 and item 2 at -150, so the middle sprite sits at the landing
    /// position.
    /// </summary>
    public void resetMiniPoker() {
        MiniPokerController.Instance.setStatus(MiniPokerController.statusRoll.none);
        setBetEnabled(true);
        count = 0;
        for (int row = 0; row < listCardView.Count; row++)
        {
            for (int item = 0; item < listCardView[row].Length; item++)
            {
                listCardView[row][item].bottomAnchor.absolute = 150 - item*150;
                listCardView[row][item].topAnchor.absolute = 150 - item * 150;
            }
        }
    }
    /// <summary>
    /// Animates one column. Each pass of the loop recycles at most one sprite, moves every sprite
    /// down by speed, checks whether the selected card has landed, waits about one frame and lowers
    /// the remaining time. The column's sprite array needs at least three entries, because indices
    /// 0 to 2 are addressed directly.
    /// </summary>
    public IEnumerator HieuUngQuay(float speed,UISprite[] listSpr,float timeStop,int valueCard, Coroutine cor, TypeMiniPoker type, long valueThuong, string TongQuy, long moneyZen, long moneyGold, long anQuyThuong= 0)
    {

        float _speed = speed;
        bool stop = false;
        bool start = true;
        float time = timeStop;
        bool selectCard = false;
        int hightCard = 150;
        int index = -1;
        int indexCardSelect = -1;
        // lan dau tien chia vi tri va the bai
        for (int i = 0; i < listSpr.Length; i++)
        {
            index++;
            index = index % 52;
            listSpr[i].spriteName = this.listNameCard[index];
            listSpr[i].bottomAnchor.absolute = hightCard * i;
            listSpr[i].topAnchor.absolute = hightCard * i;
        }
        while (start)
        {
            //chia vi tri: neu pan position < -150 thi chia vi tri cho the
            for (int i = 0; i < listSpr.Length; i++)
            {
                // With a speed of 60, positions run 0/150/300 → -60/90/240 → -120/30/180 →
                // -180/-30/120. On the next pass sprite 0 is below -150, so it jumps to 120+150 =
                // 270, above sprite 2. The break means only one sprite is moved per pass.
                if (listSpr[i].bottomAnchor.absolute < -150)
                {
                    index = Utils.getRandom(0, this.listNameCard.Length);
                    listSpr[i].spriteName = this.listNameCard[index];
                    // After stop is set, the next sprite to wrap to the top takes the result card,
                    // and that sprite is the one that lands.
                    if (stop && selectCard == false)
                    {
                        listSpr[i].spriteName = this.listNameCard[valueCard];
                        selectCard = true;
                        indexCardSelect = i;
                    }
                    if (i == 0)
                    {
                        // The sprite above sprite k is always (k+1) mod 3. Each branch places the
                        // wrapped sprite 150 above its neighbour and restacks the remaining sprite
                        // 150 below that neighbour.
                        listSpr[0].bottomAnchor.absolute = listSpr[2].bottomAnchor.absolute + 150;
                        listSpr[0].topAnchor.absolute = listSpr[2].topAnchor.absolute + 150;
                        listSpr[1].bottomAnchor.absolute = listSpr[2].bottomAnchor.absolute - 150;
                        listSpr[1].topAnchor.absolute = listSpr[2].topAnchor.absolute - 150;
                        break;
                    }

                    if (i == 1)
                    {
                        listSpr[1].bottomAnchor.absolute = listSpr[0].bottomAnchor.absolute + 150;
                        listSpr[1].topAnchor.absolute = listSpr[0].topAnchor.absolute + 150;
                        listSpr[2].bottomAnchor.absolute = listSpr[0].bottomAnchor.absolute - 150;
                        listSpr[2].topAnchor.absolute = listSpr[0].topAnchor.absolute - 150;
                        break;
                    }

                    if (i == 2)
                    {
                        listSpr[2].bottomAnchor.absolute = listSpr[1].bottomAnchor.absolute + 150;
                        listSpr[2].topAnchor.absolute = listSpr[1].topAnchor.absolute + 150;
                        listSpr[0].bottomAnchor.absolute = listSpr[1].bottomAnchor.absolute - 150;
                        listSpr[0].topAnchor.absolute = listSpr[1].topAnchor.absolute - 150;
                        break;
                    }
                }
            }
            //di chuyen the
            for (int i = 0; i < listSpr.Length; i++)
            {
                if (start)
                {
                    listSpr[i].bottomAnchor.absolute -= (int)_speed;
                    listSpr[i].topAnchor.absolute -= (int)_speed;
                }
            }

            //neu da san sang dung, cho the ve vi tri 0
            if (selectCard && listSpr[indexCardSelect].bottomAnchor.absolute <= 0)
            {
                listSpr[indexCardSelect].bottomAnchor.absolute = 0;
                listSpr[indexCardSelect].topAnchor.absolute = 0;
                // Neighbours are placed using the same cyclic order as the wrap step: (k+1) mod 3
                // at 150 above, and the remaining sprite at -150 below.
                if (indexCardSelect == 0)
                {
                    listSpr[1].bottomAnchor.absolute = 150;
                    listSpr[1].topAnchor.absolute = 150;
                    listSpr[2].bottomAnchor.absolute = -150;
                    listSpr[2].topAnchor.absolute = -150;
                }
                if (indexCardSelect == 1)
                {
                    listSpr[2].bottomAnchor.absolute = 150;
                    listSpr[2].topAnchor.absolute = 150;
                    listSpr[0].bottomAnchor.absolute = -150;
                    listSpr[0].topAnchor.absolute = -150;
                }
                if (indexCardSelect == 2)
                {
                    listSpr[0].bottomAnchor.absolute = 150;
                    listSpr[0].topAnchor.absolute = 150;
                    listSpr[1].bottomAnchor.absolute = -150;
                    listSpr[1].topAnchor.absolute = -150;
                }
                // count is shared by the five column coroutines, so only the fifth one to land
                // runs the end-of-round block.
                count++;
                if(count == 5)
                {
                    startQuay = false;
                    // When the auto toggle is on, the status becomes isRollAndAuto and the bet
                    // toggles stay locked; otherwise the status returns to none and betting is
                    // unlocked.
                    if (objAuto.gameObject.GetComponent<UIToggle>().value)
                    {
                        MiniPokerController.Instance.setStatus(MiniPokerController.statusRoll.isRollAndAuto);
                        setBetEnabled(false);
                    }
                    else
                    {
                        MiniPokerController.Instance.setStatus(MiniPokerController.statusRoll.none);
                        setBetEnabled(true);
                    }
                    count = 0;
                    ShowResult(type,valueThuong,TongQuy);

                    if (anQuyThuong > 0) {
                        GameController.Instance.JackpotWinEffect.Show(anQuyThuong);
                    }

                    // The balances sent with the result are written only once all five columns
                    // have landed.
                    Mine.Zen = moneyZen;
                    Mine.Gold = moneyGold;
                    if (objAuto.GetComponent<UIToggle>().value)
                    {

                        // In auto mode this coroutine waits 2 s and then asks the controller for
                        // the next spin, before it finishes its own loop.
                        yield return new WaitForSeconds(2f);
                        MiniPokerController.Instance.btQuay();
                    }
                    else
                    {
                        btQuay.enabled = true;
                    }
                }

                // Clearing start ends the loop after this pass's wait and time update. The
                // StopCoroutine call then stops this column's coroutine from the previous spin.
                start = false;
                if (cor != null)
                    StopCoroutine(cor);

            }
            // The tiny wait yields roughly one frame per pass, so speed is measured in units per
            // frame and the spin length depends on frame rate.
            yield return new WaitForSeconds(0.000001f);

            // time drops by 0.02 per pass no matter how much real time has passed, so a timeStop
            // of 1 sets stop after 50 passes.
            time -= 0.02f;
            if (time <= 0)
            {
                stop = true;
            }
        }
    }
    // The bet toggles: locked during an auto run.
    public void setBetEnabled(bool on)
    {
        // Both the UIButton and its UIToggle are switched, so the selected bet cannot change while
        // they are locked.
        for (int i = 0; i < this.listBtSelectMoney.Length; i++)
        {
            this.listBtSelectMoney[i].enabled = on;
            this.listBtSelectMoney[i].GetComponent<UIToggle>().enabled = on;
        }
    }
    public void onChangeStatusAuto()
    {
    }
    /// <summary>
    /// Pools the floating "+money" labels: it reuses the first inactive label, or creates a new one
    /// named after the new pool size (the fourth becomes textPlusMoney4).
    /// </summary>
    public void showTextPlusMoney(string conten)
    {
        GameObject temp = null;
        for (int i = 0; i < this.listItemTextPlus.Count; i++)
        {
            if (!listItemTextPlus[i].active)
            {
                temp = listItemTextPlus[i];
                break;
            }
        }
        if (temp == null)
        {
            temp = Instantiate(itemPlusMoney) as GameObject;
            temp.name = "textPlusMoney" + (listItemTextPlus.Count + 1).ToString();
            // In Unity, assigning transform.parent keeps the world transform, so localScale is
            // reset afterwards to keep the clone at the parent's scale.
            temp.transform.parent = listTextPlusMoney.transform;
            temp.transform.localScale = Vector3.one;
            temp.SetActive(true);
            temp.GetComponent<UILabel>().text = conten;
            listItemTextPlus.Add(temp);
        }
        else
        {
            temp.SetActive(true);
            temp.GetComponent<UILabel>().text = conten;
        }
    }
    public void ShowResult(TypeMiniPoker type, long valueThuong, string TongQuy)
    {
        // The "+" popup appears only for positive winnings; the total jackpot label is always
        // updated.
        if (valueThuong > 0)
        {
            showTextPlusMoney("+" + AppUtils.FormatMoney(valueThuong,true));
        }
        this.txTongQuy.text = TongQuy;
    }
    public void onRankingButtonClick() {
        MiniPokerController.Instance.rank.show();
    }
    public void onRankingResponse(OperationResponse operationResponse) {
        if (operationResponse.Parameters.ContainsKey((byte)2)) {
            // Each reply row is read as [rank, display name, win value]. The casts need exactly
            // int, string and long boxed values, or they throw InvalidCastException.
            object[][] data = (object[][])operationResponse[(byte)2];

            List<MiniPoKerDataRanking> dataList = new List<MiniPoKerDataRanking>();
            for (int i = 0; i < data.Length; i++)
            {
                MiniPoKerDataRanking dataItem = new MiniPoKerDataRanking();
                dataItem.Rank = (int)data[i][0];
                dataItem.DisplayName = (string)data[i][1];
                dataItem.WinValue = (long)data[i][2];
                dataList.Add(dataItem);
            }
        }
        // Runs whether or not the reply contains key 2.
        GameController.onLoadComplete();
    }

    public void onInfoButtonClick() {

        // Requests the history for the current game and money type, with the player id under key
        // 2, and shows the loading indicator that onInfoResponse clears.
        MiniGameManager.SendMessage(new Dictionary<byte, object>()
        {
            { (byte)PARAM.GAME_ID, MiniPokerController.Instance.Code },
            { (byte)PARAM.SUB_OP, MiniPokerTag.M_HISTORY },
            { (byte)PARAM.TYPE_MONEY, MiniPokerController.Instance.curentTypeMoney },
            { (byte)2, Mine.Id }
        });
        GameController.onLoading(true);
    }

    public void onInfoResponse(OperationResponse operationResponse) {
        if (operationResponse.Parameters.ContainsKey((byte)2))
        {
            object[][] data = (object[][])operationResponse[(byte)2];
            for (int i = 0; i < data.Length; i++)
            {
                // Row widgets are pooled. With 3 existing rows and 5 reply rows, 2 more are added;
                // with 2 reply rows, the third existing row is hidden by the next loop.
                if (listItemHistory.Count <= i)
                    listItemHistory.Add(NGUITools.AddChild(gridHistory.gameObject, itemHistory).GetComponent<itemHistoryMiniPoker>());
                listItemHistory[i].loadData(data[i]);
            }
            for (int i = data.Length; i < listItemHistory.Count; i++)
                listItemHistory[i].gameObject.SetActive(false);
            gridHistory.Reposition();
        }
        GameController.onLoadComplete();
    }

    public void onHelpButtonClick()
    {
      
    }
}
/// <summary>
/// Operation codes for mini poker messages; history (462), ranking (463) and jackpot (464) each use
/// the same value for both the request and the reply.
/// </summary>
public class MiniPokerTag
{

    /// <summary>
    /// TAG INPUT / OUTPUT
    /// </summary>
    public const int S_PLAYER_JOIN_MINI_POKER = 450;
    public const int S_RESULT_QUAY_MINI_POKER = 451;
    public const int S_UPDATE_QUY_THUONG = 452;
    public const int S_CHANGE_TYPE_MONEY = 453;
    public const int S_RESULT_FAILE = 454;
    public const int M_QUAY_MINI_POKER = 460;
    public const int M_TYPE_MONEY = 461;

    /// <summary>
    /// History
    /// </summary>
    public const int M_HISTORY = 462;
    public const int S_HISTORY = 462;

    /// <summary>
    /// Ranking
    /// </summary>
    public const int M_RANKING = 463;
    public const int S_RANKING = 463;
    public const int S_JACKPOT = 464;
    public const int M_JACKPOT = 464;
}
