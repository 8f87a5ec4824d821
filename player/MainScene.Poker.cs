using UnityEngine;

// The main scene's Poker data: the seat prefab, the action bar, the buy-in popup and the tutorial.
public static partial class MainScene
{
    static GameObject pokerPlayer;

    static void PokerData(GameController game)
    {
        if (pokerPlayer == null)
            pokerPlayer = PokerSeatPrefab();
        ResourceControllers.prefabPokerPlayer = pokerPlayer;
        PokerBoardController board = game.PokerBoardController;
        // The action bar: the auto toggles are one group; its buttons and slider call the board.
        listButtonController bar = board.listButton;
        foreach (UIToggle toggle in new[] { bar.auto_none, bar.auto_theo, bar.auto_theo_moi_cuoc, bar.auto_bo_bai, bar.auto_xem_bai_bo_bai })
            toggle.group = 3;
        bar.auto_none.value = true;
        EventDelegate.Set(bar.bt_xem_bai.onClick, board.onCheckClick);
        EventDelegate.Set(bar.bt_theo.onClick, board.onCallClick);
        EventDelegate.Set(bar.bt_them_cuoc.onClick, board.onRaiseClick);
        EventDelegate.Set(bar.bt_tat_tay.onClick, board.onAllInClick);
        EventDelegate.Set(bar.bt_bo_bai.onClick, board.onFoldClick);
        EventDelegate.Set(bar.slider_them_cuoc.onChange, bar.onChangeValueSlider);
        bar.tx_theo.transform.SetParent(bar.bt_theo.transform, false);
        bar.tx_value_them_cuoc.transform.SetParent(bar.bt_them_cuoc.transform, false);
        // The pot's chips and sum; the buy-in popup, saved hidden, its slider and OK/Cancel.
        board.GroupChip.lbValue = Child<UILabel>(board.GroupChip.gameObject, "lbValue");
        PopupBuyIn buyIn = board.PopupBuyIn;
        EventDelegate.Set(buyIn.Slider.Slider.onChange, buyIn.Slider.onSliderChange);
        // The wiring gave the table's slider popup the buy-in's slider: the popup is one of its own, its onChange copied with it.
        if (game.PopupSlider == buyIn.Slider)
        {
            game.PopupSlider = Object.Instantiate(buyIn.Slider.gameObject, game.transform).GetComponent<CSlider>();
            game.PopupSlider.name = "PopupSlider";
            game.PopupSlider.gameObject.SetActive(false);
        }
        buyIn.gameObject.SetActive(false);
        // The tutorial: three intro pages, the hints and the cancel button, all hidden.
        PokerTutorial tutorial = board.Tutorial;
        tutorial.Tutorials = new GameObject[3];
        for (int i = 0; i < 3; i++)
            tutorial.Tutorials[i] = Icon(tutorial.gameObject, "Tutorial" + i);
        foreach (GameObject hint in new[] { tutorial.TutorialBtAutoPlayCard, tutorial.TutorialBtPlayCard, tutorial.TutorialPlayerCard,
            tutorial.TutorialBoardCard, tutorial.TutorialInvitePlayer, tutorial.CancelTut })
            Art(hint).SetActive(false);
        EventDelegate.Set(tutorial.CancelTut.AddComponent<UIButton>().onClick, tutorial.Cancel);
    }

    // A Poker seat: chips instead of a balance, a bet's four chips, blinds, hand type, action, plus-money.
    static GameObject PokerSeatPrefab()
    {
        GameObject prefab = SeatPrefab<PokerPlayerController>("PokerPlayer");
        PokerPlayerController seat = prefab.GetComponent<PokerPlayerController>();
        seat.lblChip = Child<UILabel>(seat.InfosArea, "lblChip");
        seat.ChipEffect = Child<ChipEffect>(prefab, "ChipEffect");
        seat.ChipEffect.PanelValue = new GameObject("PanelValue");
        seat.ChipEffect.PanelValue.transform.SetParent(seat.ChipEffect.transform, false);
        seat.ChipEffect.lblValue = Child<UILabel>(seat.ChipEffect.PanelValue, "lblValue");
        seat.ChipEffect.ListChips = new System.Collections.Generic.List<UISprite>();
        for (int i = 0; i < 4; i++)
        {
            UISprite chip = Icon(seat.ChipEffect.gameObject, "Chip" + i).GetComponent<UISprite>();
            Tween<TweenPosition>(chip.gameObject);
            Tween<TweenPosition>(chip.gameObject);
            seat.ChipEffect.ListChips.Add(chip);
            seat.listTwpMove.Add(Tween<TweenPosition>(Icon(prefab, "ChipMove" + i)));
        }
        // The chips gone to the pot hide when the first (the slowest) lands.
        EventDelegate.Set(seat.ChipEffect.ListChips[0].GetComponents<TweenPosition>()[1].onFinished, seat.ChipEffect.onMoveFinished);
        seat.lblCardType.transform.SetParent(seat.CardType.transform, false);
        foreach (GameObject icon in new[] { seat.iconDealer, seat.iconBB, seat.iconSB })
            Art(icon);
        seat.itemPlusMoney.AddComponent<UILabel>();
        seat.itemPlusMoney.AddComponent<ItemPlusMoney>();
        seat.itemPlusMoney.SetActive(false);
        return prefab;
    }
}
