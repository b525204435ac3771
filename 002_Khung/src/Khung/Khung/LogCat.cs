/*
 * Mirrors every Unity log message into LogCat.txt under persistentDataPath, with a time and type
 * prefix.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 日志收集：把运行日志写到 Application.persistentDataPath/LogCat.txt
/// </summary>
public class LogCat : MonoBehaviour
{
    private string logPath;

    /// <summary>
    /// Named OnStart rather than Start, so Unity does not call it; an owner must call it before any
    /// messages are captured.
    /// </summary>
    public void OnStart()
    {
        logPath = Path.Combine(Application.persistentDataPath, "LogCat.txt");
        Directory.CreateDirectory(Application.persistentDataPath);
        // Empties the file on each start, so it only holds the current run.
        File.WriteAllText(logPath, "");
        Application.logMessageReceived += OnLogMessage;
    }

    private void OnLogMessage(string condition, string stackTrace, LogType type)
    {
        string log = $"[{System.DateTime.Now:HH:mm:ss}][{type}] {condition}\n";
        if (type == LogType.Error || type == LogType.Exception)
        {
            log += stackTrace + "\n";
        }
        File.AppendAllText(logPath, log);
    }

    private void OnDestroy()
    {
        Application.logMessageReceived -= OnLogMessage;
    }
}
