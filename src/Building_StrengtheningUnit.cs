/*
 * Building with no lock check that, unless the base click handler returns true, blocks UI input
 * and opens Scene_LevelUpUnit.
 */
using UnityEngine;

//! 偉人強化
public class Building_StrengtheningUnit : BuildingBase
{
	public Building_StrengtheningUnit()
	{
	}

	public override BuildingKind Kind
	{
		get
		{
			return BuildingKind.StrengtheningUnit;
		}
	}


	protected override void Awake()
	{
		base.Awake();
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public override void Init()
	{
		base.Init();
	}

	public override bool OnClick()
	{
		if ( base.OnClick() ) { return false; }
		UICamera.allowInput = false;

		SceneManager.SharedInstance.GoToScene( "Scene_LevelUpUnit" );

		return true;
	}

}
