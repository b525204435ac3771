/*
 * Module that owns the session state (token, channel and PersonalInfo) and the four request
 * classes, each of which receives this instance. Awake also starts the cloud config download.
 */
using Framework;

using Newtonsoft.Json;

using UnityEngine;

public class ServerModule : ModuleBase
{
    public PersonalInfo PersonalInfo;

    public const string DoMainName = "https://arcade-api.example";
    
    public const string DoClientName = "https://auth-api.example";
    
    public string Token { get; set; }

    public string CurChannel { get; private set; }
    
    public BeforeLoginServer BeforeLoginServer { get; private set; }
    
    public LoginServer LoginServer { get; private set; }
    
    public ADServer ADServer { get; private set; }
    
    public WithdrawRedServer WithdrawRedServer { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        
        PersonalInfo = new PersonalInfo();
        
        BeforeLoginServer = new BeforeLoginServer(this);
        LoginServer = new LoginServer(this);
        ADServer = new ADServer(this);
        WithdrawRedServer = new WithdrawRedServer(this);

        // The empty callback discards the result, since BeforeLoginServer keeps the parsed
        // constants itself.
        MainEntry.ServerModule.BeforeLoginServer.GetCloudConfigRequest((callBack) =>
        {
        });
    }

    /// <summary>
    /// Must run before CheckVersion or the channel advert request, because both send CurChannel.
    /// </summary>
    public void SetChannel(string channel)
    {
        CurChannel = channel;
    }
}
