/*
 * Extends the framework entry point: NewModule creates the ad, buried-point and server modules,
 * and Unity focus changes are forwarded as an "OnApplicationFocus" event carrying the focus flag.
 */
using UnityEngine;
using Framework;

public class MainEntry : GameEntry
{
    public static bool IsShowAD = true;
    public static AdModule AdModule { get;private set; }

    public static BuriedPointModule BuriedPointModule { get; private set; }

    public static ServerModule ServerModule { get; private set; }

    public override void NewModule()
    {
        AdModule = new AdModule();
        BuriedPointModule = new BuriedPointModule();
        ServerModule = new ServerModule();
    }
    /// <summary>
    /// Unity calls this whenever the application gains or loses focus.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        EventModule.Dispatch("OnApplicationFocus", focus);
    }
}
