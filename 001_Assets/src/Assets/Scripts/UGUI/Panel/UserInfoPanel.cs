/*
 * Shows the player's level, name and ID from the server module's personal info, and lets the
 * player switch the two sound settings. Start binds the close button and the two toggles, caches
 * the info and the sound system, and then fills the UI.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class UserInfoPanel : UIBase
{
    public override string UIName => "UserInfoPanel";

    #region 组件

    Transform tran_Bg;
    Button btn_Close;
    Button btn_Receive;

    Image img_UserIcon;
    Text txt_Level;
    Text txt_UserName;
    Text txt_UserID;

    Toggle tog_Musich;
    Toggle tog_Sound;
    #endregion

    PersonalInfo personalInfo;
    SoundSystem soundSystem;

    public override void InitComponent()
    {
        tran_Bg = transform.Find("tran_Bg").GetComponent<Transform>();
        btn_Close = transform.Find("tran_Bg/Bg/btn_Close").GetComponent<Button>();
        btn_Receive = transform.Find("tran_Bg/Bg/btn_Receive").GetComponent<Button>();

        img_UserIcon = transform.Find("tran_Bg/Bg/HeadMask/img_UserIcon").GetComponent<Image>();
        txt_Level = transform.Find("tran_Bg/Bg/HeadBg/LevelBg/txt_Level").GetComponent<Text>();
        txt_UserName = transform.Find("tran_Bg/Bg/UserInfoBg/txt_UserName").GetComponent<Text>();
        txt_UserID = transform.Find("tran_Bg/Bg/UserInfoBg/txt_UserID").GetComponent<Text>();

        tog_Musich = transform.Find("tran_Bg/Bg/Musich/tog_Musich").GetComponent<Toggle>();
        tog_Sound = transform.Find("tran_Bg/Bg/Sound/tog_Sound").GetComponent<Toggle>();
    }

    public override void Start()
    {
        base.Start();
        OnClick(btn_Close, ClosePanel);
        OnToggle(tog_Sound, OnSoundToggle);
        OnToggle(tog_Musich, OnMusicToggle);

        // Both references are cached before initUI, which reads them, so initUI depends on this
        // part of Start having run.
        personalInfo = MainEntry.ServerModule.PersonalInfo;
        soundSystem = SystemManager.SoundSystem;

        initUI();
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// Each toggle passes its new state straight to the sound system: tog_Sound drives SetAe and
    /// tog_Musich drives SetBgm.
    /// </summary>
    void OnSoundToggle(bool isOn)
    {
        soundSystem.SetAe(isOn);
    }

    void OnMusicToggle(bool isOn)
    {
        soundSystem.SetBgm(isOn);
    }

    void initUI()
    {
        txt_Level.text = personalInfo.userLevel.ToString();
        txt_UserName.text = personalInfo.userName;
        txt_UserID.text = "ID:" + personalInfo.userId;

        // The toggles start from the sound system's stored state, so reopening the panel shows the
        // current settings.
        tog_Sound.isOn = soundSystem.GetAe();
        tog_Musich.isOn = soundSystem.GetBgm();
    }
}
