/// <summary>
/// 资源类型（同时是Resources文件夹名和AB包名）
/// </summary>
public enum ResourcesEnum
{
    /// <summary>
    /// ResourceLoaderBase uses member names verbatim as Resources folder names and as
    /// AssetBundleModule keys.
    /// </summary>
    Material,
    Prefab,
    Sound,
    Text,
    Texture,
    UI,
    SA_Config,
    SA_Sprite,
    Role,
    RoleIcon,
    RoleSprite,
    GameUI,
    GameSystem,
    IconUI,
    UIImage,
    UI_Image,
    UIPath,
    Waiter,
    sounds_snd107
}
