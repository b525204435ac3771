/*
 * Loads named system constants into a static dictionary keyed by the constant's name; each
 * constant carries two integer values and a remark. Init reads the table from the config asset
 * bundle once. Callers then look constants up by name through Get or SystemConstantDic.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

[System.Serializable]
public class SystemConstantData
{

	public string ConstName { get; private set; }

	public int Value_1 { get; private set; }

	public int Value_2 { get; private set; }

	public string Remarks { get; private set; }

	public SystemConstantData(string constname, int value_1, int value_2, string remarks)
    {
		this.ConstName = constname;

		this.Value_1 = value_1;

		this.Value_2 = value_2;

		this.Remarks = remarks;
	}
}
public class SystemConstantConfig : IConfig
{
	public static Dictionary<string, SystemConstantData> SystemConstantDic
    {
        get
        {
			return systemconstantDic;
        }
    }

	public void Init()
    {
		JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("SystemConstantJsonTable")).text);
		for (int i = 0; i < jsonNode.Count; i++)
		{

			string constname = ConfigTool.ToString(jsonNode[i]["constName"]);

			// A missing or empty number becomes 0 through ConfigTool.ToInt.
			int value_1 = ConfigTool.ToInt(jsonNode[i]["value_1"]);

			int value_2 = ConfigTool.ToInt(jsonNode[i]["value_2"]);

			string remarks = ConfigTool.ToString(jsonNode[i]["remarks"]);

			SystemConstantData systemconstantData = new SystemConstantData( constname, value_1, value_2, remarks );

			// The name is the key, so a repeated name keeps the values of its first row.
			if (!systemconstantDic.ContainsKey(systemconstantData.ConstName))
			{
				systemconstantDic.Add(systemconstantData.ConstName, systemconstantData);
			}
		}
	}

	/// <summary>
	/// ContainsKey throws ArgumentNullException on a null name before the null return is reached.
	/// An unknown name returns null.
	/// </summary>
	public static SystemConstantData Get(string constname)
	{
		if (systemconstantDic.ContainsKey(constname))
		{
			return systemconstantDic[constname];
		}
		return null;
	}

	private static Dictionary<string, SystemConstantData> systemconstantDic = new Dictionary<string, SystemConstantData>();
}
