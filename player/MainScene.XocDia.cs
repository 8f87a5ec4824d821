/*
 * Builds the Xoc Dia prefabs once and, on every scene build, hooks the board's children into its
 * arrays. The seat, chip and history item prefabs sit in static fields, so a rebuild reuses them.
 * Each build then fills six bet squares, five chip buttons, four bowl chips and four tutorial
 * steps, finding each child by a name with its index appended. Buttons, win effects and tutorial
 * steps are left hidden.
 */
using UnityEngine;

// The main scene's Xoc Dia data: its seat, the six bet squares with their chip, the five chip
// buttons, the bowl's four chips, the history strip's item and the tutorial's steps.
public static partial class MainScene
{
    static GameObject xocDiaPlayer, xocDiaChip, xocDiaHistoryItem;

    static void XocDiaData(GameController game)
    {
        // The fields are static, so once they are set, later scene builds skip this setup and
        // share the same prefab objects.
        if (xocDiaPlayer == null)
        {
            // Eleven seats: no card dealer icon (its positions hold nine) and no second card row.
            xocDiaPlayer = SeatPrefab<XocDiaPlayerController>("XocDiaPlayer");
            XocDiaPlayerController seat = xocDiaPlayer.GetComponent<XocDiaPlayerController>();
            Drop(ref seat.iconDealer);
            Drop(ref seat.CardsArea2);
            seat.XocDiaIconDealer.spriteName = "XocDiaIconDealer";
            xocDiaChip = Engine.CreatePrefab("Chip");
            xocDiaChip.AddComponent<UISprite>().spriteName = "chip0";
            xocDiaHistoryItem = Engine.CreatePrefab("HistoryItem");
            xocDiaHistoryItem.AddComponent<UISprite>();
        }
        // This runs on every build, not only the first, so ResourceControllers gets the shared
        // seat prefab again after each rebuild.
        ResourceControllers.prefabXocDiaPlayer = xocDiaPlayer;
        XocDiaController board = game.XocDiaController;
        board.BetSlots = new BetSlot[6];
        for (int i = 0; i < board.BetSlots.Length; i++)
        {
            // Square i comes from the child named BetSlot0 to BetSlot5 and keeps i as its SlotId,
            // which BetSlot sends as slotId in its bet, sell and buy requests.
            BetSlot slot = board.BetSlots[i] = Child<BetSlot>(board.gameObject, "BetSlot" + i);
            slot.SlotId = i;
            slot.ChipPrefab = xocDiaChip;
            Engine.Wire(slot.gameObject);
            // Each button sends its request and then hides itself; both start hidden until
            // EnableSellBtn or EnableBuyBtn shows them.
            EventDelegate.Set(Art(slot.SellBtn).AddComponent<UIButton>().onClick, slot.onSellClick);
            EventDelegate.Set(Art(slot.BuyBtn).AddComponent<UIButton>().onClick, slot.onBuyClick);
            slot.SellBtn.SetActive(false);
            slot.BuyBtn.SetActive(false);
            Art(slot.WinEffect).SetActive(false);
        }
        board.CoinBtn = new CoinController[5];
        for (int i = 0; i < board.CoinBtn.Length; i++)
        {
            CoinController coin = board.CoinBtn[i] = Child<CoinController>(board.gameObject, "CoinBtn" + i);
            Engine.Wire(coin.gameObject);
            coin.Index = i;
            // Chip button i takes board.CoinValue[i], so CoinValue must hold at least five entries
            // or this indexing throws.
            coin.SetValue(board.CoinValue[i]);
            coin.Selected.SetActive(false);
        }
        board.BatDia.Chips = new UISprite[4];
        for (int i = 0; i < board.BatDia.Chips.Length; i++)
            board.BatDia.Chips[i] = Child<UISprite>(board.BatDia.gameObject, "Chip" + i);
        board.HistoryController.ItemPrefab = xocDiaHistoryItem;
        XocdiaTutorial tutorial = board.Tutorial;
        tutorial.Tutorials = new GameObject[4];
        for (int i = 0; i < tutorial.Tutorials.Length; i++)
        {
            // All four steps, Tutorial0 to Tutorial3, start hidden, as do the invite and cancel
            // controls below.
            tutorial.Tutorials[i] = Icon(tutorial.gameObject, "Tutorial" + i);
            tutorial.Tutorials[i].SetActive(false);
        }
        tutorial.InviteTutorial.SetActive(false);
        tutorial.CancelTut.SetActive(false);
    }
}
