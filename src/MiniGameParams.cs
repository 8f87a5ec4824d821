// The operation that carries every mini-game request and reply (NetworkManager routes it to
// MiniGameManager), its parameter keys and the sub-operations MiniGameManager and the games send.
public class OperationCode
{
    public const byte MINI_GAMES = 101;
}

public enum PARAM : byte
{
    TYPE_MONEY = 1,
    PAGE_SIZE = 2,
    BET_TYPE = 3,
    INDEX_START = 4,
    GAME_ID = 102,
    SUB_OP = 103
}

public enum SUB_OP
{
    TO_GAME = 200,
    GAME_LIST = 201,
    HISTORY_PHIEN = 448
}
