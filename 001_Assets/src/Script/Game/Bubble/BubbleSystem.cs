/*
 * Picks a random line of talk text for a character and shows it in a bubble at a given transform.
 * Enter groups every TalkConfig entry by Talk_man_type and then by Talk_site into a nested
 * dictionary. Each public method looks up one list in that index, takes one entry's Condition_info
 * at random and passes it with the transform to BubbleVesselPanel.ShowBubble. Customers use talker
 * type 1 and waiters type 2; special persons use the given type with site fixed at 1. Enter must
 * run before any bubble method, because the index is only created there.
 */
using UnityEngine;
using Framework;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using System;

/// <summary>
/// 气泡系统
/// </summary>
public class BubbleSystem : SystemBase
{
    //key---- man_type + site
    private Dictionary<int, Dictionary<int, List< TalkData >>> bubbleTalkDataDic;

    public override void Enter()
    {
        base.Enter();

        // The index is rebuilt from scratch on each Enter, so entries from an earlier call are
        // replaced, not doubled.
        bubbleTalkDataDic = new Dictionary<int, Dictionary<int, List<TalkData>>>();

        foreach (var value in TalkConfig.TalkDic.Values)
        {
            int man_type = value.Talk_man_type;
            
            int site = value.Talk_site;

            if (!bubbleTalkDataDic.ContainsKey(man_type))
            {
                bubbleTalkDataDic.Add(man_type,new Dictionary<int, List<TalkData>>());
            }

            if (!bubbleTalkDataDic[man_type].ContainsKey(site))
            {
                bubbleTalkDataDic[man_type].Add(site,new List<TalkData>());
            }
            
            bubbleTalkDataDic[man_type][site].Add(value);
        }
    }

    public void GetCustomerBubble(Transform tran,int site)
    {
        //概率处理
        if (!(CountTool.IsPercentage(SystemString.GetSystem("Guestbubble").Item1)))
        {
            // A failed chance roll on the Guestbubble setting skips the bubble entirely; waiters
            // and special persons have no such roll.
            return;
        }

        // An unknown site yields an empty string, and that empty text is still passed on to
        // ShowBubble.
        string bubbleText = GetCustomerBubble(site);

        GameEntry.UIModule.GetPanel<BubbleVesselPanel>(false).ShowBubble(tran,bubbleText);
    }

    public void GetWaiterBubble(Transform tran, int site)
    {
        string bubbleText = GetWaiterBubble(site);

        GameEntry.UIModule.GetPanel<BubbleVesselPanel>(false).ShowBubble(tran,bubbleText);
    }

    public void GetSpecialPersonBubble(Transform tran,int type)
    {
        string bubbleText = GetSpecialPersonBubble(type);

        GameEntry.UIModule.GetPanel<BubbleVesselPanel>(false).ShowBubble(tran, bubbleText);
    }

    private string GetCustomerBubble(int site)
    {
        string tmpStr = "";

        // Throws KeyNotFoundException if the config holds no entry with talker type 1.
        var customerBubble = bubbleTalkDataDic[1];

        if (customerBubble.ContainsKey(site))
        {
            var bubbleList = customerBubble[site];

            // Range with int bounds excludes the upper bound, so the index lies in 0..Count-1; for
            // example, Count 3 gives 0, 1 or 2.
            int index = UnityEngine.Random.Range(0, bubbleList.Count);

            tmpStr = bubbleList[index].Condition_info;
        }

        return tmpStr;
    }

    private string GetWaiterBubble(int site)
    {
        string tmpStr = "";

        var waiterBubble = bubbleTalkDataDic[2];

        if (waiterBubble.ContainsKey(site))
        {
            var bubbleList = waiterBubble[site];

            int index = UnityEngine.Random.Range(0, bubbleList.Count);

            tmpStr = bubbleList[index].Condition_info;
        }

        return tmpStr;
    }

    private string GetSpecialPersonBubble(int type)
    {
        string tmpStr = "";

        // type picks the talker group directly, so an unknown type throws here, while a group
        // without site 1 just returns the empty string.
        var specialPersonBubble = bubbleTalkDataDic[type];

        if (specialPersonBubble.ContainsKey(1))
        {
            var bubbleList = specialPersonBubble[1];

            int index = UnityEngine.Random.Range(0, bubbleList.Count);

            tmpStr = bubbleList[index].Condition_info;
        }

        return tmpStr;
    }
}
