/*
 * Base for the request classes. It keeps the shared ServerModule, turns JSON text into nested
 * dictionaries, and resets the session back to the login process.
 */
using System;
using System.Collections.Generic;

using Framework;

using Newtonsoft.Json;

using JObject = Newtonsoft.Json.Linq.JObject;

using UnityEngine;

public class ServerBase
{
    public static string RootURLString = ServerModule.DoMainName + "/";

    protected ServerModule ServerModule;

    public ServerBase(ServerModule serverModule)
    {
        this.ServerModule = serverModule;
    }
    
    /// <summary>
    /// Returns null for null input. Nested JSON objects become nested dictionaries recursively,
    /// null values become empty strings, and other values stay as parsed. For example,
    /// {"a":{"b":null},"c":1} gives a → {b: ""} and c → 1.
    /// </summary>
    protected static Dictionary<string, object> deserializeToDictionary(string jo)
    {
        if (jo == null)
        {
            return null;
        }
        Dictionary<string, object> values = JsonConvert.DeserializeObject<Dictionary<string, object>>(jo);
        Dictionary<string, object> result = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> d in values)
        {
            if (d.Value != null)
            {
                if (d.Value.GetType().FullName.Contains("Newtonsoft.Json.Linq.JObject"))
                {
                    result.Add(d.Key, deserializeToDictionary(d.Value.ToString()));
                }
                else
                {
                    result.Add(d.Key, d.Value);
                }
            }
            else
            {
                result.Add(d.Key, "");
            }
        }

        return result;
    }
    
    public void EnterMianScenes()
    {
        // Clears the token in memory and in PlayerPrefs and loads the Game scene. It then hides
        // all panels, resets the pools and switches to the Login process.
        GameEntry.UIModule.ShowResPanel<LoadingPanel>((panel) =>
        {
            MainEntry.ServerModule.Token = "";
            PlayerPrefs.DeleteKey("Token");
            
            panel.Load("Game", () =>
            {
                GameEntry.UIModule.HideAllPanel();
                GameEntry.PoolModule.AllInitPool();
                GameEntry.ProcessModule.CutProcess("Login");
            });
        });
    }
}
