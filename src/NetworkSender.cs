using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.ObneLio.Games;

// Xoc Dia's JSON messages ("codeRun" requests and replies), carried as board turns: the request
// goes out as a turn with the JSON bytes under ParamterCode.JSON, and the replies arrive as turn
// events (tag 210) with the same key.
public static class NetworkSender
{
    public static void SendResquest(RequestBase request)
    {
        MessageSender.MTurn(new Dictionary<byte, object>()
        {
            { (byte)ParamterCode.JSON, RequestBase.DoSeriallize(request) }
        });
    }

    public static bool IsJsonMessage(OperationResponse operation_response)
    {
        return operation_response.Parameters.ContainsKey((byte)ParamterCode.JSON) && operation_response[(byte)ParamterCode.JSON] is byte[];
    }

    public static ResponseBase GetResponse(OperationResponse operation_response)
    {
        return ResponseBase.DoDeseriallize((byte[])operation_response[(byte)ParamterCode.JSON]);
    }
}
