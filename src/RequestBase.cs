using System.Text;
using SimpleJSON;

// A JSON service request: Data travels as UTF-8 JSON bytes under ParamterCode.JSON.
public class RequestBase
{
	public JSONClass Data = new JSONClass ();

	public static byte[] DoSeriallize (RequestBase request)
	{
		return Encoding.UTF8.GetBytes (request.Data.ToString ());
	}
}
