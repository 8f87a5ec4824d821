/*
 * Runs the settings popup. show loads the sound, vibration and invite switches from PlayerPrefs
 * and player state and picks which groups to show, while onCloseClick writes the switches back and
 * hides the popup. Sound changes apply immediately through the switch callbacks wired in OnEnable,
 * while the vibration and invite values are only read or saved elsewhere in the class. The popup
 * also opens the tutorial at the current game's page, opens the support link, confirms logout or
 * quit, and reveals a debug panel after repeated taps.
 */
using System;
using UnityEngine;

public class PopupSettings : MonoBehaviour
{
    public GameObject LogOutGroup;
    public GameObject QuitBoardGroup;
    public GameObject CheckedSound;
    public GameObject Vibration;
    public GameObject Speed;
    public GameObject Version;

    public UILabel lblVersion;
    public UILabel lblQuitBoard;
    public PopupTutorial Tutorial;
    public UIGrid Grid;
    public GameObject PopupDebug;
    public UILabel lbDebug;
    public SettingSwitch SoundCb;
    public SettingSwitch VibrationCb;
    public SettingSwitch AllowInviteCb;
    private int countClickBtnDebug;

    public static PopupSettings GetInstance()
    {
        return GameController.Instance.PopupSettings;
    }

    public void onClickBtnDebug()
    {
        // The panel appears only on the seventh tap since the popup was enabled or the panel last
        // opened. If the panel is already open or there is no NetworkController, the count passes
        // seven and later taps never match until OnEnable resets it.
        countClickBtnDebug++;
        if (countClickBtnDebug == 7 && PopupDebug.activeSelf == false && NetworkController.Instance != null)
        {
            string strGameVersion = Application.bundleIdentifier + ": " + PhotonNetwork.networkingPeer.ServerAddress + " version " + GameController.Instance.Version + " versionCode " + GameController.Instance.VersionCode + " id " + SystemInfo.deviceUniqueIdentifier + " play version " +((WelsaLinSdk.Instance != null) ? WelsaLinSdk.Instance.GooglePlayVersion : false) + " fix ip " + NetworkManager.Instance.FixIp + " manual dns " + NetworkManager.Instance.ManualDns + " country " +
                Flag.MyCountryCode + " InternalIp " + Network.player.ipAddress;
            PopupDebug.SetActive(true);
            lbDebug.text = strGameVersion;
            countClickBtnDebug = 0;
        }
    }

    void OnEnable()
    {
        countClickBtnDebug = 0;
        // Callbacks are assigned only when empty, so repeated enables don't replace a handler that
        // is already set.
        if (SoundCb.OnValueChange == null)
        {
            SoundCb.OnValueChange = this.SoundSettingChange;
        }
        if (VibrationCb.OnValueChange == null)
        {
            VibrationCb.OnValueChange = this.VibrationSettingChange;
        }
        if (AllowInviteCb.OnValueChange == null)
        {
            AllowInviteCb.OnValueChange = this.AllowInviteChange;
        }
        Tutorial.Grid.GetComponent<UICenterOnChild>().Recenter();
    }

    void SoundSettingChange(bool on)
    {
        // Muting sets the global listener volume to zero as well as disabling SoundController.
        AudioListener.volume = on ? 1f : 0f;
        SoundController.Enable = on;
    }

    void VibrationSettingChange(bool on)
    {
    }

