namespace Commons
{
    // Keys of a mini-game request: the game's code, the sub-operation and the money type of a
    // ranking (the same keys MiniGameManager routes by: 102 and 103).
    public enum ParameterCode : byte
    {
        TypeRank = 1,
        UserID = 102,
        OperationCode = 103
    }
}
