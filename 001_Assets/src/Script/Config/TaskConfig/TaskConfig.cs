/*
 * Describes task rows and loads them into a static dictionary keyed by id. Each row names the
 * task, groups it by record and condition type, and gives condition parameters, a target value and
 * a money reward. Init parses TaskJsonTable from the config bundle and converts each cell with
 * ConfigTool, so missing numbers become 0 and missing text becomes "". Rows are stored under their
 * id, and Get and TaskDic then read that shared table.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Outside code can only read it after construction.
/// </summary>
[System.Serializable]
public class TaskData
{

	public int Id { get; private set; }

	public string Task_name { get; private set; }

	public string Chinese_name { get; private set; }

	public string Chinese_type { get; private set; }

	public int Record_type { get; private set; }

	public int Condition_type { get; private set; }

	public int Condition_param { get; private set; }

	public int Condition_param2 { get; private set; }

	public int Condition_value { get; private set; }

	public int Reward_money { get; private set; }

	public string Condition_info { get; private set; }

	/// <summary>
	/// Arguments are positional and several ints sit side by side, so a swapped argument in Init
	/// would still compile and quietly store the wrong column.
	/// </summary>
	public TaskData(int id, string task_name, string chinese_name, string chinese_type, int record_type, int condition_type, int condition_param, int condition_param2, int condition_value, int reward_money, string condition_info)
    {
		this.Id = id;

		this.Task_name = task_name;

		this.Chinese_name = chinese_name;

		this.Chinese_type = chinese_type;

		this.Record_type = record_type;

		this.Condition_type = condition_type;

		this.Condition_param = condition_param;

		this.Condition_param2 = condition_param2;

		this.Condition_value = condition_value;

		this.Reward_money = reward_money;

		this.Condition_info = condition_info;
	}
}
public class TaskConfig : IConfig
{
	public static Dictionary<int, TaskData> TaskDic
    {
        get
        {
			return taskDic;
        }
    }

	public void Init()
    {
		JSONNode jsonNode = JSONNode.Parse(MainEntry.ResourceModule.GetABAsset<TextAsset>(ResourcesEnum.SA_Config, ("TaskJsonTable")).text);
		for (int i = 0; i < jsonNode.Count; i++)
		{

			// Each key must match the JSON column name exactly. A key a row does not have arrives
			// as empty and becomes 0 or "".
			int id = ConfigTool.ToInt(jsonNode[i]["id"]);

			string task_name = ConfigTool.ToString(jsonNode[i]["task_name"]);

			string chinese_name = ConfigTool.ToString(jsonNode[i]["chinese_name"]);

			string chinese_type = ConfigTool.ToString(jsonNode[i]["chinese_type"]);

			int record_type = ConfigTool.ToInt(jsonNode[i]["record_type"]);

			int condition_type = ConfigTool.ToInt(jsonNode[i]["condition_type"]);

			int condition_param = ConfigTool.ToInt(jsonNode[i]["condition_param"]);

			// The second condition parameter is read like the first, and both default to 0 when
			// the cell is blank.
			int condition_param2 = ConfigTool.ToInt(jsonNode[i]["condition_param2"]);

			int condition_value = ConfigTool.ToInt(jsonNode[i]["condition_value"]);

			int reward_money = ConfigTool.ToInt(jsonNode[i]["reward_money"]);

			string condition_info = ConfigTool.ToString(jsonNode[i]["condition_info"]);

			TaskData taskData = new TaskData( id, task_name, chinese_name, chinese_type, record_type, condition_type, condition_param, condition_param2, condition_value, reward_money, condition_info );

			// A repeated id keeps its first row.
			if (!taskDic.ContainsKey(taskData.Id))
			{
				taskDic.Add(taskData.Id, taskData);
			}
		}
	}

	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public static TaskData Get(int id)
	{
		if (taskDic.ContainsKey(id))
		{
			return taskDic[id];
		}
		return null;
	}

	private static Dictionary<int, TaskData> taskDic = new Dictionary<int, TaskData>();
}
