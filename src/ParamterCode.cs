// Parameter keys of the JSON services' operations.
public enum ParamterCode : byte
{
	JSON = 1
}
