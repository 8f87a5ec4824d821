// The game texts and the server's data configs (tag 209).
public static class Config
{
	public static DataConfig DataConfig = new DataConfig ();

	public static string GetText (string key)
	{
		return Localization.Get (key);
	}
}
