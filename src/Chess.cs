/// <summary>
/// Enumerations for server choices, piece kinds, cell symbols, board and run modes, and battle
/// stages; stateBattle is stored in a single byte.
/// </summary>
public enum SRVADD
{
	LOCALHOST,
	DEV_GLOBAL_SERVER,
	TIEN_TM,
	HOANG_KM,
	ANHNN,
	LIVE_GLOBAL_SERVER,
	ABT_GLOBAL_SERVER
}

public enum TypePiece
{
	GENERAL = 0,
	BISHOP = 1,
	ELEPHANT = 2,
	KNIGHT = 3,
	ROOK = 4,
	CANON = 5,
	PAWN = 6
}

public enum TypeCell
{
	TOM,
	CUA,
	CA,
	BAU,
	GA,
	HUOU
}

public enum TypeBoard
{
	SOLO,
	DEFAULT
}

public enum status_run
{
	BtAutoPlayCard,
	BtPlayCard,
	PlayerCard,
	BoardCard,
	InvitePlayer,
}

public enum stateBattle : byte
{
	NONE,
	START_GAME,
	PLAYING_GAME,
	END_GAME
}
