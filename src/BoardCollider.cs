using Holder;
using UnityEngine;

// The Co Tuong board surface: a tap on a point of the board (x 0-8 from the left, y 0-9 from the
// top) moves the selected piece there.
public class BoardCollider : MonoBehaviour
{
    public CotuongBoardController CurrentBoard;

    public void onClickPoint(int x, int y)
    {
        CurrentBoard.checkAndMoving(Position.toSquare(x, y));
    }
}
