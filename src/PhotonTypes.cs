using ExitGames.Client.Photon;

/// <summary>
/// Kind of server the client is connected to.
/// </summary>
public enum ServerConnection
{
	MasterServer,
	GameServer,
	NameServer
}

/// <summary>
/// Options for synchronization.
/// </summary>
public enum ViewSynchronization
{
	Off,
	ReliableDeltaCompressed,
	Unreliable,
	UnreliableOnChange
}
