/// <summary>
/// Login and register pair with string callbacks; top-up and info take zen amounts.
/// </summary>
public interface WelsaLinInterface
{
	void AutoLogin ();
	void Login ();
	void Register ();
	void LoginCallback (string data);
	void RegisterCallback (string data);
	void Logout ();
	void Topup (long zen);
	void TopupCallback ();
	void ShowInfo (long zen);
}
