// Stand-in for the WelsaLin SDK's top-up item (the SDK is not available here).
public class SDKRecharseCoinObject
{
    public string mRecharseName;
    public int mRecharseAmount;
    public int productPrice;
    public string mExtGame;
    public string build_number;
    public string build_version;
}
