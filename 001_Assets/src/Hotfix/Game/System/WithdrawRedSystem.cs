/*
 * Fetches the withdrawal tiers from the server into redInfo and picks tiers from them. redInfo
 * changes only on a successful response, so a failed request keeps the previous list, which is
 * null before the first success. The callback receives the status either way.
 */
using System;
using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// 提现金额列表(服务器 api/Pay/wxVideoCoinPaymentList 的 data)
    /// </summary>
    [Serializable]
    public class WithdrawRedInfo
    {
        //当前视频币
        public int video_coin;
        public List<WithdrawRedItemInfo> config;
    }

    [Serializable]
    public class WithdrawRedItemInfo
    {
        public int id;
        //金额(分)
        public int money;
        //需要的视频币
        public int video_coin;
        //剩余提现次数：-1不限，0无
        public int count;
    }

    /// <summary>
    /// 提现
    /// </summary>
    public class WithdrawRedSystem : SystemBase
    {
        public WithdrawRedInfo redInfo;

        /// <summary>
        /// 向服务器获取提现金额列表
        /// </summary>
        public void GetWithdrawRedDataList(Action<bool> callback)
        {
            WithdrawRedServer server = MainEntry.ServerModule.WithdrawRedServer;
            server.GetWithdrawalAmountList(data =>
            {
                if (data.status)
                {
                    redInfo = server.WithdrawRedInfo;
                }
                callback?.Invoke(data.status);
            });
        }

        /// <summary>
        /// 当前可提现的档位：第一个还有次数的，都没有则为最后一档
        /// </summary>
        public WithdrawRedItemInfo GetCurWithdrawRedItemInfo()
        {
            // A count of -1 is non-zero and so counts as available. Example: counts 0, 2, -1 give
            // the second tier, and counts 0, 0 give the last.
            return redInfo.config.Find(t => t.count != 0) ?? redInfo.config[redInfo.config.Count - 1];
        }

        public int GetCurWithdrawRedCount(int money)
        {
            return redInfo.config.Find(t => t.money == money).count;
        }
    }
}
