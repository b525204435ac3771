/*
 * Sealed loaders that differ only in the ResourcesEnum value they return. All loading and caching
 * is inherited from ResourceLoaderBase, which uses that value as the AssetBundleModule key and as
 * the Resources folder name.
 */
namespace Framework
{
    //只从AB包加载的资源类型

    /// <summary>
    /// 配置表（TextAsset）
    /// </summary>
    public sealed class SAConfigResourceLoader : ResourceLoaderBase
    {
        /// <summary>
        /// Resources loads for this class therefore read from "SA_Config/&lt;name&gt;".
        /// </summary>
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.SA_Config;
    }

    /// <summary>
    /// 人物预制体
    /// </summary>
    public sealed class RoleResourceLoader : ResourceLoaderBase
    {
        /// <summary>
        /// Each loader has its own caches, so the same resName under Role and RoleIcon is loaded
        /// and cached separately.
        /// </summary>
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.Role;
    }

    /// <summary>
    /// 神秘人预制体
    /// </summary>
    public sealed class SoundsSnd107ResourceLoader : ResourceLoaderBase
    {
        /// <summary>
        /// The member name is used verbatim, lower case included, so the Resources path starts with
        /// "sounds_snd107/".
        /// </summary>
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.sounds_snd107;
    }

    /// <summary>
    /// 游戏场景和装饰预制体
    /// </summary>
    public sealed class GameUIResourceLoader : ResourceLoaderBase
    {
        /// <summary>
        /// GameUI and UI are distinct members, so these assets are looked up apart from the UI
        /// panels that UIModule loads.
        /// </summary>
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.GameUI;
    }

    /// <summary>
    /// 新手引导场景预制体
    /// </summary>
    public sealed class GameSystemResourceLoader : ResourceLoaderBase
    {
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.GameSystem;
    }

    /// <summary>
    /// 游戏图标
    /// </summary>
    public sealed class SASpriteResourceLoader : ResourceLoaderBase
    {
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.SA_Sprite;
    }

    /// <summary>
    /// 人物头像
    /// </summary>
    public sealed class RoleIconResourceLoader : ResourceLoaderBase
    {
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.RoleIcon;
    }

    /// <summary>
    /// 人物立绘
    /// </summary>
    public sealed class RoleSpriteResourceLoader : ResourceLoaderBase
    {
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.RoleSprite;
    }

    /// <summary>
    /// 场景装饰图片
    /// </summary>
    public sealed class IconUIResourceLoader : ResourceLoaderBase
    {
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.IconUI;
    }

    /// <summary>
    /// 游戏升级图标
    /// </summary>
    public sealed class UIImageResourceLoader : ResourceLoaderBase
    {
        /// <summary>
        /// UIImage and UI_Image are separate members, so this loader and the next read from
        /// different folders and bundle keys.
        /// </summary>
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.UIImage;
    }

    /// <summary>
    /// 界面子项图片
    /// </summary>
    public sealed class UI_ImageResourceLoader : ResourceLoaderBase
    {
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.UI_Image;
    }

    /// <summary>
    /// 装饰使用界面图片
    /// </summary>
    public sealed class UIPathResourceLoader : ResourceLoaderBase
    {
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.UIPath;
    }

    /// <summary>
    /// 购买界面的游戏和服务员图标
    /// </summary>
    public sealed class WaiterResourceLoader : ResourceLoaderBase
    {
        public override ResourcesEnum ResourcesEnum => ResourcesEnum.Waiter;
    }
}
