/// <summary>
/// SMS record: phone number, money as text, balance and message text.
/// </summary>
public class CSMS
{
    public string PhoneNumber {
        get;
        set;
    }

    public string Money {
        get;
        set;
    }

    public int Balance {
        get;
        set;
    }

    public string Text {
        get;
        set;
    }

    public CSMS()
    {
    }
}
