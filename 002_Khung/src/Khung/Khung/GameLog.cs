/*
 * Static wrappers that pass messages straight to Unity's Debug.Log and Debug.LogError.
 */
using UnityEngine;

/// <summary>
/// 日志输出
/// </summary>
public static class GameLog
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
