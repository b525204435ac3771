/*
 * Defines the sign-in row type and loads its table into a static dictionary keyed by Id. It
 * follows the same flow as the other configs: Init fills the dictionary once, and Get reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Fixed after construction, since every property has a private setter.
/// </summary>
[System.Serializable]
public class SignData
{

	public int Id { get; private set; }

	public int DaySign { get; private set; }

	public int Reward { get; private set; }

	public SignData(int id, int daysign, int reward)
    {
		this.Id = id;

		this.DaySign = daysign;

		this.Reward = reward;
	}
}
public class SignConfig : IConfig
{
	public static Dictionary<int, SignData> SignDic
    {
        get
        {
			return signDic;
        }
    }

	public void Init()
    {
		JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("SignJsonTable")).text);
		for (int i = 0; i < jsonNode.Count; i++)
		{

			// Keys are case-sensitive and must match this table's capitalised column names
			// exactly.
			int id = ConfigTool.ToInt(jsonNode[i]["Id"]);

			int dayesign = ConfigTool.ToInt(jsonNode[i]["DaySign"]);

			int reward = ConfigTool.ToInt(jsonNode[i]["Reward"]);

			SignData signData = new SignData( id, dayesign, reward );

			// When ids repeat, the first row is kept.
			if (!signDic.ContainsKey(signData.Id))
			{
				signDic.Add(signData.Id, signData);
			}
		}
	}

	/// <summary>
	/// Returns null when the id is missing.
	/// </summary>
	public static SignData Get(int id)
	{
		if (signDic.ContainsKey(id))
		{
			return signDic[id];
		}
		return null;
	}

	private static Dictionary<int, SignData> signDic = new Dictionary<int, SignData>();
}
