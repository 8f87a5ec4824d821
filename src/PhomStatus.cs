// Phom turn sub-states, as sent by the server in key 1 of a turn.
public enum PhomStatus : int
{
	NONE,
	DEAL_CARDS,
	NEW_TURN,
	SET_GAMBLE_CARD,
	GAMBLE_CARD,
	KILL_CARD,
	GET_NEW_CARD,
	SET_SHOW_MELD,
	SHOW_MELD,
	SET_SEND_CARD,
	SEND_CARD,
	FINISHED
}
