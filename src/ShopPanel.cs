/*
 * Zen-to-Gold shop panel. Awake sets GotResponse as ShopClient's single OnGotResponse handler and
 * OnDestroy clears it, so replies reach whichever panel assigned it last. Show builds items from
 * the cached list once a listZenToGold reply has arrived, and requests that list otherwise.
 * OpenCOT chooses among a toast, a Google Play path, the COT popup and login, based on flags and
 * version config.
 */
using System.Collections.Generic;
using Assets.Kp.Shop;
using Photon.LoadBalancing.ObneLio.Games;
using SimpleJSON;
using UnityEngine;

public class ShopPanel : MonoBehaviour
{
    public GameObject ShopItemPrefab;
    public UIGrid ItemsGrid;
    public UIScrollView ItemsScrollView;
    public GameObject CardItemPrefab;
    public GameObject COTBtn;
    public UIGrid CardGrid;
    public UIScrollView CardScrollView;

    private List<ShopItem> Items = new List<ShopItem>();
    private List<CardShopItem> CardItems = new List<CardShopItem>();

    JSONArray listItemCache;
    JSONArray listCardItemCache;

    void Awake()
    {
        ShopClient.GetInstance().OnGotResponse = GotResponse;
    }

    void OnDestroy()
    {
        ShopClient.GetInstance().OnGotResponse = null;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Hide();
        }
    }

    void GotResponse(ResponseBase response)
    {
        JSONNode action = response.Data["codeRun"];
        GameController.onLoadComplete();
        switch ((string)action)
        {
            case "listCardToZen":
                listCardItemCache = response.Data["data"].AsArray;
                break;
            case "listZenToGold":
                // Caching the array lets later Show calls skip the request.
                listItemCache = response.Data["data"].AsArray;
                AddShopItems();
                break;
            case "purchaseItemGold":
                // The server's msg text is shown as sent.
                GameController.showMessage(response.Data["msg"]);
                break;
        }
        GameController.onLoadComplete();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        if (listItemCache != null)
        {
            AddShopItems();
        }
        else
        {
            ShopClient.GetInstance().GetZenToGoldList();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OpenAddZen()
    {
       GameController.Instance.PanelGeneral.onShopClick(); 
    }

    // Add shopItem
    public void AddShopItems()
    {
        // Items are built once: existing items or a missing cache make this a no-op, so repeated
        // Show calls and replies add no duplicate rows.
        if (Items.Count > 0 || listItemCache == null) return;
        for (int i = 0; i < listItemCache.Count; i++)
        {
            JSONClass item = listItemCache[i].AsObject;
            GameObject go = NGUITools.AddChild(ItemsGrid.gameObject, ShopItemPrefab);
            ShopItem shopItem = go.GetComponent<ShopItem>();
            int day = item["count"].AsInt;
            shopItem.index = i;
            // A count above zero marks a subscription and multiplies valueOut by it; for example,
            // count 7 and valueOut 1000 show 7000, while count 0 shows valueOut alone. Value gets
            // valueOut and OutValue gets valueIn, and long.Parse throws if either is not a whole
            // number.
            shopItem.SetValue(day == 0 ? long.Parse(item["valueOut"]) : (day * long.Parse(item["valueOut"])));
            shopItem.SetOutValue(long.Parse(item["valueIn"]));
            // The icon follows list position, so the tenth item (i = 9) gets the special sprite.
            shopItem.SetGoldIcon(i);
            shopItem.SetSubsciption(day);
            Items.Add(shopItem);
        }
        ItemsGrid.Reposition();
        ItemsScrollView.ResetPosition();
    }

    private void onTopupSuccess()
    {
    }

    private void OnTopupError(string obj)
    {
        Debug.LogFormat("OnTopupError - {0}", obj);
    }

    public void OpenCart()
    {
        GameController.showToast(Localization.Get("comming_soon"));
    }
    public void OpenCOT()
    {
        // While CANT_OPEN_COT is false, only a coming-soon toast shows.
        if (!PanelGeneral.CANT_OPEN_COT) {
            GameController.showToast(Localization.Get("comming_soon"));
            return;
        }
        JSONNode version_config = GameController.GetVersionConfig();
        // With GooglePlayVersion on and a country code other than VN, the call does nothing.
        if (version_config != null && version_config ["GooglePlayVersion"].AsBool && !Flag.MyCountryCode.Equals("VN")) {
            return;
        }
        // With DoiThuong off, control goes to processGooglePlayVersion. With DoiThuong on, or no
        // config at all, a logged-in player gets PopupCOT; otherwise login starts through the SDK
        // or the login screen.
        if(version_config != null && !version_config["DoiThuong"].AsBool)
        {
            GameController.Instance.PanelGeneral.processGooglePlayVersion();
        }
        else
        {
            if (GameController.IsLogin)
            {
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
    }
}
