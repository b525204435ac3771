/*
 * Routes resource requests by ResourcesEnum to one loader object per type. On Awake it uses
 * reflection to create every concrete IResourceLoader in the interface's assembly, then runs Init
 * on each. ABInitResource must be called later: it runs every loader's ABInit, then either loads
 * the asset bundle manifest or invokes the callback directly. The editor section scans folders
 * through delegates supplied by SetAssetFun and SetAssetSpriteFun. Those delegates must be set
 * before any scan runs, including the UI loader's ABInit on Android.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Framework
{
    public class ResourceModule : ModuleBase
    {
        /// <summary>
        /// 加载资源管理类的管理字典
        /// </summary>
        private Dictionary<ResourcesEnum, IResourceLoader> m_ABResourceDic;

        #region  加载非ab资源
        protected override void Awake()
        {
            base.Awake();
            InitResource();
        }
        /// <summary>
        /// 初始化Resources资源
        /// </summary>
        private void InitResource()
        {
            //初始化管理类字典
            m_ABResourceDic = new Dictionary<ResourcesEnum, IResourceLoader>();

            //创建资源管理类对象 通过反射的方式去创建
            Type type = typeof(IResourceLoader);

            //获取指定类型的程序集
            Type[] types = type.Assembly.GetTypes();
            foreach (Type t in types)
            {
                //抽象类需要过滤掉
                if (t.IsAbstract == false && type.IsAssignableFrom(t))
                {
                    //通过反射创建对象
                    IResourceLoader iResourceLoader = Activator.CreateInstance(t) as IResourceLoader;
                    //添加进字典
                    m_ABResourceDic.Add(iResourceLoader.ResourcesEnum, iResourceLoader);
                }
            }

            // Init runs only after every loader has been registered, in dictionary enumeration
            // order.
            foreach (var item in m_ABResourceDic)
            {
                //执行初始化函数
                item.Value.Init();
            }
        }
        #endregion

        #region 加载AB包资源
        /// <summary>
        /// 执行ab包文件的加载动作
        /// </summary>
        /// <param name="callback"></param>
        public void ABInitResource(Action callback)
        {
            // Every loader's ABInit runs before the manifest step below.
            foreach (var item in m_ABResourceDic)
            {
                item.Value.ABInit();
            }
            // Off Android, or with the test flag set, the callback is handed to the manifest load.
            // For example, Android with IsTestAB true still takes this path.
            if (Application.platform != RuntimePlatform.Android || GameEntry.IsTestAB)
            {
                GameEntry.AssetBundleModule.OnLoadManifest(callback);
            }
            else if (Application.platform == RuntimePlatform.Android && !GameEntry.IsTestAB)
            {
                // On Android without the test flag, no manifest is loaded and the callback fires
                // at once.
                callback?.Invoke();
            }
        }
        /// <summary>
        /// 根据资源类型和资源名字加载资源
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resourceType"></param>
        /// <param name="resName"></param>
        /// <param name="callback"></param>
        public void GetABAsset<T>(ResourcesEnum resourceType, string resName, Action<T> callback = null) where T : UnityEngine.Object
        {
            if (m_ABResourceDic.ContainsKey(resourceType))
            {
                m_ABResourceDic[resourceType].GetABAsset(resName, callback);
            }
            else
            {
                // For a type with no loader, the caller still gets a reply, with null, when a
                // callback was supplied.
                callback?.Invoke(null);
            }
        }
        /// <summary>
        /// 根据资源类型和资源名字加载资源
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resourceType"></param>
        /// <param name="resName"></param>
        /// <returns></returns>
        public T GetABAsset<T>(ResourcesEnum resourceType, string resName) where T : UnityEngine.Object
        {
            if (m_ABResourceDic.ContainsKey(resourceType))
            {
                return m_ABResourceDic[resourceType].GetABAsset<T>(resName);
            }
            // Null also means that no loader exists for this type.
            return null;
        }
        /// <summary>
        /// 根据资源类型和资源名字加载资源
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resourceType"></param>
        /// <param name="resName"></param>
        /// <param name="callback"></param>
        public void GetResAsset<T>(ResourcesEnum resourceType, string resName, Action<T> callback = null) where T : UnityEngine.Object
        {
            if (m_ABResourceDic.ContainsKey(resourceType))
            {
                // This goes through the Resources-based path rather than the asset bundle path
                // used by GetABAsset.
                m_ABResourceDic[resourceType].GetResourcesAsset(resName, callback);
            }
            else
            {
                callback?.Invoke(null);
            }
        }
        /// <summary>
        /// 根据资源类型和资源名字加载资源
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resourceType"></param>
        /// <param name="resName"></param>
        /// <returns></returns>
        public T GetResAsset<T>(ResourcesEnum resourceType, string resName) where T : UnityEngine.Object
        {
            if (m_ABResourceDic.ContainsKey(resourceType))
            {
                return m_ABResourceDic[resourceType].GetResourcesAsset<T>(resName);
            }
            // As with GetABAsset, an unregistered type returns null instead of throwing.
            return null;
        }

        /// <summary>
        /// 卸载指定资源
        /// </summary>
        /// <param name="resourceType"></param>
        /// <param name="resName"></param>
        public void UnloadAsset(ResourcesEnum resourceType, string resName)
        {
            // Unloading a type with no loader is silently ignored.
            if (m_ABResourceDic.ContainsKey(resourceType))
            {
                m_ABResourceDic[resourceType].UnloadAsset(resName);
            }
        }

        /// <summary>
        /// 卸载指定资源类型的所有资源
        /// </summary>
        /// <param name="resourceType"></param>
        public void UnloadAllAssets(ResourcesEnum resourceType)
        {
            if (m_ABResourceDic.ContainsKey(resourceType))
            {
                // Only the loader for this one type is cleared; the other loaders keep their
                // assets.
                m_ABResourceDic[resourceType].UnloadAllAssets();
            }
        }
        protected override void OnDestroy()
        {
            // 释放所有资源
            foreach (var item in m_ABResourceDic)
            {
                // Each loader is asked to release its own assets when the module is destroyed.
                item.Value.OnDestroy();
            }
        }
        #endregion

        #region 编辑器加载图片资源
        /// <summary>
        /// Maps an asset path to a loaded object. It stays null until SetAssetFun is called, and
        /// GetPathAssetDic refuses to scan while it is null.
        /// </summary>
        private Func<string, UnityEngine.Object> assetObj = null;

        /// <summary>
        /// The sprite counterpart of assetObj, used only by GetPathAssetSpriteDic.
        /// </summary>
        private Func<string, Sprite> assetSpriteObj = null;

        /// <summary>
        /// 设置编辑器的加载资源方法
        /// </summary>
        public void SetAssetFun(Func<string, UnityEngine.Object> obj)
        {
            assetObj = obj;
        }
        /// <summary>
        /// 设置编辑器的Sprite加载资源方法
        /// </summary>
        public void SetAssetSpriteFun(Func<string,Sprite> obj)
        {
            assetSpriteObj = obj;
        }
        
        /// <summary>
        /// 获取指定目录下所有的非Meata资源
        /// </summary>
        /// <param name="path"></param>
        public Dictionary<string, Sprite> GetPathAssetSpriteDic(string path)
        {
            Dictionary<string, Sprite> dic = new Dictionary<string, Sprite>();
            if (assetSpriteObj == null)
            {
                // Without the delegate, the error is logged and an empty dictionary is returned
                // rather than null.
                GameLog.LogError("请先调用GameEntry.ResourceModule.SetAssetSpriteFun方法");
                return dic;
            }
            // A missing folder also yields an empty dictionary, but with no log.
            if (Directory.Exists(path))
            {
                DirectoryInfo directory = new DirectoryInfo(path);
                // AllDirectories makes the scan include every subfolder.
                FileInfo[] files = directory.GetFiles("*", SearchOption.AllDirectories);
                for (int i = 0; i < files.Length; i++)
                {
                    // Unity's .meta side files are not assets and are skipped.
                    if (files[i].Name.EndsWith(".meta")) continue;
                    string fullName = files[i].FullName;
                    // This rebuilds the path in the caller's form. For example, path
                    // "Assets/ResourcesAB/UI" and a file at Sub/a.png give
                    // "Assets/ResourcesAB/UI/Sub/a.png" once the backslashes are replaced on the
                    // next line.
                    fullName = Path.Combine(path, Path.GetRelativePath(path, fullName));
                    fullName = fullName.Replace('\\', '/');
                    Sprite asset = assetSpriteObj(fullName);
                    // Files the delegate cannot load as a sprite come back null and are dropped.
                    if (asset == null) continue;
                    string name = asset.name;
                    // The key is the asset name, not the file path. When two subfolders hold
                    // same-named assets, the first one found is kept and the later ones are only
                    // logged.
                    if(dic.ContainsKey(name))
                    {
                        GameLog.Log("资源有重复="+ name);
                    }
                    else
                        dic.Add(name, asset);
                }
            }
            return dic;
        }

        /// <summary>
        /// 获取指定目录下所有的非Meata资源
        /// </summary>
        /// <param name="path"></param>
        public Dictionary<string, T> GetPathAssetDic<T>(string path) where T : UnityEngine.Object
        {
            Dictionary<string, T> dic = new Dictionary<string, T>();
            if (assetObj == null)
            {
                GameLog.LogError("请先调用GameEntry.ResourceModule.SetAssetFun方法");
                return dic;
            }
            if (Directory.Exists(path))
            {
                FileInfo[] files = new DirectoryInfo(path).GetFiles("*", SearchOption.AllDirectories);
                for (int i = 0; i < files.Length; i++)
                {
                    if (files[i].Name.EndsWith(".meta")) continue;
                    string fullName = files[i].FullName;
                    fullName = Path.Combine(path, Path.GetRelativePath(path, fullName)).Replace('\\', '/');
                    // The as-cast turns assets of another type into null, so they are skipped
                    // below.
                    T asset = assetObj(fullName) as T;
                    if (asset == null) continue;
                    if (dic.ContainsKey(asset.name))
                    {
                        GameLog.Log("资源有重复=" + asset.name);
                    }
                    else
                        dic.Add(asset.name, asset);
                }
            }
            return dic;
        }
        #endregion
    }
}
