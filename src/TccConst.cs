/// <summary>
/// Shared constants for the game. They cover six symbol ids 0–5 that index the two sprite-name
/// arrays, three room tiers each with three chip amounts per currency, the byte keys 20–37 used for
/// data fields in messages, and the markers 2 and 3 for doubled and tripled results.
/// </summary>
public class TccConst
{
    public const int TOM = 0;
    public const int CUA = 1;
    public const int CA = 2;
    public const int BAU = 3;
    public const int GA = 4;
    public const int HUOU = 5;

    /// <summary>
    /// Indexed by symbol id; TccShake.showDices maps each die value through this array, so values
    /// must stay within 0–5.
    /// </summary>
    public static string[] NameSprites = { "xx-tom-2", "xx-cua-2", "xx-ca-2", "xx-bau-2", "xx-ga-2", "xx-huou-2" };
    public static string[] CellSprites = { "tom2", "cua2", "ca2", "bau2", "ga2", "huou2" };

    public const int TYPE_ROOM_1 = 0;
    public const int TYPE_ROOM_2 = 1;
    public const int TYPE_ROOM_3 = 2;

    /// <summary>
    /// Each tier's chips are ten times the previous tier's, and in the same tier the Zen chips are
    /// a tenth of the coin chips.
    /// </summary>
    public static int[] TYPE_AMOUNT_COIN_1 = { 1000, 5000, 10000 };
    public static int[] TYPE_AMOUNT_COIN_2 = { 10000, 50000, 100000 };
    public static int[] TYPE_AMOUNT_COIN_3 = { 100000, 500000, 1000000 };

    public static int[] TYPE_AMOUNT_ZEN_1 = { 100, 500, 1000 };
    public static int[] TYPE_AMOUNT_ZEN_2 = { 1000, 5000, 10000 };
    public static int[] TYPE_AMOUNT_ZEN_3 = { 10000, 50000, 100000 };

    public const byte DATA_CURRENT_STATE = 20;
    public const byte DATA_TYPE_MONEY = 21;
    public const byte DATA_BALANCE_ZEN = 22;
    public const byte DATA_TIME_COUNT = 23;
    public const byte DATA_SHAKE_HISTORIES = 24;
    public const byte DATA_TOTAL_BET = 25;
    public const byte DATA_USER_BET = 26;
    public const byte DATA_BOARD_NUMBER = 27;
    public const byte DATA_BET_BALANCE = 28;
    public const byte DATA_USER_SEND_BET = 29;
    public const byte DATA_SHAKE = 30;
    public const byte DATA_WIN_BALANCE_ZEN = 31;
    public const byte DATA_LIST_RESULT = 32;
    public const byte DATA_LUCKY_NUMBER = 33;
    public const byte DATA_TURN = 34;
    public const byte DATA_WIN_BALANCE_COIN = 35;
    public const byte DATA_BALANCE_COIN = 36;
    public const byte DATA_USER_ID = 37;

    /// <summary>
    /// TccLuckyNumber.onVisibleMark shows the x2 or x3 mark for these values.
    /// </summary>
    public const int DUPLICATED = 2;
    public const int TRIPLE = 3;

}
