/*
 * Holds per-UI settings keyed by UIName: a display name, an animation flag and four integer
 * columns. Init loads the table from the config bundle into a static dictionary. Get looks a UI up
 * by its name and returns null if it is absent.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

[System.Serializable]
public class UIData
{

	public string UIName { get; private set; }

	public string UINameCN { get; private set; }

	/// <summary>
	/// Kept as an int, not a bool, so whatever number the table holds passes through unchanged.
	/// </summary>
	public int IsAnim { get; private set; }

	public int InterstitialPro { get; private set; }

	public int NativePro { get; private set; }

	public int BannerPro { get; private set; }

	public int FullPro { get; private set; }

	public UIData(string uiname, string uinamecn, int isanim, int interstitialpro, int nativepro, int bannerpro, int fullpro)
    {
		this.UIName = uiname;

		this.UINameCN = uinamecn;

		this.IsAnim = isanim;

		this.InterstitialPro = interstitialpro;

		this.NativePro = nativepro;

		this.BannerPro = bannerpro;

		this.FullPro = fullpro;
	}
}
public class UIConfig : IConfig
{
	public static Dictionary<string, UIData> UIDic
    {
        get
        {
			return uiDic;
        }
    }

	public void Init()
    {
		JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("UIJsonTable")).text);
		for (int i = 0; i < jsonNode.Count; i++)
		{

			// UIName becomes the dictionary key, so each row needs a distinct name to be stored.
			string uiname = ConfigTool.ToString(jsonNode[i]["UIName"]);

			string uinamecn = ConfigTool.ToString(jsonNode[i]["UINameCN"]);

			int isanim = ConfigTool.ToInt(jsonNode[i]["IsAnim"]);

			int interstitialpro = ConfigTool.ToInt(jsonNode[i]["InterstitialPro"]);

			int nativepro = ConfigTool.ToInt(jsonNode[i]["NativePro"]);

			int bannerpro = ConfigTool.ToInt(jsonNode[i]["BannerPro"]);

			int fullpro = ConfigTool.ToInt(jsonNode[i]["FullPro"]);

			UIData uiData = new UIData( uiname, uinamecn, isanim, interstitialpro, nativepro, bannerpro, fullpro );

			// A repeated UIName keeps the settings of its first row.
			if (!uiDic.ContainsKey(uiData.UIName))
			{
				uiDic.Add(uiData.UIName, uiData);
			}
		}
	}

	/// <summary>
	/// ContainsKey throws on a null name, and any unknown name returns null.
	/// </summary>
	public static UIData Get(string uiname)
	{
		if (uiDic.ContainsKey(uiname))
		{
			return uiDic[uiname];
		}
		return null;
	}

	/// <summary>
	/// Shared static table that only Init fills.
	/// </summary>
	private static Dictionary<string, UIData> uiDic = new Dictionary<string, UIData>();
}
