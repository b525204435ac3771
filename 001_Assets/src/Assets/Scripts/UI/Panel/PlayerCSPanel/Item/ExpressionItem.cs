/*
 * Pops a randomly chosen expression image over a world object, plays its animation and hides
 * itself after a fixed delay.
 */
using Framework;
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExpressionItem : UIBase
{


    private Transform tran_Expression;
    private Image img_Expression;

    private Animator anim;

    public override string UIName => "ExpressionItem";

    public override void InitComponent()
    {
        tran_Expression = transform.Find("tran_Expression").GetComponent<Transform>();
        img_Expression = transform.Find("tran_Expression/img_Expression").GetComponent<Image>();
    }

    public override void Awake()
    {
        base.Awake();

        // The Animator lives on the tran_Expression child, so that child must already have been
        // found by InitComponent.
        anim = tran_Expression.GetComponent<Animator>();
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 显示表情包
    /// </summary>
    public void ShowExpression(Transform tran, Action callback)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(tran.position);
        // The world position is converted through the main camera so the item sits over the target
        // on screen.
        transform.position = screenPos;
        // The integer overload of Range excludes its upper bound, so index is 1, 2 or 3.
        int index = UnityEngine.Random.Range(1, 4);
        string spriteName = "Expression_" + index;
        // The sprite is assigned in a load callback, so the animation may start before the image
        // changes.
        GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.UI_Image, spriteName, (Sprite sprite) =>
        {
            img_Expression.sprite = sprite;
        });

        anim.SetTrigger("Expression");

        //延迟关闭掉
        GameEntry.TimeModule.AddTimeTask((int tid) =>
        {
            HideItem(this);
            //成功回调
            callback?.Invoke();
        }, 1500, PETimeUnit.Millisecond, 1);
    }
}
