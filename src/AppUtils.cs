/*
 * Text helpers for the UI. They write money and counts with dot thousands separators and comma
 * decimals, cut long names, and look up a game's display name. The login input checks show a toast
 * and return false when the input fails.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

public class AppUtils
{
	private static NumberFormatInfo MoneyFormat = new NumberFormatInfo { NumberGroupSeparator = ".", NumberDecimalSeparator = "," };
	private static string[] MoneyUnits = { "", "K", "M", "B" };

	// Full: 1.234.567; short: 1,23M. The sign goes before the amount, the unit after it.
	public static string FormatMoney (long money, bool full = false, string unit = "", string sign = "")
	{
		// The magnitude is formatted and the minus is added back as the sign below, so -1500 gives
		// "-1,5K".
		long value = money < 0 ? -money : money;
		string text;
		if (full || value < 1000) {
			text = value.ToString ("#,0", MoneyFormat);
		} else {
			int i = 0;
			double shortValue = value;
			// Divides by 1000 once per unit, up to B. For example, 1234567 becomes 1.234567 with
			// i=2 and prints as "1,23M". Past B the unit stays B, so 5000000000000 gives "5000B".
			while (shortValue >= 1000 && i < MoneyUnits.Length - 1) {
				shortValue /= 1000;
				i++;
			}
			text = shortValue.ToString ("0.##", MoneyFormat) + MoneyUnits [i];
		}
		// A sign the caller passes is kept even for a negative amount; an empty sign becomes "-"
		// only when money is negative.
		if (string.IsNullOrEmpty (sign) && money < 0)
			sign = "-";
		return sign + text + (string.IsNullOrEmpty (unit) ? string.Empty : " " + unit);
	}

	public static string Format (int value)
	{
		return value.ToString ("#,0", MoneyFormat);
	}

	public static string formatUsername (string name, int max_length)
	{
		// A longer name keeps max_length characters and gains "...", so the result can be three
		// characters longer than max_length.
		return name.Length > max_length ? name.Substring (0, max_length) + "..." : name;
	}

	public static string formatContent (string content, int max_length)
	{
		return formatUsername (content, max_length);
	}

	public static string GetGameName (GameCode code)
	{
		CGame game = GameController.ListGames == null ? null : GameController.ListGames.FirstOrDefault (g => g.Id == code);
		return game != null ? game.Name : code.ToString ();
	}

	public static bool ValidateUsername (string username)
	{
		// Accepts 6 to 20 ASCII letters, digits or underscores.
		if (!Regex.IsMatch (username, "^[a-zA-Z0-9_]{6,20}$")) {
			GameController.showToast ("Tên đăng nhập phải dài 6 đến 20 ký tự, chỉ gồm chữ, số và dấu _");
			return false;
		}
		return true;
	}

	public static bool ValidatePassword (string password)
	{
		if (password.Length < 6 || password.Length > 30) {
			GameController.showToast ("Mật khẩu phải dài 6 đến 30 ký tự");
			return false;
		}
		return true;
	}
}
