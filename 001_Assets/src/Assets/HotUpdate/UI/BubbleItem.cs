/*
 * Shows a text bubble that follows a world-space transform on screen and hides itself after a
 * configured time. SetBubble sets the target and text, places the bubble at the target's screen
 * point and starts a timer that hides it once. OnUpdate keeps following the target each frame
 * while one is set. OnDisable clears the target and cancels the timer.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Framework;
public class BubbleItem : UIBase
{
    #region UI的组件
    private Transform tran_Bg;
    private Text txt_Content;
    private Transform targetTran;
    private float bubbleTime;
    private int timeIndex;
    #endregion
    #region 函数
    public override string UIName { get => "BubbleItem"; }
    protected override bool IsUpdate => true;
    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        txt_Content = transform.Find("tran_Bg/txt_Content").GetComponent<Text>();

    }
    public override void Awake()
    {
        base.Awake();
        // Read once per instance, so every bubble from this object uses the same lifetime in
        // seconds.
        bubbleTime = SystemString.GetSystem("BubbleTime").Item1;
    }
    public override void OnDisable()
    {
        base.OnDisable();
        // With the target cleared, OnUpdate stops moving the bubble. Cancelling the timer keeps an
        // earlier hide from firing after the item is reused.
        targetTran = null;
        GameEntry.TimeModule.DeleteTimeTask(timeIndex);
    }
    public override void Show()
    {
        base.Show();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (targetTran == null)
        {
            return;
        }
        // WorldToScreenPoint gives pixel coordinates, so the bubble is placed in screen space and
        // not at the world position.
        this.transform.position = Camera.main.WorldToScreenPoint(targetTran.position);
    }

    public void SetBubble(Transform tran, string bubble)
    {
        targetTran = tran;
        txt_Content.text = bubble;
        this.transform.position = Camera.main.WorldToScreenPoint(targetTran.position);
        // The last argument, 1, makes the task fire once. Its id is kept so OnDisable can cancel
        // it.
        timeIndex = GameEntry.TimeModule
            .AddTimeTask((tid) =>
            {
                HideItem(this);
            }, bubbleTime, PETimeUnit.Second, 1);

    }
    #endregion
}
