using System.Collections.Generic;
using Framework;
using UnityEngine;

/// <summary>
/// DWC任务管理
/// </summary>
public class DWCManagerInfo
{
    /// <summary>
    /// 装饰
    /// </summary>
    public Dictionary<string, List<DWCDecorationItem>> dWCDecorations = new Dictionary<string, List<DWCDecorationItem>>();
    /// <summary>
    /// 包厢
    /// </summary>
    public Dictionary<string, List<DWCGameItem>> dwcGameItems = new Dictionary<string, List<DWCGameItem>>();
    /// <summary>
    /// 人物
    /// </summary>
    public List<DWCPersonnelItem> dWCPersonnels = new List<DWCPersonnelItem>();
}
