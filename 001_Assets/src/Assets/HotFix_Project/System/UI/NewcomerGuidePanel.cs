/*
 * Runs a five-page first-time guide: Show starts at page 1, each page's button advances one page,
 * and the fifth button finishes. ShowGuide hides every page, reveals the one for curGuideIndex and
 * plays a per-page sound. Meanwhile Show loads a scene asset through the pool and places markers
 * on pages 3 and 4 over the screen points of that scene's GamePos and CoinPos children. Finishing
 * hides the panel, saves the guide flag in base info, hands the scene object to
 * PoolModule.InitPool and runs the action from SetAction.
 */
using System;
using Framework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewcomerGuidePanel : UIBase
{
    public override UILayerEnum UILayerEnum => UILayerEnum.Layer2;

    public override string UIName => "NewcomerGuidePanel";

    private Transform tran_Guide_1;
    private Button btn_Guide_1;
    private Transform tran_Guide_2;
    private Button btn_Guide_2;
    private Transform tran_Guide_3;
    private Button btn_Guide_3;
    private Transform tran_Game;
    private Transform tran_Guide_4;
    private Button btn_Guide_4;
    private Transform tran_Coin;
    private Transform tran_Guide_5;
    private Button btn_Guide_5;
    //当前引导界面索引
    private int curGuideIndex = 0;
    private Action callback = null;
    /// <summary>
    /// Scene instance from Show's asset load; it stays null until that load callback runs, which
    /// the finish handler checks.
    /// </summary>
    private GameObject newcomerGuideScenesGo;
    //引导界面list
    private List<Transform> guideList = new List<Transform>();
    public override void InitComponent()
    {
        tran_Guide_1 = transform.Find("Bg/tran_Guide_1").GetComponent<Transform>();
        btn_Guide_1 = transform.Find("Bg/tran_Guide_1/GuideImg/btn_Guide_1").GetComponent<Button>();
        tran_Guide_2 = transform.Find("Bg/tran_Guide_2").GetComponent<Transform>();
        btn_Guide_2 = transform.Find("Bg/tran_Guide_2/GuideImg/btn_Guide_2").GetComponent<Button>();
        tran_Guide_3 = transform.Find("Bg/tran_Guide_3").GetComponent<Transform>();
        btn_Guide_3 = transform.Find("Bg/tran_Guide_3/GuideImg/btn_Guide_3").GetComponent<Button>();
        tran_Game = transform.Find("Bg/tran_Guide_3/GuideImg/tran_Game").GetComponent<Transform>();
        tran_Guide_4 = transform.Find("Bg/tran_Guide_4").GetComponent<Transform>();
        btn_Guide_4 = transform.Find("Bg/tran_Guide_4/GuideImg/btn_Guide_4").GetComponent<Button>();
        tran_Coin = transform.Find("Bg/tran_Guide_4/GuideImg/tran_Coin").GetComponent<Transform>();
        tran_Guide_5 = transform.Find("Bg/tran_Guide_5").GetComponent<Transform>();
        btn_Guide_5 = transform.Find("Bg/tran_Guide_5/GuideImg/btn_Guide_5").GetComponent<Button>();
    }

    public override void Start()
    {
        base.Start();
        // Added in page order, because ShowGuide maps curGuideIndex to list positions: position i
        // holds page i+1.
        guideList.Add(tran_Guide_1);
        guideList.Add(tran_Guide_2);
        guideList.Add(tran_Guide_3);
        guideList.Add(tran_Guide_4);
        guideList.Add(tran_Guide_5);
        OnClick(btn_Guide_1, OnGuide1Click);
        OnClick(btn_Guide_2, OnGuide2Click);
        OnClick(btn_Guide_3, OnGuide3Click);
        OnClick(btn_Guide_4, OnGuide4Click);
        OnClick(btn_Guide_5, OnGuide5Click);
    }
    
    /// <summary>
    /// Stores the action OnGuide5Click invokes after saving; when it is null, nothing extra runs.
    /// </summary>
    public void SetAction(Action callback)
    {
        this.callback = callback;
    }
    
    public override void Show()
    {
        base.Show();
        // Reset on every Show, so reopening the panel restarts at page 1.
        curGuideIndex = 1;
        ShowGuide();
        // The load is asynchronous, so the markers are positioned whenever the callback fires,
        // which may be after page 1 is already visible.
        GameEntry.ResourceModule.GetABAsset<GameObject>(ResourcesEnum.GameSystem, "NewcomerGuideScenes", (go) =>
        {
            newcomerGuideScenesGo = GameEntry.PoolModule.GetPool(go);
            var gamePos = newcomerGuideScenesGo.transform.Find("GamePos");
            var coinPos = newcomerGuideScenesGo.transform.Find("CoinPos");
            // WorldToScreenPoint turns the scene anchor into screen pixels so the UI marker sits
            // over it, using Camera.main as it is at callback time.
            tran_Game.position = Camera.main.WorldToScreenPoint(gamePos.position);
            tran_Coin.position = Camera.main.WorldToScreenPoint(coinPos.position);
        });
    }
    
    /// <summary>
    /// 展示引导界面
    /// </summary>
    private void ShowGuide()
    {
        // Every page is hidden first so exactly one stays active afterwards.
        for (int i = 0; i < guideList.Count; i++)
        {
            guideList[i].gameObject.SetActive(false);
        }

        // Index 3 activates guideList[2] and then plays Sound_Guide_3, since the sound name is
        // built from the same page number.
        guideList[curGuideIndex - 1].gameObject.SetActive(true);
        //音效
        GameEntry.SoundModule.AePlay("Sound_Guide_" + curGuideIndex);
    }

    #region 点击

    private void OnGuide1Click()
    {
        curGuideIndex = 2;
        ShowGuide();
    }

    private void OnGuide2Click()
    {
        curGuideIndex = 3;
        ShowGuide();
    }

    private void OnGuide3Click()
    {
        curGuideIndex = 4;
        ShowGuide();
    }

    private void OnGuide4Click()
    {
        curGuideIndex = 5;
        ShowGuide();
    }

    private void OnGuide5Click()
    {
        HidePanel(this);
        // The flag is persisted before the callback runs.
        SystemManager.ArchiveSystem.BaseInfo.IsGuide = true;
        SystemManager.ArchiveSystem.SaveBaseInfoArchive();
        if (newcomerGuideScenesGo != null)
        {
            // Skipped when the asset load has not completed yet.
            GameEntry.PoolModule.InitPool(newcomerGuideScenesGo);
        }
        callback?.Invoke();
    }

    #endregion
}
