// Fixed values of the client build. The support link and the OTP service's address and keys were
// build settings of the product and are not part of this code, so they are empty here: the support
// button then does nothing and the OTP check is not configured.
public static class Const
{
    public const string LinkSupport = "";
    public const string CheckOtpUrl = "";
    public const string client_key = "";
    public const string client_scecret = "";
}
