using UnityEngine.EventSystems;

/// <summary>
/// 通用工具
/// </summary>
public static class Tools
{
    /// <summary>
    /// 点击是否落在UI上
    /// </summary>
    public static bool IsPointerOverGameObject()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }
}
