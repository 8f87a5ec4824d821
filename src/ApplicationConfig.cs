/// <summary>
/// Holds one fixed value, CP_ID, which is 1.
/// </summary>
public class ApplicationConfig
{
	public const int CP_ID = 1;
}
