using System.Collections.Generic;
using UnityEngine;

// The main scene's Mini Poker data: the board prefab (five reels of three cards, the bet toggles,
// auto, the floating prize, the ranking popup and the history list) and its row prefabs.
public static partial class MainScene
{
    static GameObject miniPoker;

    // After the mini-game data: the list makes the board from this prefab.
    static void MiniPokerData()
    {
        if (miniPoker == null)
            miniPoker = MiniPokerPrefab();
        GameObject.Find("MiniGameManager").GetComponent<MiniGameManager>().MiniPokerPrefab = miniPoker;
    }

    static GameObject MiniPokerPrefab()
    {
        GameObject prefab = Engine.CreatePrefab("MiniPoker");
        prefab.AddComponent<UIPanel>();
        MiniPokerController game = prefab.AddComponent<MiniPokerController>();
        MiniPokerManager view = prefab.AddComponent<MiniPokerManager>();
        UISprite[][] reels = new UISprite[5][];
        for (int i = 0; i < 5; i++)
        {
            GameObject reel = new GameObject("Reel" + i);
            reel.transform.SetParent(prefab.transform, false);
            reels[i] = new UISprite[3];
            for (int j = 0; j < 3; j++)
                reels[i][j] = Child<UISprite>(reel, "Card" + j);
        }
        view.listCardView1 = reels[0];
        view.listCardView2 = reels[1];
        view.listCardView3 = reels[2];
        view.listCardView4 = reels[3];
        view.listCardView5 = reels[4];
        // The three bet levels are one toggle group, the first on.
        view.listBtSelectMoney = new UIButton[3];
        for (int i = 0; i < 3; i++)
        {
            view.listBtSelectMoney[i] = Child<UIButton>(prefab, "btBet" + i);
            UIToggle toggle = view.listBtSelectMoney[i].gameObject.AddComponent<UIToggle>();
            toggle.group = 12;
            toggle.startsActive = i == 0;
        }
        view.objAuto = Child<UIToggle>(prefab, "objAuto").gameObject;
        view.itemPlusMoney = plusMoney;
        view.itemHistory = HistoryRowPrefab();
        view.tutorial = Child<LinearTutorial>(prefab, "tutorial");
        MiniTutorial(view.tutorial, GameCode.MINI_POKER);
        Engine.Wire(prefab);
        RankMiniPoker rank = game.rank;
        rank.RankingItemPrefab = Replace(rank.RankingItemPrefab, rankingItem);
        // The buttons as the scene wires them to their handlers.
        EventDelegate.Set(view.btQuay.onClick, game.btQuay);
        EventDelegate.Set(view.btTypeMoney.onClick, game.btChangeTypeMoney);
        EventDelegate.Set(view.btnInformation.onClick, view.onInfoButtonClick);
        EventDelegate.Set(rank.TabZen.onClick, rank.TabZenClick);
        EventDelegate.Set(rank.TabGold.onClick, rank.TabGoldClick);
        foreach (GameObject hidden in new[] { rank.gameObject, view.objTutorial })
            hidden.SetActive(false);
        return prefab;
    }

    // A history row: round, time, bet, the five cards and the win.
    static GameObject HistoryRowPrefab()
    {
        GameObject prefab = Engine.CreatePrefab("itemHistoryMiniPoker");
        itemHistoryMiniPoker row = prefab.AddComponent<itemHistoryMiniPoker>();
        row.listSprResult = new List<UISprite>();
        for (int i = 0; i < 5; i++)
            row.listSprResult.Add(Child<UISprite>(prefab, "Card" + i));
        Engine.Wire(prefab);
        return prefab;
    }
}
