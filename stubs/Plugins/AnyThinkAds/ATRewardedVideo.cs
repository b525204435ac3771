// Stands in for AnyThink's rewarded video API (AnyThinkAds.Api.ATRewardedVideo): a filled video plays for a few seconds
// of game time, then rewards and closes; showing one that has not filled fails.
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayFail(string placementId, string code, string message);
        void onReward(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
    }

    public class ATRewardedVideo
    {
        private const float PlaySeconds = 5f;

        public static ATRewardedVideo Instance { get; } = new ATRewardedVideo();

        private ATRewardedVideoListener listener;

        public void setListener(ATRewardedVideoListener listener)
        {
            this.listener = listener;
        }

        public void loadVideoAd(string placementId)
        {
            ATNetwork.Instance.Load(placementId, () => listener?.onRewardedVideoAdLoaded(placementId));
        }

        public bool hasAdReady(string placementId)
        {
            return ATNetwork.Instance.IsReady(placementId);
        }

        public string checkAdStatus(string placementId)
        {
            return ATNetwork.Instance.Status(placementId);
        }

        /// <summary>
        /// In this stub, every show that starts ends after fixed seconds of game time with a reward
        /// and a close with isReward true, whatever the player does; in the real video, the outcome
        /// depends on the viewer.
        /// </summary>
        public void showAd(string placementId)
        {
            ATNetwork network = ATNetwork.Instance;
            if (!network.IsReady(placementId))
            {
                network.After(0f, () => listener?.onRewardedVideoAdPlayFail(placementId, "4001", "no ad filled to show"));
                return;
            }
            ATCallbackInfo info = network.Show(placementId, "RewardedVideo", true);
            Debug.Log("AnyThink: rewarded video " + placementId + " playing");
            network.After(0f, () => listener?.onRewardedVideoAdPlayStart(placementId, info));
            network.After(PlaySeconds, () =>
            {
                listener?.onRewardedVideoAdPlayEnd(placementId, info);
                listener?.onReward(placementId, info);
            });
            network.After(PlaySeconds + 0.5f, () => listener?.onRewardedVideoAdPlayClosed(placementId, true, info));
        }
    }
}
