/*
 * Holds talk rows (speaker type, site and a condition text) and loads them from the config bundle
 * into a static dictionary keyed by id. Init must finish before Get or TalkDic are used, since
 * both only read that shared dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Values are set once in the constructor through private setters.
/// </summary>
[System.Serializable]
public class TalkData
{

	public int Id { get; private set; }

	public int Talk_man_type { get; private set; }

	public int Talk_site { get; private set; }

	public string Condition_info { get; private set; }

	public TalkData(int id, int talk_man_type, int talk_site, string condition_info)
    {
		this.Id = id;

		this.Talk_man_type = talk_man_type;

		this.Talk_site = talk_site;

		this.Condition_info = condition_info;
	}
}
public class TalkConfig : IConfig
{
	public static Dictionary<int, TalkData> TalkDic
    {
        get
        {
			return talkDic;
        }
    }

	public void Init()
    {
		JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("TalkJsonTable")).text);
		for (int i = 0; i < jsonNode.Count; i++)
		{

			int id = ConfigTool.ToInt(jsonNode[i]["id"]);

			int talk_man_type = ConfigTool.ToInt(jsonNode[i]["talk_man_type"]);

			int talk_site = ConfigTool.ToInt(jsonNode[i]["talk_site"]);

			// The condition text is stored as written and is not interpreted here.
			string condition_info = ConfigTool.ToString(jsonNode[i]["condition_info"]);

			TalkData talkData = new TalkData( id, talk_man_type, talk_site, condition_info );

			// A repeated id keeps its first row.
			if (!talkDic.ContainsKey(talkData.Id))
			{
				talkDic.Add(talkData.Id, talkData);
			}
		}
	}

	/// <summary>
	/// Returns null for an unknown id instead of throwing.
	/// </summary>
	public static TalkData Get(int id)
	{
		if (talkDic.ContainsKey(id))
		{
			return talkDic[id];
		}
		return null;
	}

	private static Dictionary<int, TalkData> talkDic = new Dictionary<int, TalkData>();
}
