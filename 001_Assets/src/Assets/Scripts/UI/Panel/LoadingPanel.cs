/*
 * Top-layer progress panel. Start hands its fill image to LoadSceneModule as the progress bar, and
 * Load starts an async scene load that hides this panel and then runs the caller's callback.
 */
using UnityEngine;
using Framework;
using UnityEngine.UI;

public class LoadingPanel : UIBase
{
    public override UILayerEnum UILayerEnum => UILayerEnum.TopLayer;

    public override string UIName
    {
        get
        {
            return "LoadingPanel";
        }
    }
    private Image img_Schedule;

    public override void InitComponent()
    {
        img_Schedule = transform.Find("Bg/Back/img_Schedule").GetComponent<Image>();

    }
    public override void Start()
    {
        base.Start();
        GameEntry.LoadSceneModule.SetBar(img_Schedule);
    }
    public override void Show()
    {
    }

    public void Load(string sceneName, System.Action callback)
    {
        GameEntry.LoadSceneModule.LoadAsyncScene(
            sceneName,() =>
            {
                GameEntry.UIModule.HidePanel(this);
                // The callback runs after the panel is hidden and may be null.
                callback?.Invoke();
            }
            
            );
    }
}
