/*
 * Renders one reward tier of the cumulative daily check-in list and lets the player claim it.
 * InitData stores the tier key and calls UpdateUI. UpdateUI reads the shared check-in archive and
 * the tier's config to set the progress text, the bar, the reward label and one of three status
 * overlays. A tier below the archive's claim index is drawn as claimed, the tier equal to it as
 * current, and any higher tier as locked. OnClickReceive claims only the current tier, and only
 * once enough days have accumulated; it commits progress through the reward panel's callback,
 * after which the item redraws and notifies the main UI.
 */
using Framework;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class DailyClockInItem : UIBase
{

    private Transform tran_DailyClockInStatus;
    private Transform tran_DailyClockInStatusOK;
    private Transform tran_DailyClockInStatusNoUnlock;

    private Image img_SilderBar;
    private Text txt_SilderTxt;
    private Text txt_Prompt;
    private Button btn_Receive;
    private Text txt_Reward;

    private Transform tran_Anim;

    // 自身的数据引索
    private int curItemIndex;

    public override string UIName => "DailyClockInItem";

    public override void InitComponent()
    {
        tran_DailyClockInStatus = transform.Find("tran_DailyClockInStatus").GetComponent<Transform>();
        tran_DailyClockInStatusOK = transform.Find("tran_DailyClockInStatusOK").GetComponent<Transform>();
        tran_DailyClockInStatusNoUnlock = transform.Find("tran_DailyClockInStatusNoUnlock").GetComponent<Transform>();
        img_SilderBar = transform.Find("Silder/img_SilderBar").GetComponent<Image>();
        txt_SilderTxt = transform.Find("Silder/txt_SilderTxt").GetComponent<Text>();
        txt_Prompt = transform.Find("txt_Prompt").GetComponent<Text>();
        btn_Receive = transform.Find("btn_Receive").GetComponent<Button>();
        txt_Reward = transform.Find("btn_Receive/txt_Reward").GetComponent<Text>();

        tran_Anim = transform.Find("tran_Anim").GetComponent<Transform>();
    }


    public override void Show()
    {
        base.Show();
    }

    public override void Start()
    {
        base.Start();

        OnClick(btn_Receive, OnClickReceive);
    }

    public void InitData(int curIndex)
    {
        curItemIndex = curIndex;

        UpdateUI();
    }

    public void UpdateUI()
    {
        var clockInInfo = SystemManager.ArchiveSystem.GetDailyClockInfo;
        // If the key is missing from the sign config, none of the item's widgets are changed.
        if (SignConfig.SignDic.ContainsKey(curItemIndex))
        {
            var signItem = SignConfig.SignDic[curItemIndex];
            txt_SilderTxt.text = clockInInfo.GrandTotalCount + "/" + signItem.DaySign;
            txt_Prompt.text = string.Format("打卡满{0}天可领", signItem.DaySign);
            // The reward is scaled by 0.0001 and printed with up to six significant digits, so
            // 15000 becomes "1.5元".
            txt_Reward.text = (signItem.Reward *0.0001f).ToString("G6") + "元";
            // With 3 accumulated days against a 7-day tier, the fill is about 0.43.
            img_SilderBar.fillAmount = (float)clockInInfo.GrandTotalCount / signItem.DaySign;

            // A claimed tier overrides the progress shown above to a full bar and DaySign/DaySign,
            // whatever the accumulated count is.
            if (curItemIndex < clockInInfo.DailyCloxkIndex)
            {
                tran_DailyClockInStatus.gameObject.SetActive(false);
                tran_DailyClockInStatusNoUnlock.gameObject.SetActive(false);
                tran_DailyClockInStatusOK.gameObject.SetActive(true);

                txt_SilderTxt.text = signItem.DaySign + "/" + signItem.DaySign;
                img_SilderBar.fillAmount = 1;

                tran_Anim.gameObject.SetActive(false);
            }
            else if (curItemIndex == clockInInfo.DailyCloxkIndex)
            {
                tran_DailyClockInStatus.gameObject.SetActive(true);
                tran_DailyClockInStatusNoUnlock.gameObject.SetActive(false);
                tran_DailyClockInStatusOK.gameObject.SetActive(false);

                // The highlight animation plays only when the current tier can actually be
                // claimed.
                if (clockInInfo.GrandTotalCount >= signItem.DaySign)
                {
                    tran_Anim.gameObject.SetActive(true);
                }
                else
                {
                    tran_Anim.gameObject.SetActive(false);
                }
            }
            else
            {
                tran_DailyClockInStatus.gameObject.SetActive(false);
                tran_DailyClockInStatusNoUnlock.gameObject.SetActive(true);
                tran_DailyClockInStatusOK.gameObject.SetActive(false);

                tran_Anim.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 点击领取
    /// </summary>
    private void OnClickReceive()
    {
        var clockInInfo = SystemManager.ArchiveSystem.GetDailyClockInfo;

        var signItem = SignConfig.SignDic[curItemIndex];

        // These two checks match the UpdateUI states: enough accumulated days, and this item being
        // exactly the tier at the claim index.
        if (clockInInfo.GrandTotalCount < signItem.DaySign)
        {
            Debug.Log("累计打卡天数不足");
            return;
        }

        // 如果不是该引索
        if (curItemIndex != clockInInfo.DailyCloxkIndex)
        {
            Debug.Log("该奖励已经领取或者该任务未完成");
            return;
        }

        ShowPanel<RedPackRewardPanel>(panel =>
        {
            (panel as RedPackRewardPanel).InitData(signItem.Reward, "等级红包", () =>
            {
                // Progress is committed only when the reward panel invokes this callback.
                // Advancing the index first makes the UpdateUI call below redraw this item as
                // claimed.
                clockInInfo.DailyCloxkIndex++;

                clockInInfo.LastLoginTime = TimeTool.GetNowDayTimeInt();

                // The archive is saved after both fields change and before this item and the main
                // UI are refreshed.
                SystemManager.ArchiveSystem.SaveDailyClockInfoArchive();

                UpdateUI();
                // 同步主界面数据
                GameEntry.EventModule.Dispatch("UpdateDailyClockUI");
                SystemManager.DailyClockSystem.UpdateDailyClockRed();
            }, null);
        });

    }

}
