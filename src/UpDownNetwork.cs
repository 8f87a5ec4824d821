using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.CommonData;

// Up/Down's JSON messages ("codeRun" requests and replies), carried by the mini-game operation: the
// game's code, sub-operation SubOperationCode.MiniGame and the JSON bytes under ParamterCode.JSON.
public static class UpDownNetwork
{
    public static void SendResquest(RequestBase request)
    {
        MiniGameManager.SendMessage(new Dictionary<byte, object>()
        {
            { (byte)PARAM.GAME_ID, (int)GameCode.UP_DOWN },
            { (byte)PARAM.SUB_OP, (int)SubOperationCode.MiniGame },
            { (byte)ParamterCode.JSON, RequestBase.DoSeriallize(request) }
        });
    }

    public static ResponseBase GetResponse(OperationResponse operationResponse)
    {
        return ResponseBase.DoDeseriallize((byte[])operationResponse[(byte)ParamterCode.JSON]);
    }
}
