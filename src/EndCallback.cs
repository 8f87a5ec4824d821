/// <summary>
/// A callback with no parameters, used by FillTimer's turn end and by the confirm popups.
/// </summary>
public delegate void EndCallback();
