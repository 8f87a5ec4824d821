/*
 * Runs the main reel screen of the slot game. It turns server responses into UI state and sends
 * spin and currency-change requests through MiniGameManager.SendMessage. A spin starts in Roll,
 * which toggles auto mode and calls RollRequest; RollRequest sets the static locked flag and
 * isRolling. RollResponseHandler stores the reels, win, free spins and balances, and FindMatch
 * later applies them, highlights winning lines and chains the next auto spin. The shared fields
 * isAuto, isRolling, countAuto, maxAuto, selectAuto and freeRoll decide which controls work, and
 * reset and restartStatus return them to idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
using Holoville.HOTween;
using ExitGames.Client.Photon;

 /// <summary>
 /// Implements IGame, so the game manager can route responses to it by Code and close it through
 /// OnCloseGame.
 /// </summary>
 public class SlotMachine : MonoBehaviour, IGame
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static SlotMachine Instance;
    /// <summary>
    /// Static, so it is shared by every instance. RollRequest sets it when a spin is sent, and a
    /// roll, error or 501 response clears it. Roll and RollRequest do nothing while it is set, and
    /// RepeatAction keeps highlighting while it is set.
    /// </summary>
    public static bool locked = false;
    /// <summary>
    /// Reel columns of the last spin. RollResponseHandler rebuilds it from response parameter 1 as
    /// a new list each time.
    /// </summary>
    public static List<int[]> RolledItem = new List<int[]>();
    public UISprite PrizeMoneyIcon;
    public UIPanel slotMachinePanel;
    public GameObject history;
    public GameObject itemHistory;
    public GameObject scrollviewHistory;
    public List<itemHistory> listItemHistory;
    public SlotRanking slotRanking;
    public HistoryJPSlot historyJackPot;
    public UILabel MoneyLb;
    public bool AutoPlayMiniSlotMachine = false;
    /// <summary>
    /// Free spins gained by the last spin, as computed in RollResponseHandler. FindMatch shows it
    /// as "+N Free" when it is positive.
    /// </summary>
    public long deltaFreeRoll;
    public LinearTutorial tutorial;
    /// <summary>
    /// Sent with every spin request as parameter 4. Only the SelectScactter handlers set it, to 3,
    /// 4, 5 or 0.
    /// </summary>
    public int num_scacctter;
    /// <summary>
    /// Sent with every spin request as parameter 5. Only the SelectBonus handlers set it, to 3, 4,
    /// 5 or 0.
    /// </summary>
    public int num_bonnus;
    public UISprite sprTypeMoney;

    public GameObject objGameMain;

    public DragBtRoll dragBtRoll;
    public UILabel txFreeRoll;
    public UILabel txPhienId;
    public UILabel txQuyThuong;
    public UIButton btSpin;
    public UIButton btPlusLine;
    public UIButton btMinusLine;
    public UIButton btPlusBet;
    public UIButton btMinusBet;
    public UIButton btMaxBet;
    public GameObject listTextPlusMoney;
    public GameObject itemPlusMoney;
    /// <summary>
    /// True during an auto run. Roll sets it when an auto count has been picked. It is cleared by
    /// reset, by restartStatus, by pressing Roll again, or by a bonus result.
    /// </summary>
    public bool isAuto;
    private int curentType = -1;

    /// <summary>
    /// The object deactivates itself at once, so OnEnable and Start first run when the object is
    /// activated, which onJoinSlotMachine does.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
        slotMachinePanel = gameObject.GetComponent<UIPanel>();
    }

    /// <summary>
    /// Subscribed in OnEnable to both currency events. Whichever event fired, it shows the balance
    /// of the currency currently selected.
    /// </summary>
    private void OnBalanceChangeSlot()
    {
        MoneyLb.text = typeMoneyRoll == TypeMoney.Gold ? AppUtils.FormatMoney(Mine.Gold) : AppUtils.FormatMoney(Mine.Zen);
    }

    public void onBackClick()
    {
        // Drops the panel depth below the other NGUI panels instead of deactivating the object,
        // then returns to the game list.
        this.slotMachinePanel.depth = -100;
        GameController.Instance.setScreen(ScreenCode.LIST_MINI_GAMES);
    }

    public int Code { get; set; }
    public string Name { get; set; }
    public bool Enable { get; set; }
    /// <summary>
    /// The getter always returns the same sprite name, and assignments are ignored.
    /// </summary>
    public string Icon
    {
        get { return "icon_game_phom"; }
        set { }
    }


    public void OnEvent(EventData photonEvent)
    {
    }

    /// <summary>
    /// Each SelectScactter handler stores one fixed value (3, 4, 5 or 0) in num_scacctter. The
    /// SelectBonus handlers below do the same for num_bonnus.
    /// </summary>
    public void SelectScactter1()
    {
        num_scacctter = 3;
    }

    public void SelectScactter2()
    {
        num_scacctter = 4;
    }

    public void SelectScactter3()
    {
        num_scacctter = 5;
    }

    public void SelectScactter4()
    {
        num_scacctter = 0;
    }

    public void SelectBonus1()
    {
        num_bonnus = 3;
    }

    public void SelectBonus2()
    {
        num_bonnus = 4;
    }

    public void SelectBonus3()
    {
        num_bonnus = 5;
    }

    public void SelectBonus4()
    {
        num_bonnus = 0;
    }

    /// <summary>
    /// Fills the history list from the rows of a 512 response. It reuses pooled itemHistory rows
    /// and creates new ones only when more rows arrive than the pool holds.
    /// </summary>
    public void showHistory(object[][] listContentHistory)
    {
        // New rows are laid out from the top, starting at y = 180 and moving down in 60-unit
        // steps. Row 3 lands at y = 0 and row 5 at y = -120.
        float spaceBetweenH = (float) 0.0;
        float maxValueYH = (float) 180.0;
        float hightItemH = (float) 60.0;
        // Every pooled row is hidden first, so rows left over from a longer earlier list do not
        // stay visible.
        for (int i = 0; i < listItemHistory.Count; i++)
        {
            listItemHistory[i].gameObject.SetActive(false);
        }
        // On an empty list every row stays hidden and the history panel is not activated.
        if (listContentHistory.Length > 0)
        {
            history.SetActive(true);
            for (int i = 0; i < listContentHistory.Length; i++)
            {
                if (i < listItemHistory.Count)
                {
                    listItemHistory[i].ShowItemHistory(listContentHistory[i]);
                    // Odd rows get their background sprite, which gives alternating stripes.
                    if (i % 2 != 0)
                    {
                        listItemHistory[i].GetComponent<UISprite>().enabled = true;
                    }
                    else
                    {
                        listItemHistory[i].GetComponent<UISprite>().enabled = false;
                    }
                }
                else
                {
                    // Only rows created here are positioned. A pooled row keeps the position it
                    // got when it was created at the same index.
                    GameObject itemh = (GameObject) GameObject.Instantiate(itemHistory);
                    itemh.transform.parent = scrollviewHistory.transform;
                    itemh.transform.localScale = Vector3.one;
                    itemh.transform.localPosition = new Vector3((float) 0.0, maxValueYH - i*(hightItemH + spaceBetweenH),
                        (float) 0.0);
                    itemHistory iteHis = itemh.GetComponent<itemHistory>();
                    listItemHistory.Add(iteHis);
                    if (i % 2 != 0)
                    {
                        itemh.GetComponent<UISprite>().enabled = true;
                    }
                    else
                    {
                        itemh.GetComponent<UISprite>().enabled = false;
                    }
                    iteHis.ShowItemHistory(listContentHistory[i]);
                }
            }
        }
    }

    
    /// <summary>
    /// Clears the spin flags and the static lock without touching the UI. reset is the counterpart
    /// that also restores the buttons, and the two are called together on join, on a currency
    /// change and on close.
    /// </summary>
    public void restartStatus()
    {
        isAuto = false;
        isRolling = false;
        statusBonus = false;
        countAuto = 0;
        maxAuto = 1;
        locked = false;
    }

    /// <summary>
    /// Handles server replies by sub-operation code. Every branch reads parameters by fixed keys,
    /// so a missing key or a value of another type throws at the cast.
    /// </summary>
    public void OnOperationResponse(int subOperationCode, OperationResponse operationResponse)
    {
        switch (subOperationCode)
        {
            case 301:
                // Joining this game first closes every other registered game, so only one mini
                // game board is open at a time.
                foreach (IGame game in MiniGameManager.Instance.Games.Values)
                {
                    if (game.Code != this.Code)
                    {
                        game.OnCloseGame();
                    }
                }
                // State is cleared before onJoinSlotMachine runs, because that method may start
                // spinning at once.
                restartStatus();
                reset();
                onJoinSlotMachine(operationResponse);
                gameObject.transform.localScale = new Vector3((float)1.0, (float)1.0, (float)1.0);
                MiniGameManager.Instance.MiniGameObject.GetComponent<PanelMiniGame>().showBoard((GameCode) Code);
                tutorial.StartTutorial();
                GameController.onLoadComplete();
                break;
            // Reply to the spin request, which RollRequest sends with sub-operation 1.
            case 1:
                RollResponseHandler(operationResponse);
                break;
            case 0:
                ErrorResponseHandler(operationResponse);
                break;
            case 601:
                reset();
                break;
            // Releases the spin lock, shows the server's text from key 1 and returns everything to
            // idle, which also ends any auto run.
            case 501:
                locked = false;
                string msgError = (string)operationResponse.Parameters[1];
                GameController.showToast(msgError);
                restartStatus();
                reset();
                break;

                
            // Both codes hand the whole response to MiniSlotMachineManager. Code 490 makes its
            // object visible first.
            case 490:
                objMiniSlotMachine.SetActive(true);
                MiniSlotMachineManager.Instance.createMiniSlotMachine(operationResponse);
                break;

            case 491:
                MiniSlotMachineManager.Instance.openBoxMSM(operationResponse);
                break;

            case 502:
                onUpdateQuyThuong(operationResponse);
                GameController.onLoadComplete();
                break;
            // Reply to btChangeTypeMoney. Key 2 holds the new currency, key 3 its balance and key
            // 1 the new quyThuong value. The icons switch, and the matching Mine balance is
            // overwritten.
            case 500:
                restartStatus();
                reset();
                typeMoneyRoll = (TypeMoney)(int)operationResponse.Parameters[2];
                long balance = (long)operationResponse.Parameters[3];
                long quyThuong = (long)operationResponse.Parameters[1];
                moneySlotMachine = balance;
                txQuyThuong.text = AppUtils.FormatMoney(quyThuong);
                if (typeMoneyRoll != TypeMoney.Zen)
                {
                    PrizeMoneyIcon.spriteName = "gold";
                    sprTypeMoney.spriteName = "gold";
                    sprTypeMoney.gameObject.GetComponent<UIButton>().normalSprite = "gold";
                    Mine.Gold = balance;
                }
                else
                {
                    PrizeMoneyIcon.spriteName = "zen1";
                    sprTypeMoney.gameObject.GetComponent<UIButton>().normalSprite = "zen1";
                    sprTypeMoney.spriteName = "zen1";
                    Mine.Zen = balance;
                }
                break;
            case 512:
                // The history payload is optional. Without key 2 the list is left as it was, but
                // the loading indicator is still cleared.
                if (operationResponse.Parameters.ContainsKey(2))
                {
                    object[][] listContentHistory = (object[][])operationResponse.Parameters[2];
                    showHistory(listContentHistory);
                }
                GameController.onLoadComplete();
                break;
            case 513:
                object[][] listContentRank = (object[][])operationResponse.Parameters[2];
                slotRanking.loadItemsRank(listContentRank);
                GameController.onLoadComplete();
                break;
            case 514:
                object[][] listJackPotHistory = (object[][])operationResponse.Parameters[2];
                historyJackPot.loadItemsJackPot(listJackPotHistory);
                GameController.onLoadComplete();
                break;
        }
    }

    /// <summary>
    /// Currency used for spins and for the balance display. It is set on join and after a currency
    /// change, and sent with each spin request.
    /// </summary>
    public TypeMoney typeMoneyRoll { get; set; }
    /// <summary>
    /// Set from each spin result. When true, FindMatch stops auto play and opens the bonus game.
    /// </summary>
    private bool statusBonus { get; set; }

    public long nhanGiaiThuong { get; set; }

    public long tongThuong { get; set; }
    public long phienId { get; set; }

    /// <summary>
    /// With free spins left, no balance check is made. Otherwise the selected balance must be
    /// positive and at least totalBet. For example, 1,500 Zen against a total bet of 2,000 shows
    /// the not-enough message and calls reset, which also ends auto play.
    /// </summary>
    public bool checkCanRoll()
    {
        if (freeRoll <= 0)
        {
            if (typeMoneyRoll == TypeMoney.Zen)
            {
                if (Mine.Zen <= 0)
                {
                    GameController.showToast(Localization.Get("out_of_zen"));
                    reset();
                    return false;
                }
                else if (Mine.Zen < totalBet)
                {
                    GameController.showToast(Localization.Get("not_enough_zen_to_spin"));
                    
                    reset();
                    return false;
                }
            }
            else if (typeMoneyRoll == TypeMoney.Gold)
            {
                if (Mine.Gold <= 0)
                {
                    GameController.showToast(Localization.Get("out_of_gold"));
                    reset();
                    return false;
                }
                else if (Mine.Gold < totalBet)
                {
                    GameController.showToast(Localization.Get("not_enough_gold_to_spin"));
                    reset();
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the screen to idle: ends auto mode, relabels the spin button, and unticks and
    /// re-enables the auto choices. Bet and line buttons are unlocked only when no free spins
    /// remain.
    /// </summary>
    public void reset()
    {


        isAuto = false;
        btSpin.enabled = true;
        countAuto = 0;
        selectAuto = false;
        btSpin.GetComponent<UILabel>().text = Localization.Get("spin");
        isRolling = false;
        maxAuto = 1;
        openSelectAuto();
        if (freeRoll <= 0)
        {
            setStatusBtUnder(true);
        }

    }

    /// <summary>
    /// Disables the auto-count toggles while a spin or run is active.
    /// </summary>
    public void lockSelectAuto()
    {
        for (int i = 0; i < btSelectAutos.Length; i++)
        {
            btSelectAutos[i].GetComponent<UIToggle>().enabled = false;
            btSelectAutos[i].enabled = false;
        }
    }
    /// <summary>
    /// Unticks each auto-count toggle before enabling it, so a new run needs a fresh choice.
    /// selectAuto is cleared separately by reset.
    /// </summary>
    public void openSelectAuto()
    {
        for (int i = 0; i < btSelectAutos.Length; i++)
        {
            btSelectAutos[i].GetComponent<UIToggle>().Set(false);
            btSelectAutos[i].GetComponent<UIToggle>().enabled = true;
            btSelectAutos[i].enabled = true;
        }
    }

    /// <summary>
    /// Switches the bet, line and max-bet buttons together with their toggles. It also switches the
    /// collider of the lines label, so tapping the label is blocked too.
    /// </summary>
    public void setStatusBtUnder(bool status)
    {
        btMaxBet.enabled = status;
        btMinusBet.enabled = status;
        btPlusBet.enabled = status;
        btMinusLine.enabled = status;
        btPlusLine.enabled = status;
        lanesLabel.GetComponent<BoxCollider>().enabled = status;

        btMinusBet.GetComponent<UIToggle>().enabled = status;
        btPlusBet.GetComponent<UIToggle>().enabled = status;
        btMinusLine.GetComponent<UIToggle>().enabled = status;
        btPlusLine.GetComponent<UIToggle>().enabled = status;
    }

    public List<GameObject> listItemTextPlus = new List<GameObject>();
    /// <summary>
    /// Shows a floating win text. It reuses the first inactive pooled label, or creates a new one
    /// under listTextPlusMoney and adds it to the pool when every label is active.
    /// </summary>
    public void showTextPlusMoney(string conten)
    {
        GameObject itemTextPlurse = null;
        for(int i=0 ;i<listItemTextPlus.Count;i++){
            if(listItemTextPlus[i].active ==false){
                itemTextPlurse=listItemTextPlus[i];
                break;
            }
        }
        if (itemTextPlurse == null)
        {
            itemTextPlurse = (GameObject)GameObject.Instantiate(itemPlusMoney);
            itemTextPlurse.name = "textPlusMoney" + (listItemTextPlus.Count + 1);
            itemTextPlurse.transform.parent = listTextPlusMoney.transform;
            itemTextPlurse.transform.localScale = Vector3.one;
            itemTextPlurse.SetActive(true);
            itemTextPlurse.GetComponent<UILabel>().text = conten;
            listItemTextPlus.Add(itemTextPlurse);
        }
        else
        {
            itemTextPlurse.SetActive(true);
            itemTextPlurse.GetComponent<UILabel>().text = conten;
        }

    }

    public void btCloseSlotMachine()
    {
        OnCloseGame();
    }
    /// <summary>
    /// Refused during an auto run, while a spin is in flight, or while free spins remain. Otherwise
    /// it sends sub-operation 500 with the current currency, and the new currency is applied only
    /// when the 500 reply arrives.
    /// </summary>
    public void btChangeTypeMoney()
    {
        if (isAuto)
        {
            GameController.showToast(Localization.Get("cannot_change_while_spin"));
        }
        else if (isRolling)
        {
            GameController.showToast(Localization.Get("cannot_act_while_spin"));
        }
        else if (freeRoll > 0)
        {
            GameController.showToast(Localization.Get("still_have_free"));
        }
        else
        {
            MiniGameManager.SendMessage(new Dictionary<byte, object>()
        {{(byte)PARAM.GAME_ID, Code}, {(byte)PARAM.SUB_OP, 500}, {(byte)PARAM.TYPE_MONEY, typeMoneyRoll}}
        );
           
        }
        
    }
    

    public void onJoinSlotMachine(OperationResponse operationResponse)
    {
        // Key 2 decides the view. When it is true the mini slot machine takes over and the main
        // reels stay hidden; otherwise the main game is restored from keys 1, 4, 24 and 25 and the
        // currency-specific keys.
        bool isPlayMSM = (bool)operationResponse.Parameters[2];
        gameObject.SetActive(true);
        txPhienId.text = Localization.Get("phien_") +  ((long)operationResponse.Parameters[3]).ToString();
        if (isPlayMSM)//ở mini slot machine
        {
            objGameMain.SetActive(false);
            objMiniSlotMachine.SetActive(true);
            objMiniSlotMachine.GetComponent<MiniSlotMachineManager>().joinMiniSlotMachine(operationResponse);

        }
        else
        {
            objGameMain.SetActive(true);
            btSpin.enabled = true;
            if (objMiniSlotMachine.active == true)
            {
                objMiniSlotMachine.SetActive(false);
            }
            TypeMoney typeMoney = (TypeMoney)(int)operationResponse.Parameters[1];
            typeMoneyRoll = typeMoney;
            objMiniSlotMachine.SetActive(false);
            freeRoll = (int) operationResponse.Parameters[4];
            int newBetIndex = (int) operationResponse.Parameters[24];
            int newlane = (int) operationResponse.Parameters[25];
            lanes = newlane;
            lanesLabel.GetComponent<UIInput>().value = Localization.Get("line_") + lanes;
            // The server's bet index is adopted only while free spins remain; otherwise the
            // locally chosen betIndex is kept.
            if (freeRoll > 0)
            {
                betIndex = newBetIndex;
                setStatusBtUnder(false);
            }


            txFreeRoll.text = Localization.Get("free_round_") + freeRoll;

            // Zen reads keys 5 and 7, and gold reads keys 6 and 8.
            if (typeMoney == TypeMoney.Zen)
            {
                PrizeMoneyIcon.spriteName = "zen1";
                sprTypeMoney.spriteName = "zen1";
                sprTypeMoney.gameObject.GetComponent<UIButton>().normalSprite = "zen1";
                quyThuong = (long) operationResponse.Parameters[5];
                moneySlotMachine = (long) operationResponse.Parameters[7];
                Mine.Zen = moneySlotMachine;
            }
            else
            {
                PrizeMoneyIcon.spriteName = "gold";
                sprTypeMoney.spriteName = "gold";
                sprTypeMoney.gameObject.GetComponent<UIButton>().normalSprite = "gold";
                quyThuong = (long) operationResponse.Parameters[6];
                moneySlotMachine = (long) operationResponse.Parameters[8];
                Mine.Gold = moneySlotMachine;
            }
            txQuyThuong.text = AppUtils.FormatMoney(quyThuong);
            // Recomputes totalBet from the new line count and bet index, so checkCanRoll compares
            // against current values.
            UpdateTotalBet();
        }
        // With AutoPlayMiniSlotMachine set, an unlimited run (maxAuto -1) starts right after
        // joining. AutoBonus must run before Roll so that selectAuto is already true.
        if (AutoPlayMiniSlotMachine)
        {
            AutoBonus();
            Roll();
        }
    }

    /// <summary>
    /// Remaining free spins as last sent by the server. While it is positive, checkCanRoll skips
    /// the balance check and the bet controls stay locked.
    /// </summary>
    public int freeRoll { get; set; }
    public int Sort { get; set; }

    public GameObject objMiniSlotMachine;
    /// <summary>
    /// Handler of the spin button, which works as a toggle. Pressed during an auto run with no
    /// request outstanding, it only stops the run. Otherwise it locks the controls and sends a
    /// spin, switching auto mode on first if an auto count was picked. Ignored while the static
    /// lock is held.
    /// </summary>
    public virtual void Roll()
    {


        if (!locked)
        {
            // Old win marks and the line highlight are cleared before anything else, including
            // when an auto run is being stopped.
            ClearChoice();
            ClearHighlight();

            if (this.isAuto)
            {
                this.isAuto = false;
                this.btSpin.GetComponent<UILabel>().text = Localization.Get("spin");
                this.selectAuto = false;
                this.maxAuto = 1;
                countAuto = 0;
                openSelectAuto();
                if (freeRoll <= 0)
                {
                    setStatusBtUnder(true);
                }
            }
            else
            {
                lockSelectAuto();
                setStatusBtUnder(false);
                if (!this.isRolling)
                {
                    if (selectAuto)
                    {
                        this.isAuto = true;
                        this.btSpin.GetComponent<UILabel>().text = Localization.Get("stop");

                        RollRequest();
                    }
                    else
                    {
                        RollRequest();
                    }

                }
                else
                {
                    GameController.showToast(Localization.Get("cannot_act_while_spin"));
                }


            }

        }
    }

    /// <summary>
    /// Win of the last spin, taken from response key 2 and shown by FindMatch.
    /// </summary>
    private long totalWinValue = 0;
    /// <summary>
    /// Also the entry point for every later auto spin. The balance check runs first. Then the
    /// locked and isRolling guard makes sure only one request is outstanding, and dragBtRoll.Roll
    /// is called before the message is sent.
    /// </summary>
    public void RollRequest()
    {

        if (!checkCanRoll())
            return;
        if (!locked && !isRolling)
        {
            dragBtRoll.Roll();
            this.isRolling = true;
            locked = true;
            // Key 102 addresses this game by Code. Key 103 carries sub-operation 1, the code whose
            // reply OnOperationResponse passes to RollResponseHandler.
            MiniGameManager.SendMessage(new Dictionary<byte, object>() {
                {(byte)PARAM.GAME_ID, Code},
                {(byte)PARAM.SUB_OP, 1},
                {1, betIndex},
                {2, lanes},
                {3, typeMoneyRoll},
                {4, num_scacctter },
                {5, num_bonnus },
            });
        }
    }

    /// <summary>
    /// Updates for the other currency are dropped. For the selected currency, Zen reads key 2 and
    /// gold reads key 1.
    /// </summary>
    public void onUpdateQuyThuong(OperationResponse operationResponse)
    {
        TypeMoney type = (TypeMoney)(int) operationResponse.Parameters[3];
        if (type == typeMoneyRoll)
        {
            if (type == TypeMoney.Zen)
            {
                this.quyThuong = (long) operationResponse.Parameters[2];
            }
            else
            {
                this.quyThuong = (long) operationResponse.Parameters[1];
            }
            txQuyThuong.text = AppUtils.FormatMoney(quyThuong);
        }
    }

    /// <summary>
    /// Stores everything the spin result carries but shows little of it. Labels, win text, the
    /// final balance and the auto continuation are left to FindMatch, and each Line is told of the
    /// result at the end through onRollResponse.
    /// </summary>
    protected virtual void RollResponseHandler(OperationResponse operationResponse)
    {
        totalWinEndFree = 0;
        deltaFreeRoll = 0;
        statusEndFreeRoll = false;
        // The lock is released as soon as the result arrives, but isRolling stays true until
        // FindMatch, so RollRequest still refuses a new spin until then.
        locked = false;
        int[][] rolledItem = (int[][]) operationResponse.Parameters[1];
        totalWinValue = (long) operationResponse.Parameters[2];
        int i_newFreeRoll = (int) operationResponse.Parameters[3];
        // For example, with freeRoll 3 and 5 reported, the delta is 5 - 3 = 2. Because the earlier
        // count was positive, one is added, giving 3, and FindMatch shows "+3 Free".
        deltaFreeRoll = i_newFreeRoll - freeRoll;

        if (this.freeRoll > 0)
        {
            deltaFreeRoll++;
        }

        freeRoll = i_newFreeRoll;
        TypeMoney typeMoney = (TypeMoney)(int) operationResponse.Parameters[4];
        phienId = (long) operationResponse.Parameters[5];
        this.bingoList = new List<int>((int[]) operationResponse.Parameters[6]);
        this.typeList = new List<int>((int[]) operationResponse.Parameters[7]);
        this.countList = new List<int>((int[]) operationResponse.Parameters[8]);
        // Mine is updated right away from key 11 (Zen) or key 12 (gold). moneySlotMachine, from
        // key 13 or 14, is held back and written to Mine by FindMatch, so the balance can change
        // twice in one spin.
        if (typeMoney == TypeMoney.Zen)
        {
            quyThuong = (long) operationResponse.Parameters[10];
            moneySlotMachine = (long) operationResponse.Parameters[13];
             Mine.Zen = (long) operationResponse.Parameters[11];
        }
        else
        {
            quyThuong = (long) operationResponse.Parameters[9];
            moneySlotMachine =  (long) operationResponse.Parameters[14];
             Mine.Gold =(long) operationResponse.Parameters[12];
        }

        int newBetIndex = (int) operationResponse.Parameters[15];
        int newlane = (int) operationResponse.Parameters[16];
        // A new list is built rather than cleared, so anyone still holding the previous RolledItem
        // keeps the old reels.
        RolledItem = new List<int[]>();
        foreach(int[] ite in rolledItem)
            RolledItem.Add(ite);
        statusEndFreeRoll = (bool) operationResponse.Parameters[22];
        totalWinEndFree = (long) operationResponse.Parameters[21];
        WinQuyThuong = 0;
        // Key 25 is optional. Without it WinQuyThuong stays 0 and FindMatch does not show
        // JackpotWinEffect.
        if (operationResponse.Parameters.ContainsKey(25))
        {
            WinQuyThuong = (long) operationResponse.Parameters[25];
        }

        // The server's bet index and line count replace the local choice after every spin.
        betIndex = newBetIndex;
        lanes = newlane;
        lanesLabel.GetComponent<UIInput>().value = Localization.Get("line_") + lanes;
        UpdateTotalBet();

        // Remaining free spins lock the bet controls. reset unlocks them once freeRoll reaches
        // zero.
        if (freeRoll > 0)
        {
            setStatusBtUnder(false);
        }

        txPhienId.text = Localization.Get("phien_") + phienId;
        // Keys 18 to 20 are read only when key 17 is true. Otherwise solanmoMSM, tongThuong and
        // nhanGiaiThuong keep their old values.
        statusBonus = (bool) operationResponse.Parameters[17];
        if (statusBonus)
        {
            solanmoMSM = (int) operationResponse.Parameters[18];
            tongThuong = (long) operationResponse.Parameters[19];
            nhanGiaiThuong = (long) operationResponse.Parameters[20];
        }


        foreach (Line line in this.listLine)
        {
            line.onRollResponse();
        }

    }

    /// <summary>
    /// Releases the spin lock, returns the controls to idle and shows the error text from key 1.
    /// </summary>
    protected virtual void ErrorResponseHandler(OperationResponse operationResponse)
    {
        locked = false;
        reset();
        string errors = (string)operationResponse[1];
        GameController.showToast(errors);
    }




    public Camera cameraEffectLine;



    public long quyThuong;
    public long moneySlotMachine;
    public int solanmoMSM;
    public int countAuto;
    public bool isRolling;


    /// <summary>
    /// Labels are set up before the reels are built. Start runs on the first activation, after
    /// Awake has deactivated the object.
    /// </summary>
    void Start()
    {

        InitLabels();
        InitArena();

    }

    void OnDisable()
    {
        Mine.OnZenChange -= OnBalanceChangeSlot;
        Mine.OnGoldChange -= OnBalanceChangeSlot;
    }

    /// <summary>
    /// Every activation re-subscribes the balance handler and clears all spin state, so reopening
    /// the game never resumes an old run. OnDisable removes the handlers again.
    /// </summary>
    void OnEnable()
    {
        Mine.OnZenChange += OnBalanceChangeSlot;
        Mine.OnGoldChange += OnBalanceChangeSlot;
        restartStatus();
        reset();
    }

    /// <summary>
    /// Waits dTime seconds and then runs callback. FindMatch uses it to space auto spins one second
    /// apart.
    /// </summary>
    public IEnumerator DelayAction(float dTime, Action callback)
    {
        yield return new WaitForSeconds(dTime);
        callback();
    }

    /// <summary>
    /// Calls callback1 once per step, callback2 when one step is left and callback3 on the last
    /// step, waiting dTime between steps. With 2 winning lines, count 3 gives callback1, callback1
    /// (with callback2), then callback3. While locked is set, each step adds one back, so the count
    /// does not fall until the lock clears.
    /// </summary>
    public IEnumerator RepeatAction(float dTime, int count, Action callback1, Action callback2, Action callback3)
    {
        if (locked)
        {
            count++;
        }

        if (count > 1)
        {
            callback1();
        }
        else
        {
            callback3();
        }

        count = count - 1;
        if (count > 0)
        {
            if (count == 1)
            {
                callback2();
            }

            yield return new WaitForSeconds(dTime);
            StartCoroutine(RepeatAction(dTime, count, callback1, callback2, callback3));
        }
    }


    /// <summary>
    /// Reels are spaced 158 units apart, and tiles within a reel 128 units apart.
    /// </summary>
    Vector3 cellSize = new Vector3(158, 128, 1);
    public Vector3 cellScale = new Vector3(1, 1, 1);

    /// <summary>
    /// The grid has 5 reels of 7 tiles each. DisplayHighlight reads rows with an offset of 2, so
    /// row values in PayData.line must stay within 0 to 4.
    /// </summary>
    int totalCol = 5;
    int totalRow = 7;


    public UILabel moneyLabel;
    public UILabel lanesLabel;
    public UILabel lineBetLabel;
    public UILabel betLabel;
    public UILabel winLabel;

    /// <summary>
    /// Set to 1 for a single manual spin, 25 to 200 for a counted auto run, and -1 for a run that
    /// FindMatch never counts down.
    /// </summary>
    public int maxAuto = 1;
    /// <summary>
    /// Number of lines bet on, kept between 5 and 50 by PlusLanes and MinusLanes.
    /// </summary>
    public int lanes = 5;

    /// <summary>
    /// Index into PayData.betting. It must stay in range, because UpdateTotalBet indexes the array
    /// directly.
    /// </summary>
    public int betIndex = 0;
    int bet = 1;
    /// <summary>
    /// Per-line bet times lanes, recomputed by UpdateTotalBet. checkCanRoll compares balances
    /// against it.
    /// </summary>
    int totalBet = 0;

    public bool selectAuto = false;

    public List<Line> listLine;
    public GameObject cellItemPrefab;
    public GameObject listCellsItem;
    public UIButton[] btSelectAutos;
    void InitLabels()
    {
        UpdateTotalBet();
        SetWin(0);
    }

    Transform[] lines;
    public Tile[] items;
    /// <summary>
    /// Builds the reels at runtime. Each of the 5 reels gets a Base holder and a Line object with 7
    /// Tile children, and each tile starts on a random symbol.
    /// </summary>
    void InitArena()
    {
        lines = new Transform[totalCol];
        lineList = new Line[totalCol];

        for (int line = 0; line < totalCol; line++)
        {
            GameObject Base = new GameObject();
            Base.name = "Base" + (line + 1).ToString("000");
            Base.transform.parent = listCellsItem.transform;
            Base.transform.localPosition = new Vector3(0, -31, 0);
            Base.transform.localScale = Vector3.one;
            GameObject lineObj = new GameObject();
            lineObj.name = "Line" + (line + 1).ToString("000");
            lineObj.transform.parent = Base.transform;
            lineObj.transform.localScale = Vector3.one;
            // Reel x is (line - 2) * 158, giving -316, -158, 0, 158 and 316. Every reel's y is 128
            // * 6 / 2 + 128 / 4 = 416.
            lineObj.transform.localPosition =
                new Vector2((line - totalCol / 2) * cellSize.x, cellSize.y * (totalCol + 1) / 2 + cellSize.y / 4);
            lines[line] = lineObj.transform;
            Line newIte = lineObj.AddComponent<Line>();
            newIte.idx = line;
            // listLine receives the same Line objects as lineList. RollResponseHandler walks
            // listLine, while highlighting and ClearChoice use lineList.
            listLine.Add(newIte);
            newIte._items = new Tile[totalRow];
            for (int col = 0; col < totalRow; col++)
            {
                GameObject o = (GameObject) GameObject.Instantiate(cellItemPrefab);
                o.name = "Tile" + (col + 1).ToString("000");
                o.transform.parent = lineObj.transform;
                o.transform.localScale = cellScale;
                // Tiles stack downward 128 units apart, with row 0 at the top.
                o.transform.localPosition = Vector3.down*col*cellSize.y;
                Tile cel = o.transform.GetComponent<Tile>();
                cel.height = cellSize.y;
                cel.slotMachine = this;
                // With integer bounds, Random.Range excludes the upper bound, so the value is
                // already below PayData.totalSymbols.
                cel.SetTileType(UnityEngine.Random.Range(0, PayData.totalSymbols) % PayData.totalSymbols);
                cel.lineScript = newIte;
                cel.idx = col;
                newIte._items[col] = cel;

            }

            newIte.idx = line;
            lineList[line] = newIte;
        }

        items = GetComponentsInChildren<Tile>();
        // ClearChoice walks lineList, so it can only run after the loop has filled it.
        ClearChoice();
    }

    /// <summary>
    /// Moves up one line, wrapping from 50 back to 5.
    /// </summary>
    public void PlusLanes()
    {
        bool isLock = checkAutoAndRolling();
        if (isLock)
        {
            return;
        }
        lanes++;
        if (lanes > 50)
        {
            lanes = 5;
        }
        UpdateTotalBet();
        lanesLabel.GetComponent<UIInput>().value = Localization.Get("line_") + lanes;
    }

    /// <summary>
    /// Moves down one line, wrapping from 5 to 50 through the check for 4.
    /// </summary>
    public void MinusLanes()
    {
        bool isLock = checkAutoAndRolling();
        if (isLock)
        {
            return;
        }
        lanes--;
        if (lanes == 4)
        {
            lanes = 50;
        }
        UpdateTotalBet();
        lanesLabel.GetComponent<UIInput>().value = Localization.Get("line_") + lanes;
    }

    /// <summary>
    /// The Auto handlers only record the chosen count and set selectAuto. The run starts when Roll
    /// is pressed.
    /// </summary>
    public void Auto25()
    {
        bool isLock = checkAutoAndRolling();
        if (isLock)
        {
            return;
        }
        maxAuto = 25;
        countAuto = 0;
        selectAuto = true;
    }

    public void Auto50()
    {
        bool isLock = checkAutoAndRolling();
        if (isLock)
        {
            return;
        }

        maxAuto = 50;
        countAuto = 0;
        selectAuto = true;
    }

    public void Auto100()
    {
        bool isLock = checkAutoAndRolling();
        if (isLock)
        {
            return;
        }
        countAuto = 0;
        maxAuto = 100;
        selectAuto = true;
    }

    public void Auto200()
    {
        bool isLock = checkAutoAndRolling();
        if (isLock)
        {
            return;
        }
        countAuto = 0;

        maxAuto = 200;
        selectAuto = true;
    }

    /// <summary>
    /// maxAuto -1 turns off counting in FindMatch, so the run continues until it is stopped, a
    /// bonus comes up or the balance check fails.
    /// </summary>
    public void AutoBonus()
    {
        bool isLock = checkAutoAndRolling();
        if (isLock)
        {
            return;
        }
        countAuto = 0;
        maxAuto = -1;
        selectAuto = true;
    }

    /// <summary>
    /// Returns true, and shows the reason, when settings may not change: during an auto run or
    /// while a spin is in flight.
    /// </summary>
    public bool checkAutoAndRolling()
    {
        if (isAuto)
        {
            GameController.showToast(Localization.Get("cannot_change_while_spin"));
            return true;
        }
        if (isRolling)
        {
            GameController.showToast(Localization.Get("cannot_act_while_spin"));
            return true;
        }
        return false;
    }

    public void PlusBetLine()
    {
        bool isLock = checkAutoAndRolling();
        if (isLock)
        {
            return;
        }
        // Moves the bet index up, wrapping from the last entry to 0. With 5 entries, index 4
        // becomes 0.
        betIndex = (betIndex + 1)%(PayData.betting.Length);
        UpdateTotalBet();
    }

    public void MinusBetLine()
    {
        bool isLock = checkAutoAndRolling();
        if (isLock)
        {
            return;
        }
        // Index 0 wraps to the last entry.
        if (betIndex > 0)
        {
            betIndex = (betIndex - 1) % (PayData.betting.Length);
        }
        else
        {
            betIndex = PayData.betting.Length - 1;
        }
        UpdateTotalBet();
    }

    /// <summary>
    /// Selects the highest bet entry and all 50 lines.
    /// </summary>
    public void MaxBet()
    {
        bool isLock = checkAutoAndRolling();
        if (isLock)
        {
            return;
        }
        betIndex = PayData.betting.Length - 1;
        lanes = 50;
        UpdateTotalBet();
    }

    /// <summary>
    /// For example, a per-line bet of 100 on 20 lines gives totalBet 2,000, displayed as "2,000" by
    /// the #,##0 format.
    /// </summary>
    public void UpdateTotalBet()
    {
        int newBet = PayData.betting[betIndex];
        totalBet = newBet*lanes;
        lanesLabel.text = Localization.Get("line_") + lanes.ToString("#,##0");
        lineBetLabel.text = Localization.Get("bet_") + newBet.ToString("#,##0");
        betLabel.text = Localization.Get("total_") + totalBet.ToString("#,##0");
    }

    /// <summary>
    /// Negative values are shown as 0.
    /// </summary>
    private void SetWin(long val)
    {
        if (val < 0)
        {
            val = 0;
        }
        winLabel.text = Localization.Get("win_") + val.ToString("#,##0");
    }

    public void ShowJpHistory()
    {
        GeneralBoardController.GetInstance().OnJackPotMiniGameClick(GameCode.SLOT_MACHINE);
    }


    public int WIN_NUMBER;
    public int LOSE_NUMBER;
    public AudioSource spinSound;
    public AudioSource stopSound;
    public AudioSource cashSound;
    public HighlightLine highlightLine;
    private Line[] lineList;
    private List<int> bingoList = new List<int>();
    private List<int> typeList = new List<int>();
    private List<int> countList = new List<int>();
    /// <summary>
    /// Applies the result stored by RollResponseHandler. It shows the win and any gained free
    /// spins, writes the final balance and logs each winning line. Then it decides what comes next:
    /// the bonus game, the end of an auto run, or the next auto spin after highlighting.
    /// </summary>
    public void FindMatch()
    {
        SetWin(totalWinValue);
        // Builds text such as "+<amount> +3 Free" when both a win and new free spins arrived.
        // Nothing is shown when neither did.
        string win = string.Empty;
        if (totalWinValue > 0)
        {
            win += "+" + AppUtils.FormatMoney(totalWinValue);
        }
        if (deltaFreeRoll > 0)
        {
            win += " +" + deltaFreeRoll + " Free";
        }

        if (win != string.Empty)
        {
            showTextPlusMoney(win);
        }

        txFreeRoll.text = Localization.Get("free_round_") + freeRoll;
        txQuyThuong.text = AppUtils.FormatMoney(quyThuong);


        if (typeMoneyRoll == TypeMoney.Zen)
        {
            Mine.Zen = moneySlotMachine;
        }
        else if (typeMoneyRoll == TypeMoney.Gold)
        {
            Mine.Gold = moneySlotMachine;
        }
            

        // isRolling is cleared here rather than when the response arrives, and that is what lets
        // RollRequest send the next spin.
        isRolling = false;
        // Logging only. For each winning line it lists the reel and row of every matched tile.
        for (int i = 0; i < bingoList.Count; i++)
        {
            int lineNum = bingoList[i];
            TileType type = (TileType) typeList[i];
            int count = countList[i];

            string logCount = " LINE " + (lineNum + 1) + " :" + type + " : " + count + " = ";
            for (int j = 0; j < count; j++)
            {
                int ridx = PayData.line[lineNum, j];
                logCount += "(" + j + "," + ridx + "), ";
            }
            Debug.Log(logCount);
        }


        // A bonus result stops auto play and disables the spin button. The bonus game opens at
        // once under AutoPlayMiniSlotMachine, or after the player confirms the popup.
        if (statusBonus == true)
        {
            isAuto = false;
            btSpin.enabled = false;
            if (WinQuyThuong > 0)
            {
                GameController.Instance.JackpotWinEffect.Show(WinQuyThuong);
            }

            if (AutoPlayMiniSlotMachine)
            {
                objMiniSlotMachine.GetComponent<MiniSlotMachineManager>().btShowMiniSlotMachine();
            }
            else
            {
                GameController.Instance.PopupConfirm2.show(true,
                    "SlotMachine " + Localization.Get("can_play_mini_game"),
                    objMiniSlotMachine.GetComponent<MiniSlotMachineManager>().btShowMiniSlotMachine);
            }
        }
        else if (maxAuto != -1)
        {
            // Counting happens before the continuation below checks isAuto. For a manual spin
            // (maxAuto 1) the first result calls reset, which restores the controls. With maxAuto
            // 25 the 25th result calls it, so no 26th request is sent.
            countAuto++;
            if (countAuto >= maxAuto)
            {
                reset();
            }
        }

        if (bingoList.Count > 0)
        {
            // With winning lines, highlighting runs before the next auto spin. RepeatAction runs
            // the first lambda once per winning line, every 0.3 s. The third lambda runs once at
            // the end: it clears the highlight, shows the end-of-free-spins popup if due and
            // schedules the next spin.
            this.isHighlight = true;
            StartCoroutine(RepeatAction(
                0.3f,
                bingoList.Count + 1,
                () =>
                {
                    // Drawing is skipped while the effect camera is hidden, as OnCloseGame does
                    // during an auto run, but the run itself continues.
                    if (cameraEffectLine.gameObject.activeSelf)
                    {
                        DisplayHighlight(0, 2);
                    }
                },
                () => { },
                () =>
                {
                    WIN_NUMBER++;
                    if (cameraEffectLine.gameObject.activeSelf)
                    {
                        ClearHighlight();
                    }
                    // When free spins have just ended, the total from key 21 appears in a popup
                    // that closes itself after 3 s, and auto play resumes after one second.
                    if (statusEndFreeRoll == true)
                    {
                        string txFreeSpinEnd = "SlotMachine " + Localization.Get("free_spin_result") +
                                               totalWinEndFree.ToString() + " " + NameTypeMoney.Get(typeMoneyRoll);
                        GameController.Instance.PopupConfirm2.show(true, txFreeSpinEnd, this.btOkPopUpEndFreeRoll);
                        GameController.Instance.PopupConfirm2.StartCoroutine(GameController.Instance.PopupConfirm2.WaitClose(3));
                        statusEndFreeRoll = false;
                        if (isAuto)
                        {
                            StartCoroutine(this.DelayAction(1, delegate ()
                            {
                                RollRequest();
                            }));
                        }
                    }
                    else if (isAuto)
                    {
                       StartCoroutine(this.DelayAction(1, delegate ()
                       {
                           RollRequest();
                        }));
                    }
                }
                ));
        }
        else
        {
            // With no winning lines, the same end-of-free-spins popup and auto continuation run,
            // but without the highlight delay.
            LOSE_NUMBER++;

            if (statusEndFreeRoll == true)
            {
                string txFreeSpinEnd = "SlotMachine " + Localization.Get("free_spin_result") +
                                       totalWinEndFree.ToString() + " " + NameTypeMoney.Get(typeMoneyRoll);
                GameController.Instance.PopupConfirm2.show(true, txFreeSpinEnd, this.btOkPopUpEndFreeRoll);
                GameController.Instance.PopupConfirm2.StartCoroutine(GameController.Instance.PopupConfirm2.WaitClose(3));
                statusEndFreeRoll = false;
                if (isAuto)
                {
                    StartCoroutine(this.DelayAction(1,
                        delegate () { RollRequest(); }));
                }
            }
            else if (isAuto)
            {
                StartCoroutine(this.DelayAction(1, delegate ()
                {
                    RollRequest();
                }));
            }
        }

        if (totalWinValue > 0)
        {
            StartCoroutine(DelayAction(0.1f, delegate() { }));
        }
    }

    /// <summary>
    /// Filled by RollResponseHandler from keys 22, 21 and 25. statusEndFreeRoll is cleared once its
    /// popup has been shown.
    /// </summary>
    public bool statusEndFreeRoll = false;
    public long totalWinEndFree = 0;
    public long WinQuyThuong = 0;
    /// <summary>
    /// OK handler of the end-of-free-spins popup, which also requests a spin during auto play. The
    /// locked and isRolling guard in RollRequest stops it from sending a second request if the
    /// delayed auto spin has already gone out.
    /// </summary>
    public void btOkPopUpEndFreeRoll()
    {
        GameController.Instance.PopupConfirm2.hide();
        if (isAuto)
        {
            RollRequest();
        }
    }

    private bool isHighlight = false;
    private int highlightCounter = 0;

    /// <summary>
    /// Stops DisplayHighlight from drawing, since it checks isHighlight, and restarts its cycle at
    /// the first winning line.
    /// </summary>
    public void ClearHighlight()
    {
        isHighlight = false;
        highlightCounter = 0;
        highlightLine.SetVisible(false);
    }

    /// <summary>
    /// Each call highlights the next winning line in turn. With 3 winning lines, the counter modulo
    /// 3 gives 0, 1, 2, 0 and so on. The path is drawn through all 5 reels, but only the first
    /// count tiles, the matched ones, flash.
    /// </summary>
    private void DisplayHighlight(int baseX, int baseY)
    {
        if (!isHighlight) return;
        if (bingoList.Count < 1) return;
        int i = highlightCounter%bingoList.Count;
        int lineNum = bingoList[i];
        int count = countList[i];

        List<Vector3> posList = new List<Vector3>();
        for (int j = 0; j < 5; j++)
        {
            int ridx = PayData.line[lineNum, j];
            // PayData.line gives the row on reel j, and baseY shifts it into the 7-tile reel. Row
            // 1 with baseY 2 reads tile 3.
            Tile itm = lineList[j + baseX]._items[ridx + baseY];
            Vector3 pos = new Vector3(itm.transform.position.x, itm.transform.position.y, 1);
            posList.Add(pos);
        }
        highlightLine.path = posList.ToArray();
        highlightLine.DrawLines();

        for (int j = 0; j < count; j++)
        {
            int ridx = PayData.line[lineNum, j];
            Tile itm = lineList[j + baseX]._items[ridx + baseY];
            itm.ShowChoice(0.2f);

        }

        highlightCounter++;
    }

    /// <summary>
    /// Removes win marks from every tile of every reel. Before InitArena has filled lineList there
    /// are no reels and so nothing to clear.
    /// </summary>
    public void ClearChoice()
    {
        ClearHighlight();
        if (lineList == null)
            return;
        foreach (Line line in lineList)
        {
            foreach (Tile item in line._items)
            {
                item.UnSetChoice();
            }
        }
    }

    public void GoMenu()
    {

    }

    /// <summary>
    /// A game that is already inactive returns at once. During an auto run the object stays active,
    /// so its coroutines keep running; it is only moved off-screen and the line-effect camera is
    /// hidden. Otherwise the object is deactivated, which stops its coroutines, and all spin state
    /// is cleared.
    /// </summary>
    public void OnCloseGame()
    {
        if (!this.gameObject.activeSelf)
            return;
        if (isAuto)
        {
             gameObject.transform.localPosition = new Vector3(10000, 10000, 0);
            cameraEffectLine.gameObject.SetActive(false);
        }
        else
        {
            if (!this.gameObject.activeSelf)
                return;
            this.gameObject.SetActive(false);
            restartStatus();
            reset();

        }
        PanelMiniGame.Instance.hideMark();
    }
}
