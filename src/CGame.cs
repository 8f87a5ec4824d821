/// <summary>
/// Data record describing a game: its GameCode id, code, name, short name, maximum players per
/// board, active flag and sort order.
/// </summary>
public class CGame
{
    public GameCode Id {
        get;
        set;
    }

    public string Code {
        get;
        set;
    }

    public string Name {
        get;
        set;
    }
    public string SortName {
        get;
        set;
    }

    public int MaxPlayerInBoard {
        get;
        set;
    }

    public bool Active {
        get;
        set;
    }

    public int Sort {
        get;
        set;
    }

    public CGame() {
    }
}
