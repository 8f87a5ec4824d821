using UnityEngine;

// The login screen. After a successful login, a reload of the scene (lost connection) logs in
// again with the saved account, unless isReload was cleared (logout).
public class PanelLogin : MonoBehaviour
{
	private const string USERNAME_KEY = "@Username";
	private const string PASSWORD_KEY = "@Password";

	public static bool isReload = false;

	public UIInput inputUsername;
	public UIInput inputPassword;
	public UIButton btnLogin;
	public UIButton btnRegister;

	void Awake ()
	{
		EventDelegate.Set (btnLogin.onClick, onLoginClick);
		EventDelegate.Set (btnRegister.onClick, onRegisterClick);
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Return)) {
			onLoginClick ();
		}
	}

	public void show ()
	{
		gameObject.SetActive (true);
		inputUsername.value = PlayerPrefs.GetString (USERNAME_KEY, string.Empty);
		inputPassword.value = string.Empty;
		if (isReload && PlayerPrefs.HasKey (PASSWORD_KEY)) {
			doLogin (inputUsername.value, PlayerPrefs.GetString (PASSWORD_KEY));
		}
	}

	public void onLoginClick ()
	{
		string username = inputUsername.value.Trim ();
		string password = inputPassword.value.Trim ();
		if (!AppUtils.ValidateUsername (username) || !AppUtils.ValidatePassword (password)) {
			return;
		}
		Mine.Password = password;
		string passwordHash = Utils.Md5 (password + username);
		if (!PhotonNetwork.connected) {
			NetworkController.Instance.Connect (delegate() {
				doLogin (username, passwordHash);
			});
		} else {
			doLogin (username, passwordHash);
		}
	}

	private void doLogin (string username, string password_hash)
	{
		GameController.onLoading (true);
		MessageSender.MLogin (LoginType.NORMAL, username, password_hash);
	}

	public void onRegisterClick ()
	{
		GameController.Instance.setScreen (ScreenCode.REGISTER);
	}

	// Saves the account typed on this screen or on the register screen (Mine.Password).
	public static void onLoginSuccess ()
	{
		isReload = true;
		if (!string.IsNullOrEmpty (Mine.Password)) {
			PlayerPrefs.SetString (USERNAME_KEY, Mine.Username);
			PlayerPrefs.SetString (PASSWORD_KEY, Utils.Md5 (Mine.Password + Mine.Username));
			PlayerPrefs.Save ();
		}
	}
}
