// Stand-in for the PUN classic and ExitGames.Client.Photon data types the game uses
// (PUN/Photon is not available here).
using System.Collections.Generic;

// The game names ConnectionProtocol without a using of ExitGames.Client.Photon, so it is declared globally here.
public enum ConnectionProtocol : byte
{
    Tcp = 1
}

namespace ExitGames.Client.Photon
{
    // An operation's reply or a server push, as the game server sends it.
    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;

        // An absent key gives null.
        public object this[byte parameterCode]
        {
            get
            {
                object value;
                Parameters.TryGetValue(parameterCode, out value);
                return value;
            }
        }
    }

    // Photon event; the game only names the type in its handlers' signatures.
    public class EventData
    {
    }
}

public enum DisconnectCause
{
    ExceptionOnConnect = 1023,
    InvalidRegion = 32756
}

public enum CustomAuthenticationType : byte
{
    None = byte.MaxValue
}

public class AuthenticationValues
{
    public CustomAuthenticationType AuthType;
}

public class RoomOptions
{
    public byte MaxPlayers;
}

public class TypedLobby
{
}

public class PhotonPlayer
{
}

public class Room
{
    public string Name { get; internal set; }
    public int PlayerCount { get; internal set; }
}
