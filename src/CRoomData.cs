/// <summary>
/// Room record holding minimum and maximum bet, name and status.
/// </summary>
public class CRoomData
{
    public int MinBet { get; set; }
    public int MaxBet { get; set; }
    public string Name { get; set; }
    public RoomStatus Status { get; set; }

    public CRoomData()
    {
    }
}
