/// <summary>
/// Data record for an event: id, name, description and time text.
/// </summary>
public class CEvent
{
    public int EventId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Time { get; set; }

    public CEvent() {
    }
}
