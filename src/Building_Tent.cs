using UnityEngine;
using MIRORIA;

//! 部隊のテント
public class Building_Tent : BuildingBase
{
	// 第n隊(0～2)。VillageController が Init の前に設定する
	public int TeamNumber { get; set; }

	// タップされた時(部隊番号)
	public System.Action<int> OnTap;

	public override BuildingKind Kind
	{
		get { return BuildingKind.Team0 + TeamNumber; }
	}

	public override bool IsLock
	{
		get
		{
			// 第1隊はいつでも使える
			return (TeamNumber == 1 && !PlayerData.IsUnlockTeam1) || (TeamNumber == 2 && !PlayerData.IsUnlockTeam2);
		}
	}

	public override void Init()
	{
		base.Init();
		InitChildren();
		SetView();
	}

	public override bool OnClick()
	{
		if(base.OnClick()) return false;
		if(IsLock) return false;

		if(OnTap != null) OnTap(TeamNumber);
		return true;
	}

	void SetView()
	{
		// "Locked" and "UnLock" are the two looks the tutorial also switches when a team unlocks.
		childrens["Locked"].SetActive(IsLock);
		childrens["UnLock"].SetActive(!IsLock);
	}
}
