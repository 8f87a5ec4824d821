/// <summary>
/// Promotion record of name, description and a value kept as text.
/// </summary>
public class CPromotion
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string Value { get; set; }

    public CPromotion()
    {
    }
}
