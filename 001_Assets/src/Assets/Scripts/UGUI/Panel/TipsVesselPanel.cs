/*
 * Shows short toast messages on the topmost UI layer using a single reused TipsItem under
 * tran_Vessel. The item is created on the first call and hidden again two seconds after each
 * message.
 */
using Framework;
using UnityEngine;
using DG.Tweening;
public class TipsVesselPanel : UIBase
{
    public override string UIName => "TipsVesselPanel";

    #region 组件

    Transform tran_Vessel;
    #endregion

    TipsItem tipsItem;

    public override void InitComponent()
    {
        tran_Vessel = transform.Find("tran_Vessel").GetComponent<Transform>();
    }

    public override UILayerEnum UILayerEnum => UILayerEnum.TOPMOST;

    public override void Show()
    {
        base.Show();
    }

    public void ShowTips(string content,bool isStar=true)
    {
        if (tipsItem == null)
        {
            ShowItem<TipsItem>(tran_Vessel, (item) => {

                TipsItem tipsItem = item as TipsItem;
                tipsItem.SetContent(content);
                tipsItem.IsStar(isStar);
                this.tipsItem = tipsItem;
                transform.DOScale(Vector2.one, 2).OnComplete(() => {
                    tipsItem.gameObject.SetActive(false);
                });
            });
        }
        else
        {
            // Killing the running tween stops the previous timer, so its completion cannot hide
            // the new message early. The scale tween then serves as a fresh two-second delay.
            transform.DOKill();
            tipsItem.gameObject.SetActive(true);

            tipsItem.SetContent(content);
            tipsItem.IsStar(isStar);
            transform.DOScale(Vector2.one, 2).OnComplete(() => {
                tipsItem.gameObject.SetActive(false);
            });
        }
    }
}
