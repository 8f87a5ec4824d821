/*
 * Holds the local player's profile in static properties. Every set of Zen or Gold raises
 * OnZenChange or OnGoldChange, even when the value is unchanged, so listeners can refresh.
 * setBalance applies a balance only for this player or for one currency. clearUserInfor resets
 * everything, which also fires both events with 0.
 */
using System;

// The local player.
public static class Mine
{
	public static event Action OnZenChange;
	public static event Action OnGoldChange;

	private static long zen;
	private static long gold;

	public static int Id { get; set; }
	public static string Username { get; set; }
	public static string Password { get; set; }
	public static string DisplayName { get; set; }
	public static string StatusText { get; set; }
	public static string Address { get; set; }
	public static string PhoneNumber { get; set; }
	public static string RegisterTime { get; set; }
	public static int Level { get; set; }

	public static PlayerStatus Status { get; set; }
	public static int ServerPosition { get; set; }
	public static bool IsBoardOwner { get; set; }
	public static bool AlowInvitePlay { get; set; }

	public static long Zen {
		get { return zen; }
		set {
			zen = value;
			if (OnZenChange != null)
				OnZenChange ();
		}
	}

	public static long Gold {
		get { return gold; }
		set {
			gold = value;
			if (OnGoldChange != null)
				OnGoldChange ();
		}
	}

	public static void setBalance (long zen, long gold, int playerNo)
	{
		// Balance updates carry a player number, and updates for any other player are ignored.
		if (playerNo == Id) {
			Zen = zen;
			Gold = gold;
		}
	}

	public static void setBalance (long balance, TypeMoney type_money)
	{
		// A TypeMoney other than Zen or Gold changes nothing.
		if (type_money == TypeMoney.Zen)
			Zen = balance;
		else if (type_money == TypeMoney.Gold)
			Gold = balance;
	}

	public static void setAlowInvitePlay (bool alow)
	{
		AlowInvitePlay = alow;
		MessageSender.MUpdateAlowInvitePlay (alow);
	}

	public static void clearUserInfor ()
	{
		Id = 0;
		Username = Password = DisplayName = StatusText = Address = PhoneNumber = RegisterTime = string.Empty;
		Level = 0;
		Status = PlayerStatus.NONE;
		ServerPosition = 0;
		IsBoardOwner = false;
		Zen = 0;
		Gold = 0;
	}
}
