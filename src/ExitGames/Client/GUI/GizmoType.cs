namespace ExitGames.Client.GUI
{
	/// <summary>
	/// All Gizmo possible types.
	/// </summary>
	public enum GizmoType
	{
		WireSphere,
		Sphere,
		WireCube,
		Cube
	}
}
