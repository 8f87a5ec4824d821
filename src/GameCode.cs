// The server's game codes: the main games' CGame.Id and the mini games' IGame.Code.
public enum GameCode
{
	ALL = -1,
	NONE = 0,
	BA_CAY = 1,
	TIEN_LEN_MIEN_NAM = 2,
	TLMN_NEW = 3,
	SAM = 4,
	PHOM = 5,
	POKER = 6,
	XOC_DIA = 7,
	CO_TUONG = 8,
	SLOT_MACHINE = 9,
	TOM_CUA_CA = 11,
	TAI_XIU = 10,
	MINI_POKER = 12,
	UP_DOWN = 13
}
