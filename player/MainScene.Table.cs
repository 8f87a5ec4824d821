using UnityEngine;

// The main scene's table data: what the wiring cannot know (prefabs, list sizes, values).
public static partial class MainScene
{
    // Assets: made once, as GameConfigs keeps the seat prefab it first reads.
    static GameObject tlmnPlayer, cardItem, inviteItem;

    static void TableData(GameController game)
    {
        if (tlmnPlayer == null)
        {
            tlmnPlayer = SeatPrefab<TlmnPlayerController>("TlmnPlayer");
            cardItem = CardItemPrefab();
            inviteItem = Engine.CreatePrefab("InviteToPlayItem");
            inviteItem.AddComponent<InviteToPlayItem>().iconChecked = Icon(inviteItem, "iconChecked");
            Engine.Wire(inviteItem);
        }
        ResourceControllers.prefabTlmnPlayer = tlmnPlayer;
        CoTuongData(game);
        XocDiaData(game);
        SamData(game);
        PokerData(game);
        PhomData(game);
        ResourceControllers.prefabCardItem = cardItem;
        ResourceControllers.prefabInviteToPlayItem = inviteItem;
        BaCayData(game);
        // The invite popup's two tabs (all players, friends) and their lists.
        PopupInviteToPlay invite = game.PopupInviteToPlay;
        foreach (string tab in new[] { "All", "Friends" })
        {
            invite.ListTabHeaders.Add(Child<TabHeader>(invite.gameObject, "tab" + tab));
            invite.ListTabContents.Add(new GameObject("list" + tab));
            invite.ListTabContents[invite.ListTabContents.Count - 1].transform.SetParent(invite.transform, false);
        }
        foreach (TlmnBoardController board in new[] { game.TlmnBoardController, game.TlmnBoardTournament })
        {
            // One remaining-count badge per seat; the play-type banner fades and slides.
            for (int i = 0; i < 4; i++)
            {
                GameObject area = new GameObject("RemainCardsArea" + i);
                area.transform.SetParent(board.transform, false);
                board.ListRemainCardsArea.Add(area);
                board.ListLabelRemainCards.Add(Child<UILabel>(area, "lblRemainCards"));
            }
            board.btnSortCards.AddComponent<UIButton>();
            Tween<TweenAlpha>(board.lblCardType.gameObject);
            Tween<TweenPosition>(board.lblCardType.gameObject);
        }
        // The in-table buttons and the viewing mark.
        GeneralBoardController general = game.GeneralBoardController;
        foreach (GameObject button in new[] { general.btnReady, general.btnEditBet, general.btnChat })
            button.AddComponent<UIButton>();
        general.lblViewing.AddComponent<UILabel>().text = "Đang xem";
        // The owner's board settings popup, opened from the table.
        Child<PopupBoardSetting>(general.gameObject, "PopupBoardSetting").gameObject.SetActive(false);
        // The jackpot box carries its amount.
        Child<UILabel>(game.GeneralBoardController.Jackpot, "txtJackPot");
    }

