namespace Holder
{
    // Co Tuong constants: the two colours (red moves first), the two sides of the board a colour
    // plays from, and the index of the general among a colour's 16 pieces.
    public static class CtConst
    {
        public const int COLOR_RED = 0;
        public const int COLOR_BLACK = 1;
        public const int FIELD_BOTTOM = 0;
        public const int FIELD_TOP = 1;
        public const int PIECE_GENERAL = 0;
    }
}
