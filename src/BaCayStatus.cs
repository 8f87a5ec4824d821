// Ba Cay sub-states, phases in play order (the board compares them with >=), each phase followed by
// the action the players take in it.
public enum BaCayStatus : int
{
	NONE,
	POOLING,
	POOLED,
	BETTING,
	CHANGE_BET,
	OPEN_CARD,
	FINISHED,
	CALCULATE_POOLED
}

// A Ba Cay hand type as the server sends it at the reveal; no code reads a value.
public enum BacayType : int
{
}

// A Ba Cay seat's result at the end of a hand; the board pays the seat for WIN, SAP_DE and YELLOW_GREEN.
public enum BacayResult : int
{
	WIN,
	LOSE,
	SAP_DE,
	YELLOW_GREEN
}
