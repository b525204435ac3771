/*
 * Owns one instance of each ad type and the screen mask used during full-screen ads. AdModuleInit
 * replaces all four instances and starts loading each one, while the getters lazily create a
 * missing instance without loading it. GetAction wraps an ad result callback so the mask is hidden
 * before the caller's code runs.
 */
using System;
using Framework;
using UnityEngine;

/// <summary>
/// 广告模块：登录后按渠道广告配置创建激励视频、插屏、横幅、信息流广告
/// </summary>
public class AdModule : ModuleBase
{
    /// <summary>
    /// 界面设计宽度(像素)
    /// </summary>
    private const float DesignWidth = 720f;

    private AdRewarded adRewarded;
    private AdInterstitial adInterstitial;
    private AdBanner adBanner;
    private AdNative adNative;

    /// <summary>
    /// 初始化广告（获取渠道广告配置后调用），并预加载
    /// </summary>
    public void AdModuleInit()
    {
        adRewarded = new AdRewarded();
        adInterstitial = new AdInterstitial();
        adBanner = new AdBanner();
        adNative = new AdNative();
        foreach (IAd ad in new IAd[] { adRewarded, adInterstitial, adBanner, adNative })
        {
            ad.LoadAD();
        }
    }

    public AdRewarded GetAdRewarded()
    {
        if (adRewarded == null)
        {
            adRewarded = new AdRewarded();
        }
        return adRewarded;
    }

    public AdInterstitial GetAdInterstitial()
    {
        if (adInterstitial == null)
        {
            adInterstitial = new AdInterstitial();
        }
        return adInterstitial;
    }

    public AdBanner GetAdBanner()
    {
        if (adBanner == null)
        {
            adBanner = new AdBanner();
        }
        return adBanner;
    }

    public AdNative GetAdNative()
    {
        if (adNative == null)
        {
            adNative = new AdNative();
        }
        return adNative;
    }

    /// <summary>
    /// 设计分辨率下的像素换算为屏幕像素
    /// </summary>
    public int GetPixel2Screen(int pixel)
    {
        // Screen.width is an int, so pixel * Screen.width is an integer product before the float
        // division, and the result is truncated. Example: 100 on a 1080-wide screen gives 108000 /
        // 720 = 150.
        return (int)(pixel * Screen.width / DesignWidth);
    }

    /// <summary>
    /// 显示遮罩（全屏广告播放期间屏蔽操作）
    /// </summary>
    public void ShowMaskPanel()
    {
        GameEntry.UIModule.ShowPanel<MaskPanel>();
    }

    public void HideMaskPanel()
    {
        MaskPanel panel = GameEntry.UIModule.GetPanel<MaskPanel>(true);
        if (panel != null)
        {
            GameEntry.UIModule.HidePanel(panel);
        }
    }

    /// <summary>
    /// 包装广告回调：回调时先关闭遮罩
    /// </summary>
    public Action GetAction(Action action)
    {
        return () =>
        {
            // The mask is hidden even when action is null, so any invoked result clears it.
            HideMaskPanel();
            action?.Invoke();
        };
    }
}
