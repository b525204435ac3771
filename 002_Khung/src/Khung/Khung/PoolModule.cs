/*
 * Recycles GameObjects keyed by name. GetPool hands out a parked instance of the prefab or
 * instantiates a new one, InitPool deactivates and parks an object, and AllInitPool parks
 * everything still handed out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 对象池模块：按预制体名字回收和复用物体
    /// </summary>
    public class PoolModule : ModuleBase
    {
        /// <summary>
        /// 回收待用的物体
        /// </summary>
        private Dictionary<string, List<GameObject>> m_PoolDic = new Dictionary<string, List<GameObject>>();

        /// <summary>
        /// 使用中的物体
        /// </summary>
        private List<GameObject> m_UseList = new List<GameObject>();

        /// <summary>
        /// 取出一个物体（没有则实例化，名字与预制体相同）
        /// </summary>
        public GameObject GetPool(GameObject prefab, Transform parent = null)
        {
            GameObject go = null;
            if (m_PoolDic.TryGetValue(prefab.name, out List<GameObject> list))
            {
                // Destroyed objects compare equal to null in Unity, so they are dropped before one
                // is picked.
                list.RemoveAll(a => a == null);
                if (list.Count > 0)
                {
                    go = list[0];
                    list.RemoveAt(0);
                    go.transform.SetParent(parent, false);
                }
            }
            if (go == null)
            {
                go = Object.Instantiate(prefab, parent);
                // Instantiate appends "(Clone)" to the name; renaming to the prefab name makes
                // InitPool file the object under the same key that GetPool looks up.
                go.name = prefab.name;
            }
            go.SetActive(true);
            m_UseList.Add(go);
            return go;
        }

        /// <summary>
        /// 回收物体
        /// </summary>
        public void InitPool(GameObject go)
        {
            go.SetActive(false);
            m_UseList.Remove(go);
            if (!m_PoolDic.ContainsKey(go.name))
            {
                m_PoolDic.Add(go.name, new List<GameObject>());
            }
            // Recycling an object twice leaves only one entry, so it cannot be handed out twice.
            if (!m_PoolDic[go.name].Contains(go))
            {
                m_PoolDic[go.name].Add(go);
            }
        }

        /// <summary>
        /// 回收所有使用中的物体
        /// </summary>
        public void AllInitPool()
        {
            m_UseList.RemoveAll(a => a == null);
            // Iterates a copy because InitPool removes each object from m_UseList.
            foreach (GameObject go in m_UseList.ToArray())
            {
                InitPool(go);
            }
        }
    }
}
