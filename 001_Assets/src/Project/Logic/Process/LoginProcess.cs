/*
 * Login step: entering it logs and opens MainPanel through ShowResPanel.
 */
using UnityEngine;
using Framework;

public class LoginProcess : ProcessBase
{
    public override string ProcessName => ProcessString.Login;

    public override void Enter(object param)
    {
        base.Enter(param);

        GameLog.Log("进入登陆流程");

        GameEntry.UIModule.ShowResPanel<MainPanel>();
    }
}
