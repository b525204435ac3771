/*
 * Plays flying-icon animations for coins and red packets on the message layer and applies the
 * amount once the icons have launched. MoneyAnim, RedAnim and RedPiggyAnim each pick a target
 * transform and an effect, then start Anim at count zero. Anim launches one CoinItem per step
 * along a curved path made by GetMidpoint and waits one interval before the next step. After the
 * last icon it runs the effect callback and hides the input mask.
 */
using DG.Tweening;
using Framework;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
/// <summary>
/// 功能：金币器皿面板
/// 时间： 2021年9月24日14:38:25
/// </summary>
public class CoinVesselPanel : UIBase
{
    #region 组件
    private Transform tran_Vessel;
    private Transform tran_Money;
    private Transform tran_PiggyBank;
    private Transform tran_Red;
    private Transform tran_CoinPos;
    private Transform tran_Mask;
    #endregion
    #region 参数
    /// <summary>
    /// Multiplied by the start-to-target distance and used as a speed by DOPath, so a flight takes
    /// about path length divided by twice the distance, a little over 0.5 s at any distance.
    /// </summary>
    private float moveSpeed = 2f;//移动速度
    /// <summary>
    /// Seconds between launches; with the default count of 10 the callback comes about 1.0 s after
    /// the first icon.
    /// </summary>
    private float intervals = 0.1f;//间隔
    #endregion

    #region 周期函数
    public override string UIName { get { return "CoinVesselPanel"; } }
    public override void InitComponent()
    {
        tran_Vessel = this.transform.Find("tran_Vessel").GetComponent<Transform>();
        tran_Money = this.transform.Find("tran_Money").GetComponent<Transform>();
        tran_PiggyBank = this.transform.Find("tran_PiggyBank").GetComponent<Transform>();
        tran_Red = this.transform.Find("tran_Red").GetComponent<Transform>();
        tran_CoinPos = this.transform.Find("tran_CoinPos").GetComponent<Transform>();
        tran_Mask = this.transform.Find("tran_Mask").GetComponent<Transform>();
    }
    public override UILayerEnum UILayerEnum { get { return UILayerEnum.MessageLayer; } }
    public override void Start()
    {
        base.Start();
        // Calls ShowItem ten times and hides each item as soon as it arrives, so no icon is
        // visible until Anim places one.
        for (int i = 0; i < 10; i++)
        {
            ShowItem<CoinItem>(tran_Vessel, item =>
            {
                HideItem(item);
            });
        }
        tran_Mask.gameObject.SetActive(false);
    }
    public override void Show()
    {
        base.Show();
    }
    #endregion
    #region 功能函数
    /// <summary>
    /// 播放金币动画
    /// </summary>
    /// <param name="moneyNum">金币数量</param>
    /// <param name="pos">起始位置</param>
    /// <param name="callback">回调</param>
    /// <param name="isMask">是否屏蔽</param>
    /// <param name="count">图标个数</param>
    public void MoneyAnim( int moneyNum, Vector2 pos, Action callback, bool isMask = true, int count = 10)
    {
        // The mask stays up until Anim finishes its last step, which turns it off.
        tran_Mask.gameObject.SetActive(isMask);
        int curCoinCount = 0;
        Anim(curCoinCount, true, tran_Money, pos, () =>
        {
            //金币效果
            SystemManager.BaseSystem.ChangeCoin(moneyNum);
            callback?.Invoke();
        }, count);
    }
    /// <summary>
    /// 红封包飞行效果
    /// </summary>
    /// <param name="moneyNum"></param>
    /// <param name="pos"></param>
    /// <param name="callback"></param>
    /// <param name="isMask"></param>
    /// <param name="count"></param>
    public void RedAnim(int moneyNum, Vector2 pos, Action callback, bool isMask = true, int count = 10)
    {
        tran_Mask.gameObject.SetActive(isMask);
        int curCoinCount = 0;
        Anim(curCoinCount, false, tran_Red, pos, () =>
        {
            //红封包效果
            SystemManager.BaseSystem.ChangeRed(moneyNum);
            callback?.Invoke();
        }, count);
    }

    /// <summary>
    /// 红封包飞入储蓄罐
    /// </summary>
    /// <param name="redNum"></param>
    /// <param name="callback"></param>
    /// <param name="count"></param>
    public void RedPiggyAnim(int redNum, Action callback, int count = 10)
    {
        int curCoinCount = 0;
        Anim(curCoinCount, false, tran_PiggyBank, tran_CoinPos.position, () =>
        {
            //红封包效果
            int num = (int)(redNum * (SystemString.GetSystem("PiggybankPercentage").Item1 * 0.01f));
            SystemManager.PiggyBankSystem.SavePiggyBank(num);
            callback?.Invoke();
        }, count);
    }

    /// <summary>
    /// 飞行效果
    /// </summary>
    /// <param name="curCoinCount"></param>
    /// <param name="isMoney">目的是红包还是钱</param>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    /// <param name="callback"></param>
    private void Anim(int curCoinCount,bool isMoney, Transform parent, Vector2 pos, Action callback, int count = 10)
    {
        // Ends the chain after count launches; a count of 0 or less runs the callback straight
        // away without launching any icon.
        if (curCoinCount >= count)
        {
            callback?.Invoke();
            tran_Mask.gameObject.SetActive(false);
            return;
        }
        ShowItem<CoinItem>(tran_Vessel, item =>
        {
            CoinItem coinItem = item as CoinItem;
            coinItem.transform.position = pos;
            coinItem.SetCoin(isMoney);
            // Scaling the panel to its normal size serves as a timer of one interval before the
            // next launch. The effect callback therefore waits for the launches, not for the icons
            // to land.
            transform.DOScale(Vector3.one, intervals).OnComplete(() =>
            {
                curCoinCount++;
                Anim(curCoinCount, isMoney, parent, pos, callback, count);
            });
            Vector3[] waypoints = new Vector3[3];
            waypoints[0] = pos;
            // The middle waypoint bends the path to one side of the straight line.
            waypoints[1] = GetMidpoint(pos, parent.position);
            waypoints[2] = parent.position;
            var dis = (waypoints[2] - waypoints[0]).magnitude;
            // SetSpeedBased makes the second argument a speed instead of a duration, and
            // Ease.InQuad starts each icon slowly and speeds it up. The icon is hidden when its
            // own path ends.
            var tween = coinItem.transform.DOPath(waypoints, moveSpeed * dis, PathType.CatmullRom, PathMode.Full3D, 10, null).SetSpeedBased().SetEase(Ease.InQuad);
            tween.onComplete = () =>
            {
                HideItem(coinItem);
            };
        });
    }
    /// <summary>
    /// Takes a random point 20% to 40% of the way along the line, then moves it sideways by that
    /// same distance to a random side. For (0,0) to (10,0) with a distance of 3, it returns (3,3)
    /// or (3,-3). Equal points return the start.
    /// </summary>
    private Vector2 GetMidpoint(Vector3 enter, Vector3 exit)
    {
        Vector2 temp = exit - enter;
        float mag = temp.magnitude;
        Vector2 dir = temp.normalized;
        mag = Random.Range(mag * 0.2f, mag * 0.4f);
        Vector2 midPoint = dir * mag + (Vector2)enter;
        int flag = Random.Range(0, 2);
        flag = flag == 0 ? -1 : 1;
        // This vector is perpendicular to dir, and flag picks the side: (0,1) for flag 1 when dir
        // is (1,0).
        Vector2 nor = new Vector2(-flag * dir.y, flag * dir.x);
        nor = nor.normalized;
        nor *= mag;
        return midPoint + nor;
    }
    #endregion
}
