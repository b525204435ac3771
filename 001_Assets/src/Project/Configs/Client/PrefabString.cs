/*
 * String keys for prefab and scene-root lookups, kept as constants.
 */
using UnityEngine;

public class PrefabString
{
    /// <summary>
    /// 场景游戏物体根节点->留名
    /// </summary>
    public const string GameScenes = nameof(GameScenes);
    public const string Keren = "keren";
}
