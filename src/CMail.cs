/// <summary>
/// Mail record with key, friend id, display name, content, type, and reply and new flags.
/// </summary>
public class CMail
{
    public string Key { get; set; }
    public int IdFriend { get; set; }
    public string DisplayName { get; set; }
    public string Content { get; set; }
    public TypeMail TypeMail { get; set; }
    public bool IsReply { get; set; }
    public bool IsNew { get; set; }

    public CMail()
    {
    }
}
