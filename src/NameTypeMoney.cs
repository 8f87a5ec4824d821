/*
 * Maps a TypeMoney value to its display name; None and any unlisted value give an empty string.
 */
using UnityEngine;

public class NameTypeMoney{
	private static string None { get { return string.Empty; } }
	private static string Zen { get { return "Zen"; } }
	private static string Gold { get { return "Gold"; } }
	
	public static string Get(TypeMoney type_money)
	{
		switch(type_money)
		{
		case TypeMoney.None:
			return None;
		case TypeMoney.Zen:
			return Zen;
		case TypeMoney.Gold:
			return Gold;
		default:
			return None;
		}
	}
}
