/// <summary>
/// Data record for an advertised event with title, detail text, link and image link.
/// </summary>
public class CAds
{
    public int EventID { get; set; }
    public string Title { get; set; }
    public string Detail { get; set; }
    public string Link { get; set; }
    public string LinkImage { get; set; }

    public CAds()
    {
    }
}