    // A seat: its labels, icons, timer, chat bubbles (left and right), result labels and money stack.
    static GameObject SeatPrefab<T>(string name) where T : BasePlayerController
    {
        GameObject prefab = Engine.CreatePrefab(name);
        T seat = prefab.AddComponent<T>();
        // The card-count badge comes first: the board writes the count into the seat's first label.
        seat.iconOneCard = new GameObject("iconOneCard");
        seat.iconOneCard.transform.SetParent(prefab.transform, false);
        Child<UILabel>(seat.iconOneCard, "lblCount");
        // The name and balance sit in the infos area, which an empty seat hides.
        seat.InfosArea = new GameObject("InfosArea");
        seat.InfosArea.transform.SetParent(prefab.transform, false);
        seat.lblName = Child<UILabel>(seat.InfosArea, "lblName");
        seat.lblBalance = Child<UILabel>(seat.InfosArea, "lblBalance");
        seat.iconOwner = Icon(prefab, "iconOwner");
        Tween<TweenScale>(seat.iconOwner);
        seat.iconReady = Icon(prefab, "iconReady");
        seat.iconSkipTurn = Icon(prefab, "iconSkipTurn");
        seat.AvatarDefault = Icon(prefab, "AvatarDefault");
        seat.AvatarPlus = Icon(prefab, "AvatarPlus");
        seat.EndGameEffect = new GameObject("EndGameEffect");
        seat.EndGameEffect.transform.SetParent(prefab.transform, false);
        Child<UILabel>(seat.EndGameEffect, "lblResult");
        Tween<TweenScale>(seat.EndGameEffect);
        seat.lblWinBalance = Child<UILabel>(prefab, "lblWinBalance");
        seat.lblLoseBalance = Child<UILabel>(prefab, "lblLoseBalance");
        foreach (UILabel label in new[] { seat.lblWinBalance, seat.lblLoseBalance })
        {
            Tween<TweenAlpha>(label.gameObject);
            Tween<TweenPosition>(label.gameObject);
        }
        seat.PanelChat = new GameObject[2];
        seat.BackgroundChat = new UISprite[2];
        seat.lblChat = new UILabel[2];
        for (int i = 0; i < 2; i++)
        {
            seat.BackgroundChat[i] = Child<UISprite>(prefab, "PanelChat" + i);
            seat.PanelChat[i] = seat.BackgroundChat[i].gameObject;
            seat.lblChat[i] = Child<UILabel>(seat.PanelChat[i], "lblChat");
        }
        seat.MoneyEffect = Child<MoneyEffect>(prefab, "MoneyEffect");
        seat.MoneyEffect.ListMoneys = new System.Collections.Generic.List<GameObject>();
        for (int i = 0; i < 13; i++)
        {
            GameObject money = Child<UISprite>(seat.MoneyEffect.gameObject, "Money" + i).gameObject;
            Tween<TweenPosition>(money);
            Tween<TweenPosition>(money);
            seat.MoneyEffect.ListMoneys.Add(money);
        }
        Engine.Wire(prefab);
        // A TLMN seat shows its balance; it has no chips, game clock, pooled money or third card row.
        Drop(ref seat.lblChip);
        Drop(ref seat.ChipEffect);
        seat.MoneyPooledEffect = null;
        Drop(ref seat.mTotalTimerScript);
        Drop(ref seat.TotalTimer);
        Drop(ref seat.CardsArea3);
        return prefab;
    }

    // A card: its sprite is its face (or back), it moves, flips and zooms.
    static GameObject CardItemPrefab()
    {
        GameObject prefab = Engine.CreatePrefab("CardItem");
        CardItemController card = prefab.AddComponent<CardItemController>();
        card.Background = prefab.AddComponent<UISprite>();
        Tween<TweenPosition>(prefab);
        Tween<TweenScale>(prefab);
        Tween<TweenRotation>(prefab);
        card.lblName = Child<UILabel>(prefab, "lblName");
        card.lblName.gameObject.SetActive(false);
        Engine.Wire(prefab);
        return prefab;
    }

    // A plain icon (a placeholder sprite of that name).
    static GameObject Icon(GameObject parent, string name)
    {
        UISprite sprite = Child<UISprite>(parent, name);
        sprite.spriteName = name;
        return sprite.gameObject;
    }

    // Missing art on an object the wiring made: a placeholder sprite of its own name.
    static GameObject Art(GameObject go)
    {
        go.AddComponent<UISprite>().spriteName = go.name;
        return go;
    }

    // A tween the code plays: saved stopped.
    static T Tween<T>(GameObject go) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        tween.enabled = false;
        return tween;
    }

    static void Drop<T>(ref T field) where T : Object
    {
        GameObject go = field as GameObject ?? (field as Component).gameObject;
        Object.DestroyImmediate(go);
        field = null;
    }
}
