/// <summary>
/// Seven gift kinds, numbered 0 (BEER) to 6 (ROSE) in declaration order.
/// </summary>
public enum GiftInBoardCode
{
	BEER,
	BEAR,
	CANDY,
	COFFEE,
	CIGARETTE,
	GRENADE,
	ROSE
}
