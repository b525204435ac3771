/*
 * Shows a coin as either money or a red packet: SetCoin turns on tran_Money and turns off tran_Red
 * when isMoney is true, and does the opposite when it is false.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class CoinItem : UIBase
{
    #region UI的组件
    private Transform tran_Money;
    private Transform tran_Red;
    #endregion
    #region 函数
    public override string UIName { get => "CoinItem"; }
    public override void InitComponent()
    {
        tran_Money = transform.Find("tran_Money").GetComponent<Transform>();
        tran_Red = transform.Find("tran_Red").GetComponent<Transform>();

    }
    public override void Show()
    {
        base.Show();
    }

    public void SetCoin(bool isMoney)
    {
        tran_Money.gameObject.SetActive(isMoney);
        tran_Red.gameObject.SetActive(!isMoney);
    }
    #endregion
}
