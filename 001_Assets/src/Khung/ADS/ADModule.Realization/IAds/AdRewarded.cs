/*
 * Plays rewarded videos through ATRewardedVideo, with a server-side credential around each view.
 * ShowAD stores the caller's callbacks and asks the server to create a credential. It then shows
 * the ad at once if ready, or flags IsLoadShowAd so the load callback shows it. The nested
 * listener reports income when playback ends, validates the credential on a rewarded close and
 * resolves the stored callbacks through OnResult. After a close or a failure it loads the next ad.
 */
using AnyThinkAds.Api;
using AnyThinkAds.ThirdParty.MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdRewarded : IAd
{
    private AdCallback callback;

    /// <summary>
    /// Maps the current channel to a placement id. The constructor falls back to the same id as the
    /// first entry for an unlisted channel.
    /// </summary>
    private Dictionary<string, string> PIDs = new Dictionary<string, string>
    {
        { "jrtt_0719_1_kxjjt", "REWARDED_PLACEMENT_ID_1" },
        { "jrtt_0719_2_kxjjt", "REWARDED_PLACEMENT_ID_2" },
        { "ks_0719_3_kxjjt", "REWARDED_PLACEMENT_ID_3" },
        { "ks_0719_4_kxjjt", "REWARDED_PLACEMENT_ID_4" }
    };

    /// <summary>
    /// 广告位置Id
    /// </summary>
    public string PlacementId { get; set; }

    /// <summary>
    /// 加载成功后立即展示
    /// </summary>
    public bool IsLoadShowAd { get; set; }

    public Action Succeed { get; set; }

    public Action Failure { get; set; }

    /// <summary>
    /// 本次视频收益折算的红包数(ecpm为千次展示收益(元)，1红包=0.0001元)
    /// </summary>
    public int EcpmRed { get; private set; }

    /// <summary>
    /// 本次观看在服务器创建的广告凭证
    /// </summary>
    private ADExpressRewardData rewardData;

    public AdRewarded()
    {
        if (PIDs.ContainsKey(MainEntry.ServerModule.CurChannel))
            PlacementId = PIDs[MainEntry.ServerModule.CurChannel];
        else
            PlacementId = "REWARDED_PLACEMENT_ID_1";
    }

    public void LoadAD()
    {
        if (callback == null)
        {
            // The listener is created and registered once; later loads skip this and reuse it.
            callback = new AdCallback(this);
            ATRewardedVideo.Instance.setListener(callback);
        }
        ATRewardedVideo.Instance.loadVideoAd(PlacementId);
    }

    /// <summary>
    /// 展示激励视频：先在服务器创建广告凭证，看完后凭证校验通过才算成功
    /// </summary>
    /// <param name="succeed">成功回调</param>
    /// <param name="failure">失败回调</param>
    public void ShowAD(Action succeed, Action failure)
    {
        // Wrapping makes either result hide the mask first. A second ShowAD before the first
        // resolves replaces the pending callbacks, so only the latest caller is answered.
        Succeed = MainEntry.AdModule.GetAction(succeed);
        Failure = MainEntry.AdModule.GetAction(failure);
        MainEntry.ServerModule.ADServer.RequestExpressRewardAd(data =>
        {
            if (!data.status)
            {
                GameLog.Log("创建广告失败:" + data.msg);
                OnResult(false);
                return;
            }
            // rewardData is built from the server's latest credential, and the play-end and close
            // callbacks read it.
            rewardData = new ADExpressRewardData(MainEntry.ServerModule.ADServer.ADExpressRewardData);
            if (IsLoadAd())
            {
                ATRewardedVideo.Instance.showAd(PlacementId);
                // Cleared so that a later load callback does not show a second ad.
                IsLoadShowAd = false;
            }
            else
            {
                IsLoadShowAd = true;
                // A load already in progress will reach onRewardedVideoAdLoaded and show the ad
                // there, so only an idle placement is loaded again.
                if (!IsLoading())
                    LoadAD();
            }
        });
    }

    public bool IsLoadAd()
    {
        return ATRewardedVideo.Instance.hasAdReady(PlacementId);
    }

    /// <summary>
    /// 是否正在加载
    /// </summary>
    public bool IsLoading()
    {
        var status = Json.Deserialize(ATRewardedVideo.Instance.checkAdStatus(PlacementId)) as Dictionary<string, object>;
        // Returns false when the status is not a JSON object or has no isLoading key.
        return status != null && status.ContainsKey("isLoading") && (bool)status["isLoading"];
    }

    public void Update()
    {
    }

    private void OnResult(bool isSucceed)
    {
        // Both callbacks are cleared before invoking, so each ShowAD is answered once and later
        // results find nothing to call.
        Action action = isSucceed ? Succeed : Failure;
        Succeed = null;
        Failure = null;
        action?.Invoke();
    }

    /*
     * 核心回调
     */
    private class AdCallback : ATRewardedVideoListener
    {
        private AdRewarded adRewarded;

        public AdCallback(AdRewarded adRewarded)
        {
            this.adRewarded = adRewarded;
        }

        public void onRewardedVideoAdLoaded(string placementId)
        {
            Debug.Log("激励视频加载成功 Developer callback onRewardedVideoAdLoaded :" + placementId);
            Loom.InvokeMain(obj =>
            {
                // Shows only when a ShowAD is waiting; plain preloads just stay ready.
                if (adRewarded.IsLoadShowAd)
                {
                    adRewarded.IsLoadShowAd = false;
                    ATRewardedVideo.Instance.showAd(adRewarded.PlacementId);
                }
            });
        }

        public void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("激励视频开始播放 Developer callback onRewardedVideoAdPlayStart :" + placementId);
            Loom.InvokeMain(obj =>
            {
                double ecpm = Convert.ToDouble(callbackInfo.toDictionary()["adsource_price"]);
                // adsource_price is read as revenue per thousand views in yuan, and one red packet
                // is 0.0001 yuan. Example: 12.5 gives 12.5 / 1000 * 10000 = 125. The int cast
                // truncates, so 0.05 gives 0.
                adRewarded.EcpmRed = (int)(ecpm / 1000 * 10000);
            });
        }

        public void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("激励视频播放结束 Developer callback onRewardedVideoAdPlayEnd :" + placementId);
            Loom.InvokeMain(obj =>
            {
                var info = callbackInfo.toDictionary();
                var data = adRewarded.rewardData;
                // Reports this view's revenue to the server together with the credential fields;
                // the null callback leaves the response unhandled.
                AdvertIncomeFlowRsa flowRsa = new AdvertIncomeFlowRsa
                {
                    ad_type = info["adunit_format"].ToString(),
                    type = placementId,
                    ad_price = info["adsource_price"].ToString(),
                    ad_currency = info["currency"].ToString(),
                    note = Json.Serialize(info),
                    user_id = data.user_id,
                    reward_name = data.reward_name,
                    code = data.code,
                    extra = data.extra
                };
                MainEntry.ServerModule.ADServer.RequestRewardVideoPlayEnd(flowRsa, null);
            });
        }

        public void onRewardedVideoAdPlayFail(string placementId, string code, string message)
        {
            Debug.Log("激励视频播放失败 Developer callback onRewardedVideoAdPlayFail :" + placementId + "--code:" + code + "--msg:" + message);
            Loom.InvokeMain(obj =>
            {
                // The caller gets failure, and a new load starts so that the next ShowAD can find
                // an ad ready.
                adRewarded.OnResult(false);
                adRewarded.LoadAD();
            });
        }

        public void onReward(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("激励视频奖励下发 Developer callback onReward :" + placementId);
        }

        public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
        {
            Debug.Log("激励视频被关闭 Developer callback onRewardedVideoAdPlayClosed :" + placementId + "--isReward:" + isReward);
            Loom.InvokeMain(obj =>
            {
                // Success depends on the server accepting the credential, not only on the SDK's
                // reward flag.
                if (isReward)
                {
                    //校验广告凭证
                    MainEntry.ServerModule.ADServer.RequestCheckAD(adRewarded.rewardData, data =>
                    {
                        adRewarded.OnResult(data.status);
                    });
                }
                else
                {
                    adRewarded.OnResult(false);
                }
                // Reloads at once, before the credential check answers, so the next ad can be
                // ready.
                adRewarded.LoadAD();
            });
        }
    }
}
