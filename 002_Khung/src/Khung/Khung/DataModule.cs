/*
 * Saves objects to PlayerPrefs as Json.NET text and loads them back; a missing key loads as null.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 存档模块：对象连同类型以Json存进PlayerPrefs
    /// </summary>
    public class DataModule : ModuleBase
    {
        /// <summary>
        /// Replace makes lists built in constructors be swapped for the saved ones instead of
        /// appended to.
        /// </summary>
        private JsonSerializerSettings m_Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public object PlayerPrefsLoad(string key)
        {
            if (!PlayerPrefs.HasKey(key)) return null;
            return JsonConvert.DeserializeObject(PlayerPrefs.GetString(key), m_Settings);
        }

        public void PlayerPrefsSave(string key, object value)
        {
            // Declaring the type as object makes TypeNameHandling.Auto write the root type name,
            // so PlayerPrefsLoad can rebuild the object without a target type.
            PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value, typeof(object), m_Settings));
        }
    }
}
