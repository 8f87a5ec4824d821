/*
 * Builds the slot machine prefab and the two prefabs it uses on the first call, and keeps them in
 * static fields. Every call then hands MiniGameManager.Instance.SlotMachinePrefab to Replace
 * together with the cached machine. SlotData makes the reel tile and the history row first,
 * because SlotPrefab stores them in the machine. SlotPrefab adds components and named children,
 * calls Engine.Wire, and then adjusts the fields the wiring filled: the tutorial, the bonus
 * effects, the row prefabs and the panels that start hidden.
 */
using System.Collections.Generic;
using UnityEngine;

// The main scene's slot machine: MiniGameManager.SlotMachinePrefab (the board, its reel tile, the
// floating win label, the history row, the bonus boxes and the ranking); the mini-game list
// makes and registers it.
public static partial class MainScene
{
    /// <summary>
    /// The three are set together inside one branch, so a null slotMachine alone decides whether
    /// anything is built.
    /// </summary>
    static GameObject slotMachine, slotTile, slotHistoryItem;

    static void SlotData()
    {
        // Only the first call builds; later calls reuse the cached objects and only reassign the
        // manager's field.
        if (slotMachine == null)
        {
            slotTile = Engine.CreatePrefab("Tile");
            // The Tile component goes on before Engine.Wire, and its fields are read after it.
            Tile tile = slotTile.AddComponent<Tile>();
            Engine.Wire(slotTile);
            // InitArena hands each tile its machine and reel.
            Drop(ref tile.slotMachine);
            Drop(ref tile.lineScript);
            // The tile's Choice highlight is off in the saved prefab.
            tile.Choice.SetActive(false);
            slotHistoryItem = Engine.CreatePrefab("itemHistory");
            slotHistoryItem.AddComponent<UISprite>();
            slotHistoryItem.AddComponent<itemHistory>();
            Engine.Wire(slotHistoryItem);
            // This must follow the tile and history row, which SlotPrefab stores as cellItemPrefab
            // and itemHistory.
            slotMachine = SlotPrefab();
        }
        MiniGameManager manager = MiniGameManager.Instance;
        manager.SlotMachinePrefab = Replace(manager.SlotMachinePrefab, slotMachine);
    }

    static GameObject SlotPrefab()
    {
        GameObject prefab = Engine.CreatePrefab("SlotMachine");
        prefab.AddComponent<UIPanel>();
        SlotMachine slot = prefab.AddComponent<SlotMachine>();
        slot.btSpin = Child<UIButton>(prefab, "btSpin");
        slot.btSpin.gameObject.AddComponent<UILabel>();
        slot.lanesLabel = Child<UILabel>(prefab, "lanesLabel");
        // The BoxCollider lets NGUI send touches to the new UIInput on the lanes label.
        slot.lanesLabel.gameObject.AddComponent<UIInput>();
        slot.lanesLabel.gameObject.AddComponent<BoxCollider>();
        slot.btPlusLine = Child<UIButton>(prefab, "btPlusLine");
        slot.btMinusLine = Child<UIButton>(prefab, "btMinusLine");
        slot.btPlusBet = Child<UIButton>(prefab, "btPlusBet");
        slot.btMinusBet = Child<UIButton>(prefab, "btMinusBet");
        foreach (UIButton button in new[] { slot.btPlusLine, slot.btMinusLine, slot.btPlusBet, slot.btMinusBet })
            button.gameObject.AddComponent<UIToggle>();
        // The name order sets the array order: btSelectAutos[0] is Auto25 and btSelectAutos[4] is
        // AutoBonus.
        string[] autos = { "Auto25", "Auto50", "Auto100", "Auto200", "AutoBonus" };
        slot.btSelectAutos = new UIButton[autos.Length];
        for (int i = 0; i < autos.Length; i++)
        {
            slot.btSelectAutos[i] = Child<UIButton>(prefab, autos[i]);
            slot.btSelectAutos[i].gameObject.AddComponent<UIToggle>();
        }
        slot.sprTypeMoney = Child<UISprite>(prefab, "sprTypeMoney");
        slot.sprTypeMoney.gameObject.AddComponent<UIButton>();
        slot.dragBtRoll = Child<DragBtRoll>(prefab, "dragBtRoll");
        slot.dragBtRoll.tweenRoll = Tween<TweenRotation>(slot.dragBtRoll.gameObject);
        slot.objGameMain = new GameObject("objGameMain");
        slot.objGameMain.transform.SetParent(prefab.transform, false);
        slot.listCellsItem = new GameObject("listCellsItem");
        slot.listCellsItem.transform.SetParent(slot.objGameMain.transform, false);
        slot.cellItemPrefab = slotTile;
        // plusMoney, rankingItem and jpItem are class fields that are not set in this method, so
        // they must already hold their prefabs when it runs.
        slot.itemPlusMoney = plusMoney;
        slot.itemHistory = slotHistoryItem;
        slot.history = new GameObject("history");
        slot.history.transform.SetParent(prefab.transform, false);
        slot.scrollviewHistory = new GameObject("scrollviewHistory");
        slot.scrollviewHistory.transform.SetParent(slot.history.transform, false);
        // The bonus game: its boxes and counters.
        slot.objMiniSlotMachine = new GameObject("objMiniSlotMachine");
        slot.objMiniSlotMachine.transform.SetParent(prefab.transform, false);
        MiniSlotMachineManager mini = slot.objMiniSlotMachine.AddComponent<MiniSlotMachineManager>();
        mini.ListBox = new List<Box>();
        // The boxes are Box0 to Box5, and ListBox keeps that order.
        for (int i = 0; i < 6; i++)
            mini.ListBox.Add(Child<Box>(slot.objMiniSlotMachine, "Box" + i));
        // Wiring follows the hand-made children; the tutorial, each box's sprEffect, slotRanking,
        // historyJackPot and highlightLine are read only after this call.
        Engine.Wire(prefab);
        // Gives the machine's tutorial two steps and a cancel button, all hidden.
        MiniTutorial(slot.tutorial, GameCode.SLOT_MACHINE);
        foreach (Box box in mini.ListBox)
            box.sprEffect.gameObject.SetActive(false);
        slot.slotRanking.RankingItemPrefab = Replace(slot.slotRanking.RankingItemPrefab, rankingItem);
        slot.historyJackPot.JPItemPrefab = Replace(slot.historyJackPot.JPItemPrefab, jpItem);
        // These panels are saved inactive and stay hidden until the machine turns them on.
        foreach (GameObject hidden in new[] { slot.history, slot.slotRanking.gameObject, slot.objMiniSlotMachine, slot.historyJackPot.gameObject, slot.highlightLine.gameObject })
            hidden.SetActive(false);
        return prefab;
    }
}
