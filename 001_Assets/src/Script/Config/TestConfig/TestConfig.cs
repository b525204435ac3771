/*
 * Loads the test table into a static dictionary of TestData keyed by id. Init fills it from the
 * config bundle, and Get returns a row or null.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class TestConfig : IConfig
{
	public static Dictionary<int, TestData> TestDic
    {
        get
        {
			return testDic;
        }
    }

	public void Init()
    {
		JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("TestJsonTable")).text);
		for (int i = 0; i < jsonNode.Count; i++)
		{

			int id = ConfigTool.ToInt(jsonNode[i]["id"]);

			// Reads the capitalised "Name" column, while the id comes from the lowercase "id"
			// column.
			string name = ConfigTool.ToString(jsonNode[i]["Name"]);

			TestData testData = new TestData( id, name );

			// A duplicate id keeps its first row.
			if (!testDic.ContainsKey(testData.Id))
			{
				testDic.Add(testData.Id, testData);
			}
		}
	}

	public static TestData Get(int id)
	{
		if (testDic.ContainsKey(id))
		{
			return testDic[id];
		}
		return null;
	}

	private static Dictionary<int, TestData> testDic = new Dictionary<int, TestData>();
}
