using UnityEngine;

// The Co Tuong table's scene data: its seat (with the game clock) and the legal-square marker.
public static partial class MainScene
{
    static GameObject cotuongPlayer, cotuongCanMove;

    static void CoTuongData(GameController game)
    {
        if (cotuongPlayer == null)
        {
            cotuongPlayer = SeatPrefab<CotuongPlayer>("CotuongPlayer");
            CotuongPlayer seat = cotuongPlayer.GetComponent<CotuongPlayer>();
            // GameConfigs places no second card row for Co Tuong; the seat carries the game clock.
            Drop(ref seat.CardsArea2);
            seat.mTotalTimerScript = Child<TotalTimer>(cotuongPlayer, "TotalTimer");
            Engine.Wire(seat.mTotalTimerScript.gameObject);
            seat.FillTimer.sprFill.spriteName = "sprFill";
            cotuongCanMove = Engine.CreatePrefab("CotuongCanMove");
            cotuongCanMove.AddComponent<UISprite>().spriteName = "can_move";
        }
        ResourceControllers.prefabCotuongPlayer = cotuongPlayer;
        ResourceControllers.prefabCotuongCanMove = cotuongCanMove;
        // Draw, undo and resign.
        CotuongBoardController board = game.CotuongBoardController;
        foreach (GameObject button in new[] { board.btnDraw, board.btnReGamble, board.btnLoser })
            button.AddComponent<UIButton>();
    }
}
