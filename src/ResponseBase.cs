using System.Text;
using SimpleJSON;

// A JSON service reply, parsed from the UTF-8 JSON bytes under ParamterCode.JSON.
public class ResponseBase
{
	public JSONNode Data;

	public static ResponseBase DoDeseriallize (byte[] data)
	{
		return new ResponseBase { Data = JSON.Parse (Encoding.UTF8.GetString (data)) };
	}
}
