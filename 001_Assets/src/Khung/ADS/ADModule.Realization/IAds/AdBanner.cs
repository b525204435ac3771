/*
 * Wraps an AnyThink banner ad behind IAd. The constructor picks a placement id, LoadAD registers
 * one listener and requests a banner sized to the screen, and ShowAD and HideAD toggle its
 * display. SDK callbacks run their work through Loom.InvokeMain and reach the banner via
 * MainEntry.AdModule.GetAdBanner() rather than through this instance. The private isShow flag
 * links them: once ShowAD has run, each later successful load shows the banner again.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;

public class AdBanner : IAd
{
    /// <summary>
    /// Created on the first LoadAD and reused afterwards, so setListener is called only once per
    /// instance.
    /// </summary>
    private AdCallback callback;
    /// <summary>
    /// Set to true only in onAdLoad, and only after the banner has been shown once; nothing here
    /// sets it back to false.
    /// </summary>
    public bool isLoadAd = false;
    /// <summary>
    /// Channel-to-placement fallback, used only when the server gives no "Banner" id.
    /// </summary>
    private Dictionary<string, string> PIDs = new Dictionary<string, string>
    {
        { "jrtt_0719_1_kxjjt","BANNER_PLACEMENT_ID_1" },
        { "jrtt_0719_2_kxjjt" ,"BANNER_PLACEMENT_ID_2"},
         { "ks_0719_3_kxjjt" ,"BANNER_PLACEMENT_ID_3"},
           { "ks_0719_4_kxjjt" ,"BANNER_PLACEMENT_ID_4"}
    };
    /// <summary>
    /// Becomes true on the first ShowAD and stays true; HideAD does not clear it.
    /// </summary>
    private bool isShow;

    public string PlacementId { get; set; }

    public AdBanner()
    {
        // Placement order is server id, then channel map, then the first default. For example, an
        // empty server id with channel "ks_0719_3_kxjjt" gives "BANNER_PLACEMENT_ID_3".
        string id = MainEntry.ServerModule.ADServer.GetApplicationId("Banner");
        if (!string.IsNullOrEmpty(id))
            PlacementId = id;
        else if (PIDs.ContainsKey(MainEntry.ServerModule.CurChannel))
            PlacementId = PIDs[MainEntry.ServerModule.CurChannel];
        else
            PlacementId = "BANNER_PLACEMENT_ID_1";

    }

    public void LoadAD()
    {
        if (callback == null)
        {
            callback = new AdCallback();
            ATBannerAd.Instance.setListener(callback);
        }
        Dictionary<string, object> localExtra = new Dictionary<string, object>();
        int w = Screen.width;
        // The container is the full screen width and 6% of the screen height, truncated: a
        // 1920-pixel-tall screen gives (int)115.2 = 115.
        int h = (int)(Screen.height * 0.06f); //根据需求改(这里的容器高度根据需求自定义)
        ATSize bannerSize = new ATSize(w, h, true);//这里的容器大小（可以不设置，默认容器宽高最大）
        localExtra.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraBannerAdSizeStruct, bannerSize);//这里的容器大小（可以不设置，默认容器宽高最大）会作为加载参数进行传递
        ATBannerAd.Instance.loadBannerAd(PlacementId, localExtra);//加载广告
    }

    public void ShowAD()
    {
        // The first call places the banner at the bottom. Later calls, including those made from
        // onAdLoad after a refresh or reload, use the position-less overload.
        if (isShow == true)
            ATBannerAd.Instance.showBannerAd(PlacementId);
        else
        {
            //这里的容器位置（可以不填参数,默认显示在屏幕顶端水平居中位置）
            ATBannerAd.Instance.showBannerAd(PlacementId, ATBannerAdLoadingExtra.kATBannerAdShowingPisitionBottom);
            isShow = true;

        }
    }
    public void HideAD()
    {
        ATBannerAd.Instance.hideBannerAd(PlacementId);
    }

    public bool IsLoadAd()
    {
        return isLoadAd;
    }

    public void Update()
    {

    }

    /*
    * 核心回调
    */
    private class AdCallback : ATBannerAdListener
    {
        /*
         * 广告自动刷新加载成功
         */
        public void onAdAutoRefresh(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("横幅广告自动刷新成功 Developer callback onAdAutoRefresh :" + placementId);
        }
        /*
         * 广告自动刷新加载失败，一轮自动刷新中，有task刷新失败，都会回调这个方法
         */
        public void onAdAutoRefreshFail(string placementId, string code, string message)
        {
            Debug.Log("横幅广告自动刷新失败 Developer callback onAdAutoRefreshFail : " + placementId + "--code:" + code + "--msg:" + message);
        }

        public void onAdClick(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("横幅广告被点击 Developer callback onAdClick :" + placementId);
            // Tracking is skipped when BuriedPointModule is null. The click reports the module
            // banner's PlacementId, not the callback's placementId.
            Loom.InvokeMain(obj =>
            {
                if (MainEntry.BuriedPointModule != null)
                {
                    MainEntry.BuriedPointModule.SetEvent(ADType.banner, ADEventType.c);
                    MainEntry.BuriedPointModule.GetTelmeZoBuriedPoint().AdClick(MainEntry.AdModule.GetAdBanner().PlacementId);
                }
            });
            
        }

        public void onAdClose(string placementId)
        {
            Debug.Log("横幅 Developer callback onAdClose :" + placementId);

        }

        public void onAdImpress(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("横幅广告展示成功 Developer callback onAdImpress :" + placementId);
            Loom.InvokeMain(obj =>
            {
                if (MainEntry.BuriedPointModule != null)
                {
                    MainEntry.BuriedPointModule.SetEvent(ADType.banner, ADEventType.s);
                }
            });
        }

        public void onAdLoad(string placementId)
        {
            Debug.Log("横幅广告加载成功 Developer callback onAdLoad :" + placementId);
            Loom.InvokeMain(obj =>
            {
                var banner = MainEntry.AdModule.GetAdBanner();
                // A load that finishes before the first ShowAD neither displays the banner nor
                // marks isLoadAd, so a load alone does not make the ad visible.
                if (banner.isShow)
                {
                    banner.isLoadAd = true;
                    banner.ShowAD();
                    if (MainEntry.BuriedPointModule != null)
                    {
                        MainEntry.BuriedPointModule.SetEvent(ADType.banner, ADEventType.r);
                    }
                }
            });
        }

        public void onAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("横幅广告加载失败 Developer callback onAdLoadFail : : " + placementId + "--code:" + code + "--msg:" + message);
        }

        public void onAdCloseButtonTapped(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("横幅广告关闭按钮被点击 Developer callback onAdCloseButtonTapped :" + placementId);
            Loom.InvokeMain(obj=>
            {
                // Hiding leaves isShow true, so the next successful load calls ShowAD and shows
                // the banner again.
                MainEntry.AdModule.GetAdBanner().HideAD();
            });

        }
    }


}
