/*
 * Persisted player basics; a new record starts with the coin amount parsed from DataLevel of
 * NewDataConfig.Get(4).
 */
using UnityEngine;

/// <summary>
/// 基础系统数据
/// </summary>
[System.Serializable]
public class BaseInfo
{
    public int Coin { get; set; }
    public int Red { get; set; }
    public bool IsGuide { get; set; }
    public int VedioCurrency { get; set; }

    public BaseInfo()
    {
        Coin = int.Parse(NewDataConfig.Get(4).DataLevel);
        Red = 0;
        IsGuide = false;
        VedioCurrency = 0;
    }
}
