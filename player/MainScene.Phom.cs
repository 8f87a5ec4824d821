using UnityEngine;

// The main scene's Phom data: the Phom seat prefab (set before GameConfigs is first read).
public static partial class MainScene
{
    static GameObject phomPlayer;

    static void PhomData(GameController game)
    {
        if (phomPlayer == null)
        {
            // A seat as TLMN's, with the discard row (CardsArea2), the meld rows (CardsArea3) and the
            // hand's points shown at the finish.
            phomPlayer = SeatPrefab<PhomPlayerController>("PhomPlayer");
            PhomPlayerController seat = phomPlayer.GetComponent<PhomPlayerController>();
            seat.CardsArea3 = new GameObject("CardsArea3");
            seat.CardsArea3.transform.SetParent(phomPlayer.transform, false);
            seat.lblCardPoint.transform.SetParent(seat.CardPoint.transform, false);
        }
        ResourceControllers.prefabPhomPlayer = phomPlayer;
        // The board's action buttons.
        PhomBoardController board = game.PhomBoardController;
        foreach (GameObject button in new[] { board.btnSortCards, board.btnGambleCards, board.btnKillCard, board.btnNewCard,
            board.btnShowMelds, board.btnSendCards, board.btnCancelSendCards })
            button.AddComponent<UIButton>();
    }
}
