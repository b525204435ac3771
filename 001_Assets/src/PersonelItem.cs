/*
 * Tile for one staff role on the manager screen, keyed by RoleName, which Init sets from the
 * config's Chinese_name. The owner calls ShowBuyOk, ShowUpLevel or ShowMaxLevel to choose which
 * overlay is visible and whether the red marker shows. It calls UpdateUI to draw the saved level.
 * A click clears the marker and dispatches "DWCMagPersonel". It then opens the upgrade panel if
 * the saved record is unlocked, or the purchase panel if not.
 */
using Framework;
using UnityEngine;
using UnityEngine.UI;

public class PersonelItem : UIBase
{
	private Image img_Icon;

	private Text txt_Level;

	private Text txt_Type;

	private Transform tran_UpLevel;

	private Transform tran_Buy;

	private Text txt_BuyMoney;

	private Transform tran_MaxLevel;

	private Transform tran_red;

	public string RoleName { get; set; }

	public bool IsRedState { get; set; }

	public override string UIName => "PersonelItem";

	public override void InitComponent()
	{
		img_Icon = base.transform.Find("buy/img_Icon").GetComponent<Image>();
		txt_Level = base.transform.Find("buy/txt_Level").GetComponent<Text>();
		txt_Type = base.transform.Find("buy/txt_Type").GetComponent<Text>();
		tran_UpLevel = base.transform.Find("tran_UpLevel").GetComponent<Transform>();
		tran_Buy = base.transform.Find("tran_Buy").GetComponent<Transform>();
		txt_BuyMoney = base.transform.Find("tran_Buy/txt_BuyMoney").GetComponent<Text>();
		tran_MaxLevel = base.transform.Find("tran_MaxLevel").GetComponent<Transform>();
		tran_red = base.transform.Find("tran_red").GetComponent<Transform>();
	}

	public override void Show()
	{
		base.Show();
	}

	public override void Start()
	{
		base.Start();
		// The click handler goes on the Button of the tile's root object, so the whole tile acts
		// as the button.
		OnClick(GetComponent<Button>(), OnClickBuy);
	}

	private void OnClickBuy()
	{
		// This assumes a save record exists with this role name. Find returns null otherwise, and
		// IsUnlock below would throw.
		DWCRoleSaveData dWCRoleSaveData = SystemManager.ArchiveSystem.DWCManagerStorage.DwcRoleSaveDataList.Find((DWCRoleSaveData t) => t.RoleName == RoleName);
		// The marker is cleared on any click, for both bought and unbought roles, before the event
		// is dispatched.
		IsRedState = false;
		tran_red.gameObject.SetActive(IsRedState);
		GameEntry.EventModule.Dispatch("DWCMagPersonel");
		if (dWCRoleSaveData.IsUnlock)
		{
			ShowPanel<RoleUpLevelPanel>(delegate(PanelBase item)
			{
				(item as RoleUpLevelPanel).Init(RoleName);
			});
		}
		else
		{
			ShowPanel<BuyRolePanel>(delegate(PanelBase item)
			{
				(item as BuyRolePanel).Init(RoleName, 0);
			});
		}
	}

	public void Init(DWCPersonnelItem roleData)
	{
		RoleName = roleData.Chinese_name;
		txt_Type.text = roleData.Chinese_name;
		// The icon loads asynchronously from an asset bundle. Until the callback fires, the image
		// keeps whatever sprite it already had.
		GameEntry.ResourceModule.GetABAsset<Sprite>(ResourcesEnum.RoleIcon, roleData.Picture_name, delegate(Sprite sprite)
		{
			img_Icon.sprite = sprite;
		});
	}

	/// <summary>
	/// Shows the purchase overlay and sets the red marker on.
	/// </summary>
	public void ShowBuyOk()
	{
		tran_MaxLevel.gameObject.SetActive(value: false);
		tran_UpLevel.gameObject.SetActive(value: false);
		tran_Buy.gameObject.SetActive(value: true);
		DWCPersonnelItem dWCPersonnelItem = SystemManager.DWCManagerSystem.DWCManagerInfo.dWCPersonnels.Find((DWCPersonnelItem t) => t.Chinese_name == RoleName);
		// The first UpLevelMoney entry is shown as the purchase price. The lookup assumes a config
		// entry exists with this name.
		txt_BuyMoney.text = dWCPersonnelItem.UpLevelMoney[0].ToString();
		IsRedState = true;
		tran_red.gameObject.SetActive(IsRedState);
	}

	/// <summary>
	/// Maximum level hides both the buy and upgrade overlays and turns the marker off.
	/// </summary>
	public void ShowMaxLevel()
	{
		tran_MaxLevel.gameObject.SetActive(value: true);
		tran_UpLevel.gameObject.SetActive(value: false);
		tran_Buy.gameObject.SetActive(value: false);
		IsRedState = false;
		tran_red.gameObject.SetActive(IsRedState);
	}

	public void ShowUpLevel()
	{
		tran_MaxLevel.gameObject.SetActive(value: false);
		tran_UpLevel.gameObject.SetActive(value: true);
		tran_Buy.gameObject.SetActive(value: false);
		IsRedState = true;
		tran_red.gameObject.SetActive(IsRedState);
	}

	/// <summary>
	/// Refreshes only the level and name text and leaves the overlays and marker as they are. It
	/// also relies on the save record existing.
	/// </summary>
	public void UpdateUI()
	{
		DWCRoleSaveData dWCRoleSaveData = SystemManager.ArchiveSystem.DWCManagerStorage.DwcRoleSaveDataList.Find((DWCRoleSaveData t) => t.RoleName == RoleName);
		txt_Level.text = "lv." + dWCRoleSaveData.RoleLevel;
		txt_Type.text = RoleName;
	}
}
