/*
 * A middle-layer panel that shows bubble items inside its tran_Vessel container, each tied to a
 * transform and text given by the caller.
 */
using Framework;
using UnityEngine;

public class BubbleVesselPanel : UIBase
{
	private Transform tran_Vessel;

	public override string UIName => "BubbleVesselPanel";

	public override Framework.UILayerEnum UILayerEnum => Framework.UILayerEnum.MIDDLE;

	public override void InitComponent()
	{
		tran_Vessel = base.transform.Find("tran_Vessel").GetComponent<Transform>();
	}

	public override void Show()
	{
		base.Show();
	}

	public void ShowBubble(Transform tran, string bubble)
	{
		// The callback casts the item it receives to BubbleItem, so ShowItem must hand it a
		// BubbleItem.
		ShowItem<BubbleItem>(tran_Vessel, delegate(PanelBase item)
		{
			(item as BubbleItem).SetBubble(tran, bubble);
		});
	}
}
