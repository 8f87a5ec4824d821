/// <summary>
/// Callback invoked with a single long value; it returns nothing.
/// </summary>
public delegate void SlderCallBack (long value);
