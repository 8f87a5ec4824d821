// Co Tuong states of a board (key 23 of the board info) and the kinds of turn a player sends or the
// server echoes (key 1, or key 5 for offers and check).
public enum CoTuongStatus : int
{
	START_GAME,
	PLAYING_GAME,
	END_GAME,
	TURN_DANH_CO,
	TURN_CHIEU_TUONG,
	TURN_HET_CO,
	TURN_XIN_THUA,
	TURN_CAU_HOA,
	TURN_HOA,
	TURN_DI_LAI,
	TURN_DONG_Y_DANH_LAI,
	STATUS_CHIEU_TUONG
}
