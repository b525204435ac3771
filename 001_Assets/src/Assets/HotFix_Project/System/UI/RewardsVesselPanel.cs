/*
 * Top-layer container that spawns floating PlayRewardsItem popups on request.
 */
using DG.Tweening;
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class RewardsVesselPanel : UIBase
{
    
    private Transform tran_Vessel;

    public override string UIName => "RewardsVesselPanel";
    public override void InitComponent()
    {
        tran_Vessel = transform.Find("tran_Vessel").GetComponent<Transform>();
    }

    public override UILayerEnum UILayerEnum => UILayerEnum.Layer3;

    public override void Show()
    {
        base.Show();
    }

    

    /// <summary>
    /// Gets an item under tran_Vessel through ShowItem, makes it opaque, places it at pos and fills
    /// its values. A 0.5 s DOMoveY to its own y acts as a pause. The item then rises 50 units while
    /// fading to zero over one second and is hidden at the end, e.g. pos.y 400 ends at 450.
    /// </summary>
    public void AddPlayRewards(int price,int money,Vector2 pos)
    {
        ShowItem<PlayRewardsItem>(tran_Vessel, item =>
        {
            var rewards = item as PlayRewardsItem;
            rewards.CanvasGroup.alpha = 1;
            rewards.transform.position = pos;
            rewards.SetRewards(price,money);
            rewards.transform.DOMoveY(pos.y, 0.5f).OnComplete(() =>
            {
                rewards.transform.DOMoveY(pos.y + 50, 1f).OnComplete(() =>
                {
                    HideItem(rewards);
                });
                rewards.CanvasGroup.DOFade(0, 1f);
            });
        });
    }
}
