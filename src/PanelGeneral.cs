/*
 * Drives the lobby's shared top bar and game list. It mirrors the Zen and Gold balances from Mine
 * while enabled, builds one GameItem per main game and mini game into a sorted grid, and routes
 * button clicks to popups, server requests or a login flow. Most actions branch on
 * GameController.IsLogin: a logged-out user goes to SDK login when the SDK is enabled, and to the
 * LOGIN screen otherwise. Purchase and reward buttons first read the JSON from
 * GameController.GetVersionConfig, whose flags can divert them to processGooglePlayVersion. Play
 * clicks made while logged out are stored, and loadlastAction replays them when the list is shown
 * to a logged-in user.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mp.Pc.Enum.Client;
using Photon.LoadBalancing.ObneLio.BaseMiniGame.Games;
using UnityEngine;

public class PanelGeneral : MonoBehaviour
{
    /// <summary>
    /// Set by onPlayZenClick or onPlayGoldClick while logged out. loadlastAction invokes it once
    /// and then clears it.
    /// </summary>
    public static System.Action LastMoneyTypePlayAction;
    /// <summary>
    /// Assigned in Awake, so the most recently awakened panel is the one reachable here.
    /// </summary>
    public static PanelGeneral Instance;
    public UILabel lblUsername;
    public UILabel lblBalanceZen;
    public UILabel lblBalanceCoin;

    public CAvatar Avatar;
    public UIButton btnBack, btnSetting, btnBuyZen, btnBuyGold;
    public ShopPanel ShopPanel;

    public UISprite MarkNewMail;

    public UIGrid Grid;
    public UIScrollView ScrollView;
    public GameObject GameItemObj;
    public GameObject LightEffect;
    public GameObject btnGift;

    /// <summary>
    /// Tiles for server-listed games. onMainGameItemClick ignores clicks while this is empty, and
    /// onResetChooseGame walks only this list.
    /// </summary>
    List<GameObject> MainGamesList;
    List<GameObject> MiniGamesList;
    public LinearTutorial Tutorial;
    bool checkTutorial = true;
    /// <summary>
    /// EventDelegate.Set replaces any handlers already on the button rather than adding to them.
    /// Each buy button is wired only if it is assigned in the inspector.
    /// </summary>
    void Awake()
    {
        Instance = this;
        if (btnBuyZen != null)
        {
            EventDelegate.Set(btnBuyZen.onClick, OnBuyZen);
        }
        if (btnBuyGold != null)
        {
            EventDelegate.Set(btnBuyGold.onClick, OnBuyGold);
        }
        MiniGamesList = new List<GameObject>();
        MainGamesList = new List<GameObject>();
    }

    void Start()
    {
    }

    /// <summary>
    /// Both labels are refreshed right after subscribing, so balances that changed while the panel
    /// was disabled show at once. OnDisable removes the same handlers from the static events.
    /// </summary>
    private void OnEnable()
    {
        Mine.OnZenChange += OnZenChange;
        Mine.OnGoldChange += OnGoldChange;
        OnZenChange();
        OnGoldChange();
    }

    private void OnDisable()
    {
        Mine.OnZenChange -= OnZenChange;
        Mine.OnGoldChange -= OnGoldChange;
    }

    public void OnZenChange()
    {
        lblBalanceZen.text = AppUtils.FormatMoney(Mine.Zen, true, string.Empty, string.Empty);
    }
    public void OnGoldChange()
    {
        lblBalanceCoin.text = AppUtils.FormatMoney(Mine.Gold, true, string.Empty, string.Empty);
    }
    public void show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// A value of true lets the feature open: onGiftClick and earnMoneyClick show a coming-soon
    /// toast only when these are false.
    /// </summary>
    public static bool CANT_GIFT = true;
    public static bool CANT_OPEN_COT = true;

    public void onUserInfosClick()
    {
        if (GameController.IsLogin)
        {
            GameController.Instance.PopupUserInfos.show();
        }
        else
        {
            if (WelsaLinSdk.Instance.EnableSDK)
            {
                GameController.Instance.onLoginSDK();
            }
            else
            {
                GameController.Instance.setScreen(ScreenCode.LOGIN);
            }
        }
    }

    public void onSettingClick()
    {
        GameController.Instance.PopupSettings.show();
    }

    public void onChatLobbyClick()
    {
    }

    /// <summary>
    /// On the game list, the confirm text and action depend on login: a logged-in user is logged
    /// out behind the loading overlay, anyone else quits the application. From the board list it
    /// returns to the game list, and on other screens it does nothing.
    /// </summary>
    public void onBackClick()
    {
        if (GameController.CurrentScreen == ScreenCode.LIST_GAMES)
        {
            GameController.showConfirm(false, Config.GetText(GameController.IsLogin ? "TXT_QUEST_LOGOUT" : "TXT_QUEST_QUIT_GAME"), () =>
            {
                if (GameController.IsLogin)
                {
                    MessageSender.MLogout(true);
                    GameController.onLoading(true);
                }
                else
                {
                    Application.Quit();
                }
            });
        }
        else if (GameController.CurrentScreen == ScreenCode.LIST_BOARDS)
        {
            GameController.Instance.setScreen(ScreenCode.LIST_GAMES);
        }
    }

    public void onTopupClick()
    {
        if (WelsaLinSdk.Instance.EnableSDK)
        {
            // Each handler is removed before it is added, so repeated clicks leave exactly one
            // subscription on each SDK callback.
            WelsaLinSdk.Instance.topupSuccessCallback -= onTopupSuccess;
            WelsaLinSdk.Instance.topupSuccessCallback += onTopupSuccess;

            WelsaLinSdk.Instance.topupErrorCallback -= OnTopupError;
            WelsaLinSdk.Instance.topupErrorCallback += OnTopupError;

            WelsaLinSdk.Instance.Topup();
        }
        else
        {
            ShopPanel.Show();
        }
    }

    private void onTopupSuccess()
    {

    }

    private void OnTopupError(string obj)
    {
        Debug.LogFormat("OnTopupError - {0}", obj);
    }

    /// <summary>
    /// With a config present and MuaZen false, it diverts. Otherwise it goes through onShopClick,
    /// which applies its own config and login checks, unlike OnBuyGold, which opens ShopPanel
    /// directly.
    /// </summary>
    public void OnBuyZen()
    {
        SimpleJSON.JSONNode ver = GameController.GetVersionConfig();
        if(ver != null)
        {
            if(!ver["MuaZen"].AsBool)
            {
                GameController.Instance.PanelGeneral.processGooglePlayVersion();
                return;
            }
        }
        onShopClick();
    }
    public void OnBuyGold()
    {
        SimpleJSON.JSONNode ver = GameController.GetVersionConfig();
        if (ver != null)
        {
            if (!ver["MuaGold"].AsBool)
            {
                GameController.Instance.PanelGeneral.processGooglePlayVersion();
                return;
            }
        }
        ShopPanel.Show();    
    }

    public void showMark(int number)
    {
        MarkNewMail.gameObject.SetActive(true);
        MarkNewMail.GetComponentInChildren<UILabel>().text = number + string.Empty;
    }
    
    /// <summary>
    /// GetComponentInChildren(true) includes inactive children, which is needed because the mark
    /// was just deactivated. The shared mail count is reset along with the label.
    /// </summary>
    public void hideMark()
    {
        MarkNewMail.gameObject.SetActive(false);
        GameController.Instance.CountMail = 0;
        MarkNewMail.GetComponentInChildren<UILabel>(true).text = "0";
    }
    
    /// <summary>
    /// The grid is built only once. If it already has children, the method only replays pending
    /// actions for a logged-in user. Otherwise each CGame and each mini game gets a tile named
    /// "game" plus its Sort value, and SortListGame orders tiles by that number.
    /// </summary>
    public void showListGame()
    {
        if (Grid.gameObject.transform.childCount > 0)
        {
            if( GameController.IsLogin)
            {
                StartCoroutine(loadlastAction());
            }
            return;
        }
        for (int i = 0; i < GameController.ListGames.Count; i++)
        {
            CGame game = GameController.ListGames[i];
            GameObject gi_children = NGUITools.AddChild(Grid.gameObject, GameItemObj);
            gi_children.name = string.Format("{0}{1}", "game", game.Sort.ToString());
            GameItem gi = gi_children.GetComponent<GameItem>();
            // A per-iteration local, so each closure captures its own game id.
            GameCode game_id = game.Id;
            EndCallback callback = delegate
            {
                onMainGameItemClick(game_id);
            };
            // A disabled game keeps its tile, but clicking it only shows a toast.
            if (!game.Active)
            {
                callback = new EndCallback(delegate
                {
                    GameController.showToast(Config.GetText("TXT_GAME_IN_DEVERLOPING"));
                });
            }
            gi.init(game, game_id, callback);
            MainGamesList.Add(gi_children);
        }

        foreach (KeyValuePair<int, IGame> kp in MiniGameManager.Instance.Games)
        {
            GameObject gi_children = NGUITools.AddChild(Grid.gameObject, GameItemObj);
            gi_children.name = string.Format("{0}{1}", "game", kp.Value.Sort.ToString());
            GameItem gi = gi_children.GetComponent<GameItem>();
            // The dictionary key becomes the game code passed to JoinGameRequest.
            GameCode game_id = (GameCode)kp.Key;
            EndCallback callback = () => MiniGameManager.JoinGameRequest(game_id);
            if (!kp.Value.Enable)
            {
                callback = new EndCallback(() =>
                {
                    GameController.showToast(Config.GetText("TXT_GAME_IN_DEVERLOPING"));
                });
            }
            gi.init(kp.Value, callback);
            MiniGamesList.Add(gi_children);
        }

        // Reposition applies the custom sort, and ResetPosition then scrolls the view back to its
        // start.
        Grid.onCustomSort = SortListGame;
        Grid.Reposition();
        ScrollView.ResetPosition();
        if(checkTutorial)
        {
            checkTutorial = false;
        }
        if(GameController.IsLogin)
        {
            StartCoroutine(loadlastAction());
        }
    }

    /// <summary>
    /// Compares the first run of digits in each name. For example, "game3" against "game12" gives 3
    /// - 12 = -9, so game3 comes first, whereas plain string order would put game12 first. Every
    /// child of Grid needs a digit in its name, since int.Parse throws on an empty match.
    /// </summary>
    public int SortListGame(Transform a, Transform b)
    {
        string name_a = a.gameObject.name;
        string name_b = b.gameObject.name;
        int num_a = int.Parse(Regex.Match(name_a, @"\d+").Value);
        int num_b = int.Parse(Regex.Match(name_b, @"\d+").Value);
        return num_a - num_b;
    }

    /// <summary>
    /// Yields one frame before replaying GameItem.LastAction, then waits a further 0.25 s before
    /// the stored play action. Each is nulled afterwards, so it runs at most once per store.
    /// </summary>
    IEnumerator loadlastAction()
    {
        yield return 0;
        if(GameItem.LastAction != null)
        {
            GameItem.LastAction();
        }
        GameItem.LastAction = null;

        yield return new WaitForSeconds(0.25f);
        if (LastMoneyTypePlayAction != null)
        {
            LastMoneyTypePlayAction();
        }
        LastMoneyTypePlayAction = null;
    }

    void onMainGameItemClick(GameCode game_id)
    {
        // Clicks are ignored until the main game tiles exist.
        if (MainGamesList == null || MainGamesList.Count == 0)
            return;

        GameController.onLoading(true);
        // The request uses the room id and bet money type currently held by GameController.
        MessageSender.MBoardListRequest(game_id, GameController.CurrentRoomId, GameController.TypeMoneyBet);
    }

    public void onResetChooseGame()
    {
        // Clears the mark on main game tiles only; mini game tiles are not touched.
        foreach (GameObject go in MainGamesList)
        {
            GameItem gi = go.GetComponent<GameItem>();
            gi.onInvisbleMark(false);
        }
    }

    public void showAllowBonus()
    {
        // The light effect is shown only while the gift popup is closed.
        if (!GameController.Instance.PopupGift.gameObject.activeSelf)
        {
            LightEffect.SetActive(true);
        }
    }

    public void hideAllowBonus()
    {
        LightEffect.SetActive(false);
    }

    /// <summary>
    /// Sends the play request only when a game is chosen, and shows a toast otherwise. When logged
    /// out, it also stores itself so loadlastAction can retry it later. onPlayGoldClick follows the
    /// same steps with Gold.
    /// </summary>
    public void onPlayZenClick()
    {
        if (GameController.CurrentGameId != GameCode.NONE)
        {
            GameController.onLoading(true);
            MessageSender.MPlay(GameController.CurrentGameId, TypeMoney.Zen);
        }
        else
        {
            GameController.showToast("Vui lòng chọn game");
        }

        if(!GameController.IsLogin)
        {
            LastMoneyTypePlayAction = onPlayZenClick;
        }

    }

    public void onPlayGoldClick()
    {
        if (GameController.CurrentGameId != GameCode.NONE)
        {
            GameController.onLoading(true);
            MessageSender.MPlay(GameController.CurrentGameId, TypeMoney.Gold);
        }
        else
        {
            GameController.showToast("Vui lòng chọn game");
        }
        if (!GameController.IsLogin)
        {
            LastMoneyTypePlayAction = onPlayGoldClick;
        }
    }

    /// <summary>
    /// A logged-in user needs a chosen game before the board list is requested. A logged-out user
    /// is sent to login instead.
    /// </summary>
    public void onListBoardClick()
    {
        if (GameController.IsLogin)
        {
            if (GameController.CurrentGameId != GameCode.NONE)
            {
                GameController.onLoading(true);
                MessageSender.MBoardListRequest(GameController.CurrentGameId, GameController.CurrentRoomId, GameController.TypeMoneyBet);
            }
            else
            {
                GameController.showToast("Vui lòng chọn game");
            }
        }
        else
        {
            if (WelsaLinSdk.Instance.EnableSDK)
            {
                GameController.Instance.onLoginSDK();
            }
            else
            {
                GameController.Instance.setScreen(ScreenCode.LOGIN);
            }
        }
    }

    public void onBoardClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }

    public void onTournamentClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }

    public void onArenaClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }

    public void onVipClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }

    public void onEventClick()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }

    /// <summary>
    /// A logged-in user sees the gift popup unless CANT_GIFT is false.
    /// </summary>
    public void onGiftClick()
    {
        if (GameController.IsLogin)
        {
            if (!CANT_GIFT)
            {
                GameController.showToast(Localization.Get("comming_soon"));
                return;
            }

            GameController.Instance.PopupGift.gameObject.SetActive(true);
        }
        else
        {
            if (WelsaLinSdk.Instance.EnableSDK)
            {
                GameController.Instance.onLoginSDK();
            }
            else
            {
                GameController.Instance.setScreen(ScreenCode.LOGIN);
            }
        }
    }

    public void onNewsClick()
    {
        GameController.onLoading(true);
        MessageSender.MGetListAdvertisement();
    }

    /// <summary>
    /// If NapThe reads false, it diverts to processGooglePlayVersion, even for logged-out users. A
    /// logged-in user with no config gets no action. With DoiThuongIos true, a non-empty URLPAY
    /// asks for confirmation and then opens that URL externally. An empty URLPAY opens topup,
    /// unless GooglePlayVersion is set and the country code is not "VN". With DoiThuongIos false,
    /// topup opens directly.
    /// </summary>
    public void onShopClick()
    {
        SimpleJSON.JSONNode ver = GameController.GetVersionConfig();
        if (ver != null)
        {
            if (!ver["NapThe"].AsBool)
            {
                processGooglePlayVersion();
                return;
            }
        }

        if (GameController.IsLogin)
        {
            if (ver != null)
            {
                if (ver["DoiThuongIos"].AsBool)
                {
                    string urlpay = (string)ver["URLPAY"];
                    if (!string.IsNullOrEmpty(urlpay))
                    {
                        GameController.showConfirm2(false, "Bạn phải thoát game để thực hiện chức năng này", () =>
                        {
                            Application.OpenURL(urlpay);
                        });
                    }
                    else
                    {
                        if (ver["GooglePlayVersion"].AsBool && Flag.MyCountryCode.Equals("VN") == false)
                            return;

                        onTopupClick();
                    }
                }
                else
                {
                    onTopupClick();
                }
            }
        }
        else
        {
            if (WelsaLinSdk.Instance.EnableSDK)
            {
                GameController.Instance.onLoginSDK();
            }
            else
            {
                GameController.Instance.setScreen(ScreenCode.LOGIN);
            }
        }
    }

    public void onRankingClick()
    {
        GameController.Instance.PopupRankings.show(0);
    }

    /// <summary>
    /// The checks run in order. CANT_OPEN_COT false shows a coming-soon toast. With a config
    /// present, GooglePlayVersion outside "VN" stops silently, DoiThuong false diverts, and a
    /// non-empty URLPAY hands off to onShopClick. Only after all of these does login decide between
    /// PopupCOT and the login flow.
    /// </summary>
    public void earnMoneyClick()
    {
        if (!CANT_OPEN_COT)
        {
            GameController.showToast(Localization.Get("comming_soon"));
            return;
        }

        SimpleJSON.JSONNode ver = GameController.GetVersionConfig();
        if (ver != null)
        {
            if (ver["GooglePlayVersion"].AsBool && Flag.MyCountryCode.Equals("VN") == false)
                return;

            if (!ver["DoiThuong"].AsBool)
            {
                processGooglePlayVersion();
                return;
            }

            string urlpay = (string)ver["URLPAY"];
            if (!string.IsNullOrEmpty(urlpay))
            {
                onShopClick();
                return;
            }
        }

        if (GameController.IsLogin)
        {
            // CheckMiniGameAuto is called before the popup is activated.
            GameController.Instance.PopupCOT.CheckMiniGameAuto();
            GameController.Instance.PopupCOT.gameObject.SetActive(true);
        }
        else
        {
            if (WelsaLinSdk.Instance.EnableSDK)
            {
                GameController.Instance.onLoginSDK();
            }
            else
            {
                GameController.Instance.setScreen(ScreenCode.LOGIN);
            }
        }
    }

    public void processGooglePlayVersion()
    {
    }

    /// <summary>
    /// Acts as a toggle. Closing returns early, while opening also clears the panel and calls
    /// onRunAtion.
    /// </summary>
    public void onOpenPnMG()
    {
        if(!GameController.Instance.PanelListMiniInGame.gameObject.activeSelf)
        {
            GameController.Instance.PanelListMiniInGame.gameObject.SetActive(true);
        }
        else
        {
            GameController.Instance.PanelListMiniInGame.gameObject.SetActive(false);
            return;
        }

        GameController.Instance.PanelListMiniInGame.clear();
        GameController.Instance.PanelListMiniInGame.onRunAtion();
    }

    public void onClosePnMG()
    {
        if (GameController.Instance.PanelListMiniInGame != null)
        {
            GameController.Instance.PanelListMiniInGame.gameObject.SetActive(false);
        }
    }
}