    void AllowInviteChange(bool on)
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.onCloseClick();
        }
    }

    public void Vibrate()
    {
        if (VibrationCb.Value)
        {
            Handheld.Vibrate();
        }
    }

    public void show()
    {
        gameObject.SetActive(true);
        Tutorial.gameObject.SetActive(false);

        AllowInviteCb.Value = Mine.AlowInvitePlay;
        // A missing key defaults to 1, so sound and vibration start switched on.
        SoundCb.Value = PlayerPrefs.GetInt("@Sound", 1) == 0 ? false : true;
        VibrationCb.Value = PlayerPrefs.GetInt("@Vibration", 1) == 0 ? false : true;
        this.lblVersion.text = GameController.Instance.Version;

        // Groups start hidden. On the board screen they stay hidden, elsewhere the DoiThuongIos
        // flag of the version config decides, and without a config they stay hidden.
        LogOutGroup.SetActive(false);
        CheckedSound.SetActive(false);
        Vibration.SetActive(false);

        if (GameController.CurrentScreen == ScreenCode.IN_BOARD)
        {
        }
        else
        {

            SimpleJSON.JSONNode jsonVersionconfig = GameController.GetVersionConfig();
            if (jsonVersionconfig != null)
            {
                if (jsonVersionconfig["DoiThuongIos"].AsBool)
                {
                    LogOutGroup.SetActive(true);
                    CheckedSound.SetActive(true);
                    Vibration.SetActive(true);
                }
                else
                {
                    LogOutGroup.SetActive(false);
                    CheckedSound.SetActive(false);
                    Vibration.SetActive(false);
                }
            }
        }
        // Repositions the grid after the visibility changes so the layout matches the groups now
        // shown.
        this.Grid.Reposition();
    }

    public void onCloseClick()
    {
        // Invite is written to Mine only when it changed, while sound and vibration are always
        // written and saved.
        if (Mine.AlowInvitePlay != AllowInviteCb.Value)
        {
            Mine.setAlowInvitePlay(AllowInviteCb.Value);
        }
        PlayerPrefs.SetInt("@Sound", SoundCb.Value ? 1 : 0);
        PlayerPrefs.SetInt("@Vibration", VibrationCb.Value ? 1 : 0);
        PlayerPrefs.Save();
        gameObject.SetActive(false);
    }

    public void onShowTutorial()
    {
        Tutorial.gameObject.SetActive(true);
        string gameName = string.Empty;
        // TLMN_NEW shares the TienLenMienNam page, and any unlisted game opens BaCay. The grid
        // needs a child with that exact name.
        switch (GameController.CurrentGameId)
        {
            case GameCode.BA_CAY:
                gameName = "BaCay";
                break;
            case GameCode.PHOM:
                gameName = "Phom";
                break;
            case GameCode.SAM:
                gameName = "Sam";
                break;
            case GameCode.TIEN_LEN_MIEN_NAM:
                gameName = "TienLenMienNam";
                break;
            case GameCode.TLMN_NEW:
                gameName = "TienLenMienNam";
                break;
            case GameCode.POKER:
                gameName = "Poker";
                break;
            case GameCode.XOC_DIA:
                gameName = "XocDia";
                break;
            default:
                gameName = "BaCay";
                break;
        }
        GameObject page = Tutorial.Grid.transform.FindChild(gameName).gameObject;
        Tutorial.Grid.GetComponent<UICenterOnChild>().CenterOn(page.transform);
    }

    public void onSupport()
    {
        Debug.Log(Const.LinkSupport);
        // An empty or null link shows a toast instead of opening a browser.
        if (!string.IsNullOrEmpty(Const.LinkSupport))
        {
            Application.OpenURL(Const.LinkSupport);
        }
        else 
        {
            GameController.showToast("Không thể thực hiện thao tác này");
        }
    }

    public void onLogout()
    {
        // When logged in, the callback logs out and closes the popup, and otherwise it quits the
        // application.
        EndCallback callback = delegate()
        {
            if (GameController.IsLogin)
            {
                GameController.Instance.onLogout();
                this.gameObject.SetActive(false);
                GameController.onLoading(true);
            }
            else
            {
                Application.Quit();
            }
        };
        string message = Config.GetText(GameController.IsLogin ? "TXT_QUEST_LOGOUT" : "TXT_QUEST_QUIT_GAME");

        GameController.showConfirm(false, message, callback, null, string.Empty);
    }
}
