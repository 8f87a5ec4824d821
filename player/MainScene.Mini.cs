using UnityEngine;

// The main scene's mini-game data: the boards' container, the Up/Down and the Tai Xiu prefabs (the
// other games' prefabs are set by their own parts of the scene).
public static partial class MainScene
{
    static GameObject taiXiu, taiXiuMarker, taiXiuBetRow, taiXiuHistoryRow, plusMoney;

    // After the scene's wiring, which would fill the games' fields the list must find empty.
    static void MiniData()
    {
        MiniGameManager mini = GameObject.Find("MiniGameManager").GetComponent<MiniGameManager>();
        // The boards' container (the wiring's MiniGameObject), with its mask; no screen hides it.
        Art(mini.MiniGameObject.Mask.gameObject).SetActive(false);
        // The games' objects are made from the list; the prefabs not yet made stay empty.
        Drop(ref mini.SlotMachineObject);
        Drop(ref mini.TomCuaCaObject);
        Drop(ref mini.TaiXiuObject);
        Drop(ref mini.MiniPokerObject);
        Drop(ref mini.UpDownObject);
        Drop(ref mini.SlotMachinePrefab);
        Drop(ref mini.TomCuaCaPrefabs);
        Drop(ref mini.MiniPokerPrefab);
        UpDownData(mini);
        if (taiXiu == null)
            taiXiu = TaiXiuPrefab();
        mini.TaiXiuPrefab = Replace(mini.TaiXiuPrefab, taiXiu);
    }

    static GameObject TaiXiuPrefab()
    {
        taiXiuMarker = Prefab<itemResultPhien>("itemResultPhien");
        taiXiuMarker.AddComponent<UISprite>();
        Tween<TweenScale>(taiXiuMarker);
        taiXiuBetRow = Prefab<ItemChiTietPhien>("ItemChiTietPhien");
        taiXiuBetRow.AddComponent<UISprite>();
        taiXiuHistoryRow = Prefab<itemHistoryPlayer>("itemHistoryPlayer");
        plusMoney = Prefab<ItemPlusMoney>("itemPlusMoney");
        plusMoney.AddComponent<UILabel>();
        GameObject prefab = Engine.CreatePrefab("TaiXiu");
        prefab.AddComponent<UIPanel>();
        TaiXiuBoardController board = prefab.AddComponent<TaiXiuBoardController>();
        TaiXiuManager view = prefab.AddComponent<TaiXiuManager>();
        view.inputBetTai = Child<UIInput>(prefab, "ValueBetTai");
        view.inputBetXiu = Child<UIInput>(prefab, "ValueBetXiu");
        foreach (UIInput input in new[] { view.inputBetTai, view.inputBetXiu })
        {
            InputController focus = input.gameObject.AddComponent<InputController>();
            focus.inputBetTai = view.inputBetTai;
            focus.inputBetXiu = view.inputBetXiu;
        }
        view.objTai = Icon(prefab, "objTai");
        view.objXiu = Icon(prefab, "objXiu");
        Tween<TweenScale>(view.objTai);
        Tween<TweenScale>(view.objXiu);
        view.sprBtTypeMoney = Child<UISprite>(prefab, "btTypeMoney");
        view.sprBtTypeMoney.gameObject.AddComponent<UIButton>();
        view.itemPlusMoney = plusMoney;
        ChiTietPhien detail = Child<ChiTietPhien>(prefab, "ChiTietPhien");
        view.objChiTietPhien = detail.gameObject;
        detail.itemTai = detail.itemXiu = taiXiuBetRow;
        Child<PhiensManager>(prefab, "PhiensManager").Item = taiXiuMarker;
        board._History100Phien = Child<History100Phien>(prefab, "History100Phien");
        for (int i = 0; i < 100; i++)
            board._History100Phien.listHistory100Phien.Add(Child<UISprite>(board._History100Phien.gameObject, "phien" + i).gameObject);
        board.historyPlayerTx = Child<HistoryPlayerTX>(prefab, "HistoryPlayerTX");
        board.historyPlayerTx.itemHistory = taiXiuHistoryRow;
        board.taiXiuRanking = Child<TaiXiuRanking>(prefab, "TaiXiuRanking");
        board.taiXiuRanking.RankingItemPrefab = rankingItem;
        Engine.Wire(prefab);
        view.btDatCuoc.isEnabled = false;
        MiniTutorial(view.tutorial, GameCode.TAI_XIU);
        foreach (GameObject popup in new[] { detail.gameObject, board.historyPlayerTx.gameObject, board.taiXiuRanking.gameObject })
            popup.SetActive(false);
        prefab.SetActive(false);
        return prefab;
    }
}
