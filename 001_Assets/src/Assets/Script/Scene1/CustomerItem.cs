/*
 * Holds a customer's cooldown and game indicators. InitComponent finds the two background
 * transforms and the image under each one. Read-only properties expose them so other code can set
 * the fill, sprite and visibility. Show hides both backgrounds, so each show starts with neither
 * indicator visible until a caller turns one on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Framework;

public class CustomerItem : UIBase
{
    public override string UIName { get => "CustomerItem"; }

    private Transform tran_CDBg;
    private Image img_CD;
    private Transform tran_GameBg;
    private Image img_Game;


    public override void InitComponent()
    {

        this.tran_CDBg = transform.Find("tran_CDBg").GetComponent<Transform>();
        // Each image is a child of its background, so hiding a background in Show also hides its
        // image.
        this.img_CD = transform.Find("tran_CDBg/img_CD").GetComponent<Image>();
        this.tran_GameBg = transform.Find("tran_GameBg").GetComponent<Transform>();
        this.img_Game = transform.Find("tran_GameBg/img_Game").GetComponent<Image>();

    }
    public Transform Tran_CDBg
    {
        get
        {
            return tran_CDBg;
        }
    }

    public Image Img_CD
    {
        get
        {
            return img_CD;
        }
    }

    public Transform Tran_GameBg
    {
        get
        {
            return tran_GameBg;
        }
    }

    public Image Img_Game
    {
        get
        {
            return img_Game;
        }
    }

    public override void Show()
    {
        base.Show();
        Tran_CDBg.gameObject.SetActive(false);
        Tran_GameBg.gameObject.SetActive(false);
    }
}
