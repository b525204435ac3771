/*
 * Gives game systems one place to trigger UI feedback. Each method fetches the matching panel from
 * GameEntry.UIModule and forwards its arguments unchanged. The two-button popup is the exception:
 * it is opened through ShowResPanel and set up in that call's callback.
 */
using System;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 提示、飞币、表情与弹窗
    /// </summary>
    public class UITipsSystem : SystemBase
    {
        public void ShowTips(string content, bool isStar)
        {
            GameEntry.UIModule.GetPanel<TipsVesselPanel>().ShowTips(content, isStar);
        }

        /// <summary>
        /// Unless given, isMask is true and count is 10 for both the coin and the red packet
        /// animations.
        /// </summary>
        public void MoneyAnim(int moneyNum, Vector2 pos, Action callback = null, bool isMask = true, int count = 10)
        {
            GameEntry.UIModule.GetPanel<CoinVesselPanel>().MoneyAnim(moneyNum, pos, callback, isMask, count);
        }

        public void RedAnim(int moneyNum, Vector2 pos, Action callback = null, bool isMask = true, int count = 10)
        {
            GameEntry.UIModule.GetPanel<CoinVesselPanel>().RedAnim(moneyNum, pos, callback, isMask, count);
        }

        public void RedPiggyAnim(int redNum, Action callback, int count = 10)
        {
            GameEntry.UIModule.GetPanel<CoinVesselPanel>().RedPiggyAnim(redNum, callback, count);
        }

        public void ShowExpression(Transform tran, Action callback)
        {
            GameEntry.UIModule.GetPanel<ExpressionVesselPanel>().ShowExpression(tran, callback);
        }

        public void ShowPopTwoPenl(string content, string title, Action determine, Action cancel)
        {
            // Content, title and both actions reach the panel only when ShowResPanel runs this
            // callback.
            GameEntry.UIModule.ShowResPanel<PopTwoPanel>(panel => panel.ShowPopTwoPanel(content, title, determine, cancel));
        }
    }
}
