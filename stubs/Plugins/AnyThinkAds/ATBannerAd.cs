// Stands in for AnyThink's banner API (AnyThinkAds.Api.ATBannerAd): a filled banner shows at the bottom (or where it was) until hidden.
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public static class ATBannerAdLoadingExtra
    {
        public const string kATBannerAdLoadingExtraBannerAdSizeStruct = "banner_ad_size_struct";
        public const string kATBannerAdShowingPisitionBottom = "bottom";
    }

    public interface ATBannerAdListener
    {
        void onAdLoad(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdImpress(string placementId, ATCallbackInfo callbackInfo);
        void onAdClick(string placementId, ATCallbackInfo callbackInfo);
        void onAdAutoRefresh(string placementId, ATCallbackInfo callbackInfo);
        void onAdAutoRefreshFail(string placementId, string code, string message);
        void onAdClose(string placementId);
        void onAdCloseButtonTapped(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATBannerAd
    {
        public static ATBannerAd Instance { get; } = new ATBannerAd();

        private ATBannerAdListener listener;

        public void setListener(ATBannerAdListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// The loading extras, such as the banner size, are ignored in this stub. onAdLoadFail is
        /// never called here, while the real SDK reports failed loads through it.
        /// </summary>
        public void loadBannerAd(string placementId, Dictionary<string, object> pairs)
        {
            ATNetwork.Instance.Load(placementId, () => listener?.onAdLoad(placementId));
        }

        /// <summary>
        /// Shows the banner again where it was last shown.
        /// </summary>
        public void showBannerAd(string placementId)
        {
            Show(placementId, "");
        }

        public void showBannerAd(string placementId, string position)
        {
            // The position only goes into the log in this stub, which draws nothing, while the
            // real SDK places the banner there.
            Show(placementId, " at the " + position);
        }

        public void hideBannerAd(string placementId)
        {
            if (ATNetwork.Instance.Showing.Remove(placementId))
            {
                Debug.Log("AnyThink: banner " + placementId + " hidden");
            }
        }

        private void Show(string placementId, string where)
        {
            if (!ATNetwork.Instance.IsReady(placementId))
            {
                Debug.Log("AnyThink: banner " + placementId + " not filled yet, nothing shown");
                return;
            }
            ATCallbackInfo info = ATNetwork.Instance.Show(placementId, "Banner", false);
            ATNetwork.Instance.Showing.Add(placementId);
            Debug.Log("AnyThink: banner " + placementId + " shown" + where);
            ATNetwork.Instance.After(0f, () => listener?.onAdImpress(placementId, info));
        }
    }
}
