/// <summary>
/// Declares no named members; its values can come only from casts or the default.
/// </summary>
public enum CardColor
{
}
