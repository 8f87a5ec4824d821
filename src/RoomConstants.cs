/// <summary>
/// Room fill levels ordered EMPTY to FULL, plus serializable room tiers.
/// </summary>
public enum RoomStatus
{
	EMPTY,
	LOW,
	MEDIUM,
	FULL,
}

[System.Serializable]
public enum RoomType
{
	BINH_DAN = 0,
	DAI_GIA,
	TRIEU_PHU,
	VIP
}
