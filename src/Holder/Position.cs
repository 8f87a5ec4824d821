using Holoville.HOTween;
using UnityEngine;

namespace Holder
{
    // Co Tuong squares: square = x + (y << 4), with the 9 files at x 3 to 11 and the 10 ranks at
    // y 3 (top) to 12 (bottom), so a square's neighbours are +-1 and +-16.
    public static class Position
    {
        const float MOVE_TIME = 0.25f;

        public static int toSquare(int x, int y)
        {
            return (x + 3) + ((y + 3) << 4);
        }

        public static int POS_X(int square)
        {
            return square & 15;
        }

        public static int POS_Y(int square)
        {
            return square >> 4;
        }

        // The same square seen from the other side of the board.
        public static int rotate(int square)
        {
            return 254 - square;
        }

        // Moves the piece's image from one square to the other; the piece's square is set apart.
        public static void doMoveView(Piece piece, int from, int to)
        {
            Transform view = piece.View.transform;
            view.localPosition = Piece.toRealPos(POS_X(from) - 3, POS_Y(from) - 3);
            HOTween.To(view, MOVE_TIME, new TweenParms().Prop("localPosition", Piece.toRealPos(POS_X(to) - 3, POS_Y(to) - 3)));
        }
    }
}
