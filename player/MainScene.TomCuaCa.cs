/*
 * Builds the Tom Cua Ca board and its two row prefabs on the first call. Every call publishes the
 * bet-balance row and gives the cached board to the MiniGameManager found by its scene name. The
 * board is built in three stages: hand-made children and button handlers, then Engine.Wire, then
 * the parts that read wired fields (tabs, bowl, dice, cell sprites). Everything is hidden at the
 * end, and the board itself is saved inactive.
 */
using UnityEngine;

// The main scene's Tom Cua Ca data: MiniGameManager.TomCuaCaPrefabs (saved hidden): the board on its
// panel with six cells, the player's balances, the bowl, the lucky marker, the history and ranking
// popups with their rows, the tutorial, the room, chip and money buttons; and the "+X" effect prefab.
public static partial class MainScene
{
    /// <summary>
    /// A null tomCuaCa alone decides whether all three are built.
    /// </summary>
    static GameObject tomCuaCa, tccItemHistory, betBalanceItem;

    static void TomCuaCaData()
    {
        if (tomCuaCa == null)
        {
            betBalanceItem = Prefab<BetBalanceItem>("BetBalanceItem");
            // The bet-balance row also carries a UILabel.
            betBalanceItem.AddComponent<UILabel>();
            tccItemHistory = Prefab<TccItemHistory>("TccItemHistory");
            Child<UISprite>(tccItemHistory, "Bg");
            tomCuaCa = Engine.CreatePrefab("TomCuaCa");
            tomCuaCa.AddComponent<UIPanel>();
            TomCuaCaController board = tomCuaCa.AddComponent<TomCuaCaController>();
            board.Cells = new TccCell[6];
            for (int i = 0; i < board.Cells.Length; i++)
            {
                // Cell i is named after TypeCell value i and gets sprite TccConst.CellSprites[i],
                // so that table must have at least six entries.
                TccCell cell = board.Cells[i] = Child<TccCell>(tomCuaCa, ((TypeCell)i).ToString());
                cell.Type = (TypeCell)i;
                cell.gameObject.AddComponent<UISprite>().spriteName = TccConst.CellSprites[i];
                cell.gameObject.AddComponent<UIButton>();
            }
            // The array order fixes the indexes used below: 0 to 3 are the four action buttons and
            // 7 to 9 are the chip buttons.
            EventDelegate.Callback[] handlers = { board.onXacNhanClick, board.onDatLaiClick, board.onHuyCuocClick, board.onGapDoiClick, board.onRoom1Click, board.onRoom2Click, board.onRoom3Click, board.onChip1Click, board.onChip2Click, board.onChip3Click, board.onTypeMoneyClick, board.onHistoryClick, board.onRankingClick, board.onCloseClick };
            // Each button is named after its handler: onXacNhanClick on btnXacNhan.
            GameObject[] buttons = System.Array.ConvertAll(handlers, h => Child<UIButton>(tomCuaCa, "btn" + h.Method.Name.Substring(2, h.Method.Name.Length - 7)).gameObject);
            // Each button's onClick gets the handler at the same index.
            for (int i = 0; i < handlers.Length; i++)
                EventDelegate.Add(buttons[i].GetComponent<UIButton>().onClick, handlers[i]);
            board.btnXacNhan = buttons[0];
            board.btnDatLai = buttons[1];
            board.btnHuyCuoc = buttons[2];
            board.btnGapDoi = buttons[3];
            board.lbChips = new UILabel[3];
            // buttons[7 + i] are Chip1 to Chip3, each with its own lbChip label.
            for (int i = 0; i < 3; i++)
                board.lbChips[i] = Child<UILabel>(buttons[7 + i], "lbChip");
            board.LuckyNumber = Child<TccLuckyNumber>(tomCuaCa, "LuckyNumber");
            board.LuckyNumber.gameObject.AddComponent<UISprite>();
            // The lucky marker gets the cell transforms in cell order.
            board.LuckyNumber.TranformCells = System.Array.ConvertAll(board.Cells, c => c.transform);
            board.History = Child<TccHistory>(tomCuaCa, "History");
            board.History.HistoryItemPrefab = tccItemHistory;
            board.Ranking = Child<TccRanking>(tomCuaCa, "Ranking");
            board.Ranking.RankingItemPrefab = rankingItem;
            board.tutorial = Child<TccTutorial>(tomCuaCa, "Tutorial");
            board.tutorial.Game = GameCode.TOM_CUA_CA;
            // This tutorial has five steps, Step0 to Step4, and builds its own cancel button
            // instead of going through MiniTutorial.
            board.tutorial.Tutorials = new GameObject[5];
            for (int i = 0; i < 5; i++)
                board.tutorial.Tutorials[i] = Icon(board.tutorial.gameObject, "Step" + i);
            board.tutorial.CancelTut = Icon(board.tutorial.gameObject, "CancelTut");
            EventDelegate.Set(board.tutorial.CancelTut.AddComponent<UIButton>().onClick, board.tutorial.Cancel);
            // The tutorial points at the board's own four action buttons, not at copies.
            board.tutorial.btnXacNhan = board.btnXacNhan;
            board.tutorial.btnDatLai = board.btnDatLai;
            board.tutorial.btnHuyCuoc = board.btnHuyCuoc;
            board.tutorial.btnGapDoi = board.btnGapDoi;
            Engine.Wire(tomCuaCa);
            // These handlers are added after wiring, on the History and Ranking popups that Child
            // returned before it.
            EventDelegate.Add(Child<UIButton>(board.History.gameObject, "TabZen").onClick, board.History.onTabZenClick);
            EventDelegate.Add(Child<UIButton>(board.Ranking.gameObject, "TabZen").onClick, board.Ranking.onTabZenClick);
            EventDelegate.Add(Child<UIButton>(board.History.gameObject, "TabGold").onClick, board.History.onTabGoldClick);
            EventDelegate.Add(Child<UIButton>(board.Ranking.gameObject, "TabGold").onClick, board.Ranking.onTabGoldClick);
            // board.Shake is not set here, so it comes from the wiring.
            GameObject bowl = board.Shake.Bowl;
            // The shake swells the bowl.
            Tween<TweenScale>(bowl).to = new Vector3(1.1f, 1.1f, 1f);
            Tween<TweenRotation>(bowl);
            Tween<TweenTransform>(bowl);
            for (int i = 0; i < 3; i++)
                board.Shake.Dices.Add(Icon(board.Shake.gameObject, "Dice" + i));
            foreach (TccCell cell in board.Cells)
                Art(cell.NewSprite).SetActive(false);
            foreach (GameObject hidden in new[] { board.Shake.gameObject, board.LuckyNumber.gameObject, board.History.gameObject, board.Ranking.gameObject, board.tutorial.CancelTut })
                hidden.SetActive(false);
            foreach (GameObject step in board.tutorial.Tutorials)
                step.SetActive(false);
            // Saved inactive, so every instance starts hidden.
            tomCuaCa.SetActive(false);
        }
        ResourceControllers.prefabBetBalanceItem = betBalanceItem;
        // Unlike the slot and Up/Down data, the manager here is found by its scene object name.
        GameObject.Find("MiniGameManager").GetComponent<MiniGameManager>().TomCuaCaPrefabs = tomCuaCa;
    }
}
