using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.ObneLio.Games;
using SimpleJSON;

namespace Assets.Kp.Shop
{
    /// <summary>
    /// Client cho Shop Game Goldvua
    /// </summary>
    public class ShopClient : Base.JsonServiceClient
    {
        private static ShopClient instance;

        public static ShopClient GetInstance()
        {
            if (instance == null) instance = new ShopClient();
            return instance;
        }

        /// <summary>
        /// Call để lấy danh sách Thẻ để đổi lấy Zen
        /// </summary>
        public void GetCardToZenList()
        {
            var req = new RequestBase();
            req.Data["codeRun"] = "listCardToZen";
            SendResquest(req);
        }
        /// <summary>
        /// Call để lấy danh sách item để đổi Zen lấy Gold
        /// </summary>
        public void GetZenToGoldList()
        {
            var req = new RequestBase();
            req.Data["codeRun"] = "listZenToGold";
            SendResquest(req);
        }

        /// <summary>
        /// Yêu cầu mua item
        /// </summary>
        /// <param name="index">Index của item</param>
        public void PurchaseItem(int index)
        {
            var req = new RequestBase();
            req.Data["codeRun"] = "purchaseItemGold";
            req.Data["index"] = new JSONData(index);
            SendResquest(req);
        }
        /// <summary>
        /// Yêu cầu kiểm tra xem có đc thưởng trong lúc Offline ko, 
        /// Hoặc có gói đăng ký nào còn hạn ko để cộng thưởng ko, Package Insert or Extend
        /// </summary>
        public void CheckSubscription()
        {
            var req = new RequestBase();
            req.Data["codeRun"] = "checkSubscription";
            SendResquest(req);
        }
        #region Override

        protected override int getMessageTag()
        {
            return 403;
        }

        public override void GotResponse(OperationResponse opResponse)
        {
            var response = GetResponse(opResponse);
            if (OnGotResponse != null) OnGotResponse(response);
            JSONNode action = response.Data["codeRun"];
            GameController.onLoadComplete();
            switch ((string)action)
            {
                case "checkSubscription":
                    var amount = long.Parse(response.Data["amount"]);
                    if (amount != 0)
                    {
                        string msg = string.Format(Localization.Get("earn_gold_subscription"), AppUtils.FormatMoney(amount));
                        GameController.RunCoroutine(ShowMessage(msg));
                    }
                    break;

            }
        }

        System.Collections.IEnumerator ShowMessage(string msg)
        {
            yield return new UnityEngine.WaitForSeconds(0.5f);
            GameController.showMessage(msg);
        }
        #endregion
    }
}
