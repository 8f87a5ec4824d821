using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Holder
{
    /*
     * A Co Tuong piece: its colour, its square (see Position), whether it is taken, and its image
     * on the board, a tap on which goes to CotuongBoardController.onPieceClick. Each kind lists the
     * squares it may move to under the rules of its kind, blocking pieces included; whether the
     * move leaves its own general in check is the board's test.
     */
    public abstract class Piece
    {
        const float CELL = 75f;

        public int IdPiece;
        public int mColor;
        public bool isDead;
        public int mSquarePos;
        public GameObject View;

        protected int side;
        private bool selected;

        protected Piece(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index)
        {
            mColor = color;
            string colorName = color == CtConst.COLOR_RED ? "red" : "black";
            View = new GameObject(colorName + "_" + type.ToString().ToLower() + index);
            View.transform.parent = parent.transform;
            View.transform.localScale = Vector3.one;
            View.AddComponent<UISprite>().spriteName = colorName + "_" + type.ToString().ToLower();
            EventDelegate.Add(View.AddComponent<UIButton>().onClick, () => board.onPieceClick(this, mColor == board.userColor));
        }

        // The local position on the board of point x (0-8 from the left), y (0-9 from the top).
        public static Vector3 toRealPos(int x, int y)
        {
            return new Vector3((x - 4) * CELL, (4.5f - y) * CELL, 0);
        }

        public Vector3 getUIPos()
        {
            return toRealPos(Position.POS_X(mSquarePos) - 3, Position.POS_Y(mSquarePos) - 3);
        }

        public void setLocation(int square)
        {
            mSquarePos = square;
        }

        public int getLocation()
        {
            return mSquarePos;
        }

        public void setSide(int side)
        {
            this.side = side;
        }

        public void setSelected(bool selected)
        {
            this.selected = selected;
        }

        public bool isSelected()
        {
            return selected;
        }

        public void render()
        {
            View.SetActive(!isDead);
            View.transform.localPosition = getUIPos();
        }

        public void renderRemove()
        {
            View.SetActive(false);
        }

        public bool canMoveTo(CotuongBoardController board, int square)
        {
            return getAvailableMove(board).Contains(square);
        }

        public int[] getAvailableMove(CotuongBoardController board)
        {
            return moves(board).Where(square => onBoard(square) && !isOwn(board, square)).ToArray();
        }

        protected abstract IEnumerable<int> moves(CotuongBoardController board);

        protected static bool onBoard(int square)
        {
            int x = Position.POS_X(square), y = Position.POS_Y(square);
            return x >= 3 && x <= 11 && y >= 3 && y <= 12;
        }

        protected bool isOwn(CotuongBoardController board, int square)
        {
            Piece piece = board.getPieceAt2(square);
            return piece != null && piece.mColor == mColor;
        }

        protected static bool isEmpty(CotuongBoardController board, int square)
        {
            return board.getPieceAt2(square) == null;
        }

        // The palace of this piece's side: files 6-8, the three ranks nearest its edge.
        protected bool inPalace(int square)
        {
            int x = Position.POS_X(square), y = Position.POS_Y(square);
            return x >= 6 && x <= 8 && (side == CtConst.FIELD_BOTTOM ? y >= 10 : y <= 5);
        }

        // This piece's side of the river.
        protected bool onOwnHalf(int square)
        {
            return side == CtConst.FIELD_BOTTOM ? Position.POS_Y(square) >= 8 : Position.POS_Y(square) <= 7;
        }

        protected int forward
        {
            get { return side == CtConst.FIELD_BOTTOM ? -16 : 16; }
        }

        protected static readonly int[] ORTHOGONAL = { 1, -1, 16, -16 };
        protected static readonly int[] DIAGONAL = { 15, 17, -15, -17 };

        // Squares along one direction until the edge or a piece, that piece's square included.
        protected static IEnumerable<int> slide(CotuongBoardController board, int from, int step)
        {
            for (int square = from + step; onBoard(square); square += step)
            {
                yield return square;
                if (!isEmpty(board, square))
                    yield break;
            }
        }
    }

    public class General : Piece
    {
        public General(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index)
            : base(board, parent, color, type, index) { }

        protected override IEnumerable<int> moves(CotuongBoardController board)
        {
            return ORTHOGONAL.Select(step => mSquarePos + step).Where(inPalace);
        }
    }

    // The advisor ("sĩ"): one point diagonally inside the palace.
    public class Bishop : Piece
    {
        public Bishop(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index)
            : base(board, parent, color, type, index) { }

        protected override IEnumerable<int> moves(CotuongBoardController board)
        {
            return DIAGONAL.Select(step => mSquarePos + step).Where(inPalace);
        }
    }

    // Two points diagonally, not across the river, unless the point between is taken.
    public class Elephant : Piece
    {
        public Elephant(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index)
            : base(board, parent, color, type, index) { }

        protected override IEnumerable<int> moves(CotuongBoardController board)
        {
            return DIAGONAL.Where(step => isEmpty(board, mSquarePos + step))
                .Select(step => mSquarePos + 2 * step).Where(square => onBoard(square) && onOwnHalf(square));
        }
    }

    // One point straight then one diagonally outwards, unless the point next to it is taken.
    public class Knight : Piece
    {
        public Knight(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index)
            : base(board, parent, color, type, index) { }

        protected override IEnumerable<int> moves(CotuongBoardController board)
        {
            foreach (int leg in ORTHOGONAL)
            {
                if (!isEmpty(board, mSquarePos + leg))
                    continue;
                int side_step = leg == 1 || leg == -1 ? 16 : 1;
                yield return mSquarePos + 2 * leg + side_step;
                yield return mSquarePos + 2 * leg - side_step;
            }
        }
    }

    public class Rook : Piece
    {
        public Rook(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index)
            : base(board, parent, color, type, index) { }

        protected override IEnumerable<int> moves(CotuongBoardController board)
        {
            return ORTHOGONAL.SelectMany(step => slide(board, mSquarePos, step));
        }
    }

    // Moves like a rook to an empty point; takes by jumping exactly one piece.
    public class Canon : Piece
    {
        public Canon(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index)
            : base(board, parent, color, type, index) { }

        protected override IEnumerable<int> moves(CotuongBoardController board)
        {
            foreach (int step in ORTHOGONAL)
            {
                int screen = -1;
                foreach (int square in slide(board, mSquarePos, step))
                {
                    if (isEmpty(board, square))
                        yield return square;
                    else
                        screen = square;
                }
                if (screen < 0)
                    continue;
                int target = slide(board, screen, step).LastOrDefault();
                if (target != 0 && !isEmpty(board, target))
                    yield return target;
            }
        }
    }

    // One point forward; sideways too once across the river.
    public class Pawn : Piece
    {
        public Pawn(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index)
            : base(board, parent, color, type, index) { }

        protected override IEnumerable<int> moves(CotuongBoardController board)
        {
            yield return mSquarePos + forward;
            if (!onOwnHalf(mSquarePos))
            {
                yield return mSquarePos + 1;
                yield return mSquarePos - 1;
            }
        }
    }
}
