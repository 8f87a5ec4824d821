// Poker hand states and actions, as sent in key 1 of a turn (210), both ways, and in key 21 of 206.
public enum PokerStatus : int
{
	NONE,
	DEAL_CARDS,
	NEW_TURN,
	CHECK,
	CALL,
	RAISE,
	ALL_IN,
	FOLD,
	BOARD_CARDS,
	FINISHED
}
