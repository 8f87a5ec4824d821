/// <summary>
/// Wait phases, with None first at 0, and round outcome codes.
/// </summary>
public enum StatusWait
	{
		None,
		WaitToBet,
		WaitToCanKeo,
		WaitToOpen,
		WaitToReturnResult,
	};

	public enum StatusResult
	{
		CHIEU_TUONG,
		THANG,
		HOA,
		THUA,
	}
