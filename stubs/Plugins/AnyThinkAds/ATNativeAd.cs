// Stands in for AnyThink's native API (AnyThinkAds.Api.ATNativeAd, AnyThinkAds.Demo.ATManager): a filled native ad is
// rendered into its view (used up) and stays until the view is cleaned.
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public static class ATNativeAdLoadingExtra
    {
        public const string kATNativeAdLoadingExtraNativeAdSizeStruct = "native_ad_size_struct";
    }

    public class ATNativeItemProperty
    {
        public int x;
        public int y;
        public int width;
        public int height;

        /// <summary>
        /// This stub keeps only the position and size and drops the colours and text size, while
        /// the real property carries them to style the ad.
        /// </summary>
        public ATNativeItemProperty(int x, int y, int width, int height, string backgroundColor, string textColor, int textSize)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class ATNativeConfig
    {
        public ATNativeItemProperty parentProperty;
        public ATNativeItemProperty adLogoProperty;
        public ATNativeItemProperty appIconProperty;
        public ATNativeItemProperty ctaButtonProperty;
        public ATNativeItemProperty descProperty;
        public ATNativeItemProperty mainImageProperty;
        public ATNativeItemProperty titleProperty;
        public ATNativeItemProperty dislikeButtonProperty;
    }

    public class ATNativeAdView
    {
        public ATNativeConfig config;

        public ATNativeAdView(ATNativeConfig config)
        {
            this.config = config;
        }
    }

    public interface ATNativeAdListener
    {
        void onAdLoaded(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdImpressed(string placementId, ATCallbackInfo callbackInfo);
        void onAdClicked(string placementId, ATCallbackInfo callbackInfo);
        void onAdVideoStart(string placementId);
        void onAdVideoEnd(string placementId);
        void onAdVideoProgress(string placementId, int progress);
        void onAdCloseButtonClicked(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATNativeAd
    {
        public static ATNativeAd Instance { get; } = new ATNativeAd();

        private ATNativeAdListener listener;

        public void setListener(ATNativeAdListener listener)
        {
            this.listener = listener;
        }

        public void loadNativeAd(string placementId, Dictionary<string, object> pairs)
        {
            ATNetwork.Instance.Load(placementId, () => listener?.onAdLoaded(placementId));
        }

        public bool hasAdReady(string placementId)
        {
            return ATNetwork.Instance.IsReady(placementId);
        }

        /// <summary>
        /// Nothing is drawn in this stub: the ad is marked shown and used up, and only the parent
        /// frame is logged, while the real SDK renders the ad into views.
        /// </summary>
        public void renderAdToScene(string placementId, ATNativeAdView anyThinkNativeAdView)
        {
            if (!ATNetwork.Instance.IsReady(placementId))
            {
                Debug.Log("AnyThink: native " + placementId + " not filled yet, nothing rendered");
                return;
            }
            ATCallbackInfo info = ATNetwork.Instance.Show(placementId, "Native", true);
            ATNetwork.Instance.Showing.Add(placementId);
            ATNativeItemProperty parent = anyThinkNativeAdView.config.parentProperty;
            Debug.Log($"AnyThink: native {placementId} rendered, {parent.width}x{parent.height} at {parent.x},{parent.y}");
            ATNetwork.Instance.After(0f, () => listener?.onAdImpressed(placementId, info));
        }

        public void cleanAdView(string placementId, ATNativeAdView anyThinkNativeAdView)
        {
            if (ATNetwork.Instance.Showing.Remove(placementId))
            {
                Debug.Log("AnyThink: native " + placementId + " view cleaned");
            }
        }
    }
}

namespace AnyThinkAds.Demo
{
    public class ATManager
    {
        public static AnyThinkAds.Api.ATNativeAdView anyThinkNativeAdView;
    }
}
