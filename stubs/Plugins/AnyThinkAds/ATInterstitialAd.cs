// Stands in for AnyThink's interstitial API (AnyThinkAds.Api.ATInterstitialAd): a filled interstitial plays for a few
// seconds of game time and closes; showing one that has not filled fails.
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public interface ATInterstitialAdListener
    {
        void onInterstitialAdLoad(string placementId);
        void onInterstitialAdLoadFail(string placementId, string code, string message);
        void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToShow(string placementId);
        void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message);
        void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATInterstitialAd
    {
        private const float PlaySeconds = 3f;

        public static ATInterstitialAd Instance { get; } = new ATInterstitialAd();

        private ATInterstitialAdListener listener;

        public void setListener(ATInterstitialAdListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// pairs is ignored in this stub, unlike AnyThink, which passes it on as local extras for
        /// the load.
        /// </summary>
        public void loadInterstitialAd(string placementId, Dictionary<string, string> pairs)
        {
            ATNetwork.Instance.Load(placementId, () => listener?.onInterstitialAdLoad(placementId));
        }

        public bool hasInterstitialAdReady(string placementId)
        {
            return ATNetwork.Instance.IsReady(placementId);
        }

        public string checkAdStatus(string placementId)
        {
            return ATNetwork.Instance.Status(placementId);
        }

        public void showInterstitialAd(string placementId)
        {
            ATNetwork network = ATNetwork.Instance;
            if (!network.IsReady(placementId))
            {
                network.After(0f, () => listener?.onInterstitialAdFailedToShow(placementId));
                return;
            }
            ATCallbackInfo info = network.Show(placementId, "Interstitial", true);
            Debug.Log("AnyThink: interstitial " + placementId + " shown");
            network.After(0f, () =>
            {
                listener?.onInterstitialAdShow(placementId, info);
                listener?.onInterstitialAdStartPlayingVideo(placementId, info);
            });
            // In this stub the interstitial closes by itself after three seconds of game time,
            // whereas in AnyThink the close callback comes when the user closes the ad.
            network.After(PlaySeconds, () =>
            {
                listener?.onInterstitialAdEndPlayingVideo(placementId, info);
                listener?.onInterstitialAdClose(placementId, info);
            });
        }
    }
}
