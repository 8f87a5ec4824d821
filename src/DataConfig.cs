using System.Collections.Generic;

// The bet values of each game and room, as the server sends them with tag 209.
public class DataConfig
{
	private Dictionary<GameCode, Dictionary<RoomType, List<int>>> bets = new Dictionary<GameCode, Dictionary<RoomType, List<int>>> ();

	public void setIdsValue (GameCode game_id, RoomType room_id, int[] values)
	{
		if (!bets.ContainsKey (game_id))
			bets [game_id] = new Dictionary<RoomType, List<int>> ();
		bets [game_id] [room_id] = new List<int> (values);
	}

	public List<int> getIdsValue (GameCode game_id, RoomType room_id)
	{
		Dictionary<RoomType, List<int>> rooms;
		List<int> values;
		if (bets.TryGetValue (game_id, out rooms) && rooms.TryGetValue (room_id, out values))
			return values;
		return new List<int> ();
	}
}
