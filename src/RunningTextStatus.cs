/// <summary>
/// Running text states: NONE, or moving via MOVE, UP or DOWN.
/// </summary>
public enum RunningTextStatus
{
	NONE,
	MOVE,
	UP,
	DOWN
}
