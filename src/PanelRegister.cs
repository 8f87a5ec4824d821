/*
 * Runs the account-registration form. show() clears the three inputs. onRegisterClick, also fired
 * by Return, validates the inputs, connects to Photon first if needed, and then calls doRegister.
 * doRegister turns on the loading indicator, packs the login type, trimmed username, password hash
 * and device details into a byte-keyed dictionary for MessageSender.MRegister, and keeps the plain
 * password in Mine.Password. Escape returns to the login screen only while none of the listed
 * GameController popups is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelRegister : MonoBehaviour
{
	
	public UIInput inputUsername;
	public UIInput inputPassword;
	public UIInput inputPasswordRepeat;
	
	void Update ()
	{
		// Escape is ignored here while any of these popups is active, so the registration screen
		// is not left from behind an open popup.
		if (Input.GetKeyDown (KeyCode.Escape) && !GameController.Instance.PopupRankings.gameObject.activeSelf
				&& !GameController.Instance.PopupUserInfos.gameObject.activeSelf
				&& !GameController.Instance.PopupConfirm.gameObject.activeSelf
				&& !GameController.Instance.PopupConfirm2.gameObject.activeSelf && !GameController.Instance.PopupSettings.gameObject.activeSelf
				&& !GameController.Instance.PopupInfo.gameObject.activeSelf && !GameController.Instance.PopupInviteToPlay.gameObject.activeSelf) {
				btnBackClick ();
		}
		
		// Return submits regardless of which input has focus, but validation still runs first.
		if (Input.GetKeyDown (KeyCode.Return)) {
				onRegisterClick ();
		}
	}
	
	public void show ()
	{		
		gameObject.SetActive (true);
		inputUsername.value = string.Empty;
		inputPassword.value = string.Empty;
		inputPasswordRepeat.value = string.Empty;
	}
	
	public void onRegisterClick ()
	{
		if (!ValidateInput ()) {
				return;
		}
		if (!PhotonNetwork.connected) {
			// doRegister is handed to Connect as a callback instead of being called now, so the
			// request waits for the connection attempt.
			NetworkController.Instance.Connect (delegate() {doRegister(LoginType.NORMAL);});
		}
		else
		{
			doRegister(LoginType.NORMAL);
		}
	}
	
	public void doRegister(LoginType login_type)
	{
		GameController.onLoading(true);
		// The device identifier, OS, model, CP id, client version and config-loaded flag travel
		// with the credentials.
		string IMEI = SystemInfo.deviceUniqueIdentifier.ToString();
		string OS = GameController.getDeviceOs();
		string DeviceName = SystemInfo.deviceModel.ToString();
		int cpId = ApplicationConfig.CP_ID;
		string Version = GameController.Instance.Version;

		var data = new Dictionary<byte,object>();
		data[(byte)1] = login_type;
		data[(byte)2] = inputUsername.value.Trim();
		// For NORMAL logins, the trimmed password is hashed with the trimmed username appended:
		// password abc and user xyz hash the string abcxyz. Other login types send the raw,
		// untrimmed input.
		data[(byte)3] = login_type==LoginType.NORMAL?Utils.Md5(inputPassword.value.Trim() + (string)data[(byte)2]):inputPassword.value;
		data[(byte)4] = cpId;
		data[(byte)5] = IMEI;
		data[(byte)6] = OS;
		data[(byte)7] = DeviceName;
		data[(byte)8] = Version;
		data[(byte)9] = GameController.DataConfigLoaded;
		MessageSender.MRegister(data);
		// Only NORMAL registrations keep the trimmed plain password; every other type stores an
		// empty string.
		Mine.Password = login_type==LoginType.NORMAL?inputPassword.value.Trim():string.Empty;
	}
	
	bool ValidateInput ()
	{
		string username = inputUsername.value.Trim ();
		string password = inputPassword.value.Trim ();
		string repassword = inputPasswordRepeat.value.Trim ();
		// This method shows no toast of its own when the AppUtils checks fail. The mismatch toast
		// appears only when both of those checks pass.
		if (AppUtils.ValidateUsername (username) && AppUtils.ValidatePassword (password)) 
		{
			if(password != repassword)
			{
				GameController.showToast(Config.GetText("PASSWORD_KHONG_GIONG_NHAU"));
				return false;
			}
			else
			{
				return true;
			}
		} 
		else 
		{
			return false;
		}
	}
	
	public void btnBackClick ()
	{				
		GameController.Instance.setScreen (ScreenCode.LOGIN, true);
	}
	
	public void onHotlineClick ()
	{
		Application.OpenURL (string.Format ("tel://{0}", GameController.Instance.Hotline));
	}

}
