/*
 * Runs the skill-mix flow by swapping main screens and overlay screens. Static fields carry the
 * chosen base unit and skill, the Sacri unit and skill, and the item id between screens, and
 * screens are built mostly from their current values. The callbacks wired into each screen write
 * the new choice back and pick the next screen. A visit starts at Sacri selection, then goes to
 * base selection while that is empty, then to item use and the check screen. The result screen's
 * next action clears everything and starts over.
 */
using MIRORIA;
using MIRORIA.Net;
using System;
using System.Collections;
using UnityEngine;

public class Scene_SkillMix : IScene
{
	public GameObject Screen_SkillMixBaseSelect;

	public GameObject Screen_SkillMixSacriSelect;

	public GameObject Screen_SkillMixBaseUnit;

	public GameObject Screen_SkillMixBaseSkill;

	public GameObject Screen_SkillMixSacriUnit;

	public GameObject Screen_SkillMixSacriSkill;

	public GameObject Screen_SkillMixEvent;

	public GameObject Screen_SkillMixCheck;

	public GameObject Screen_SkillMixResult;

	public GameObject Screen_SkillMixUseItem;

	public GameObject Screen_UnitDetail;

	public bool bTips;

	/// <summary>
	/// Set in Awake so screen callbacks can reach the live scene through a static.
	/// </summary>
	public static Scene_SkillMix SharedInstance;

	private GameObject m_screen;

	private GameObject m_screenSub;

	/// <summary>
	/// Selections live in statics so they outlast each screen being destroyed and rebuilt. Init
	/// clears them.
	/// </summary>
	public static OwnUnitData BaseUnit;

	public static int BaseSkillIndex;

	public static OwnUnitData SacriUnit;

	public static int SacriSkillIndex;

	public static int UseItemID;

	public static bool Success;

	private void Awake()
	{
		Scene_SkillMix.SharedInstance = this;
	}

	/// <summary>
	/// Requests the shop list with shop_type 2. It passes true to didEnd when the response has no
	/// error. With a null didEnd, the request still goes out but nothing is reported.
	/// </summary>
	public static void SceneRequest(Action<bool> didEnd)
	{
		ReqApiShopGetList reqApiShopGetList = NetCommand.REQ_API_SHOP_GET_LIST.ToRequest() as ReqApiShopGetList;
		reqApiShopGetList.shop_type = 2;
		reqApiShopGetList.Connect(delegate(NetResponse res)
		{
			if (didEnd != null)
			{
				didEnd(!res.IsError);
			}
		});
	}

	public override void OnActiveScene(Hashtable option, Action didFinished)
	{
		UnitList.SkillMixBaseSelectSort.Init();
		UnitList.SkillMixBaseSelectFilter.Init();
		UnitList.SkillMixSacriSelectSort.Init();
		UnitList.SkillMixSacriSelectFilter.Init();
		// didFinished runs before the first screen exists. After it, the selections are cleared
		// and Sacri selection opens as the starting screen.
		if (didFinished != null)
		{
			didFinished();
		}
		this.Init();
		this.ScreenSkillMixSacriSelect();
		UICamera.allowInput = true;
		BGMPlayer.Play(BGMPlayer.Name.Title, true);
		Screen_Dock.SharedInstance.gameObject.SetActive(true);
	}

	public void Init()
	{
		Scene_SkillMix.BaseUnit = null;
		Scene_SkillMix.BaseSkillIndex = 0;
		Scene_SkillMix.SacriUnit = null;
		Scene_SkillMix.SacriSkillIndex = 0;
		Scene_SkillMix.UseItemID = 0;
	}

	public void ScreenSkillMixBaseSelect()
	{
		GameObject screen = MCUIManager.CreateChild(base.gameObject, this.Screen_SkillMixBaseSelect);
		Screen_SkillMixBaseSelect component = screen.GetComponent<Screen_SkillMixBaseSelect>();
		component.Init(Scene_SkillMix.BaseUnit, Scene_SkillMix.BaseSkillIndex, Scene_SkillMix.SacriUnit, Scene_SkillMix.SacriSkillIndex);
		// Picking a base unit moves on to Sacri selection while SacriUnit is null. Otherwise it
		// goes straight to item use, since both sides are now chosen.
		component.DidSelect = delegate(OwnUnitData unit, int index)
		{
			Scene_SkillMix.BaseUnit = unit;
			Scene_SkillMix.BaseSkillIndex = index;
			if (Scene_SkillMix.SacriUnit == null)
			{
				Scene_SkillMix.SharedInstance.ScreenSkillMixSacriSelect();
			}
			else
			{
				Scene_SkillMix.SharedInstance.ScreenSkillMixUseItem();
			}
		};
		// Backing out drops only the base choice. With a Sacri unit kept, the user returns to that
		// screen; otherwise they leave for the scene top when the dock exists.
		component.DidClose = delegate
		{
			Scene_SkillMix.BaseUnit = null;
			if (Scene_SkillMix.SacriUnit != null)
			{
				Scene_SkillMix.SharedInstance.ScreenSkillMixSacriSelect();
			}
			else if (Screen_Dock.SharedInstance != null)
			{
				Screen_Dock.SharedInstance.GoToSceneTop(null);
			}
		};
		this.UpdateScreen(screen);
	}

	/// <summary>
	/// Opens base selection as an overlay. The main screen is hidden while it is up. On either
	/// select or close, the main screen is reactivated and the overlay destroyed before the
	/// optional callback runs. A main screen must already exist, since m_screen is dereferenced.
	/// </summary>
	public void SubScreenSkillMixBaseSelect(Action didSelect = null, Action didClose = null)
	{
		GameObject screen = MCUIManager.CreateChild(base.gameObject, this.Screen_SkillMixBaseSelect);
		Screen_SkillMixBaseSelect component = screen.GetComponent<Screen_SkillMixBaseSelect>();
		component.Init(Scene_SkillMix.BaseUnit, Scene_SkillMix.BaseSkillIndex, Scene_SkillMix.SacriUnit, Scene_SkillMix.SacriSkillIndex);
		component.DidSelect = delegate(OwnUnitData unit, int index)
		{
			Scene_SkillMix.BaseUnit = unit;
			Scene_SkillMix.BaseSkillIndex = index;
			this.m_screen.SetActive(true);
			this.UpdateScreenSub(null);
			if (didSelect != null)
			{
				didSelect();
			}
		};
		component.DidClose = delegate
		{
			this.m_screen.SetActive(true);
			this.UpdateScreenSub(null);
			if (didClose != null)
			{
				didClose();
			}
		};
		this.m_screen.SetActive(false);
		this.UpdateScreenSub(screen);
	}

	public void ScreenSkillMixSacriSelect()
	{
		GameObject screen = MCUIManager.CreateChild(base.gameObject, this.Screen_SkillMixSacriSelect);
		Screen_SkillMixSacriSelect component = screen.GetComponent<Screen_SkillMixSacriSelect>();
		component.Init(Scene_SkillMix.BaseUnit, Scene_SkillMix.BaseSkillIndex, Scene_SkillMix.SacriUnit, Scene_SkillMix.SacriSkillIndex);
		// Mirrors the base-selection rule: with no base unit yet the flow goes to base selection,
		// otherwise to item use.
		component.DidSelect = delegate(OwnUnitData unit, int index)
		{
			Scene_SkillMix.SacriUnit = unit;
			Scene_SkillMix.SacriSkillIndex = index;
			if (Scene_SkillMix.BaseUnit == null)
			{
				Scene_SkillMix.SharedInstance.ScreenSkillMixBaseSelect();
			}
			else
			{
				Scene_SkillMix.SharedInstance.ScreenSkillMixUseItem();
			}
		};
		// Closing clears SacriUnit and falls back to base selection if a base unit is chosen, else
		// to the scene top.
		component.DidClose = delegate
		{
			Scene_SkillMix.SacriUnit = null;
			if (Scene_SkillMix.BaseUnit != null)
			{
				Scene_SkillMix.SharedInstance.ScreenSkillMixBaseSelect();
			}
			else if (Screen_Dock.SharedInstance != null)
			{
				Screen_Dock.SharedInstance.GoToSceneTop(null);
			}
		};
		this.UpdateScreen(screen);
	}

	/// <summary>
	/// Same overlay pattern as SubScreenSkillMixBaseSelect, but it writes the Sacri choice instead.
	/// </summary>
	public void SubScreenSkillMixSacriSelect(Action didSelect = null, Action didClose = null)
	{
		GameObject screen = MCUIManager.CreateChild(base.gameObject, this.Screen_SkillMixSacriSelect);
		Screen_SkillMixSacriSelect component = screen.GetComponent<Screen_SkillMixSacriSelect>();
		component.Init(Scene_SkillMix.BaseUnit, Scene_SkillMix.BaseSkillIndex, Scene_SkillMix.SacriUnit, Scene_SkillMix.SacriSkillIndex);
		component.DidSelect = delegate(OwnUnitData unit, int index)
		{
			Scene_SkillMix.SacriUnit = unit;
			Scene_SkillMix.SacriSkillIndex = index;
			this.m_screen.SetActive(true);
			this.UpdateScreenSub(null);
			if (didSelect != null)
			{
				didSelect();
			}
		};
		component.DidClose = delegate
		{
			this.m_screen.SetActive(true);
			this.UpdateScreenSub(null);
			if (didClose != null)
			{
				didClose();
			}
		};
		this.m_screen.SetActive(false);
		this.UpdateScreenSub(screen);
	}

	public void ScreenSkillMixUseItem()
	{
		GameObject obj = MCUIManager.CreateChild(base.gameObject, this.Screen_SkillMixUseItem);
		Screen_SkillMixUseItem component = obj.GetComponent<Screen_SkillMixUseItem>();
		component.Init(Scene_SkillMix.BaseUnit, Scene_SkillMix.BaseSkillIndex, Scene_SkillMix.SacriUnit, Scene_SkillMix.SacriSkillIndex, 4);
		component.DidSelect = delegate(int id)
		{
			Scene_SkillMix.UseItemID = id;
			this.ScreenSkillMixCheck();
		};
		// Backing out of item use returns to base selection, which is given all current choices,
		// since none are cleared here.
		component.DidClose = delegate
		{
			this.ScreenSkillMixBaseSelect();
		};
		this.UpdateScreen(obj);
	}

	public void SubScreenSkillMixUseItem(Action didSelect = null, Action didClose = null)
	{
		GameObject screen = MCUIManager.CreateChild(base.gameObject, this.Screen_SkillMixUseItem);
		Screen_SkillMixUseItem component = screen.GetComponent<Screen_SkillMixUseItem>();
		component.Init(Scene_SkillMix.BaseUnit, Scene_SkillMix.BaseSkillIndex, Scene_SkillMix.SacriUnit, Scene_SkillMix.SacriSkillIndex, 4);
		component.DidSelect = delegate(int id)
		{
			Scene_SkillMix.UseItemID = id;
			this.m_screen.SetActive(true);
			this.UpdateScreenSub(null);
			if (didSelect != null)
			{
				didSelect();
			}
		};
		component.DidClose = delegate
		{
			this.m_screen.SetActive(true);
			this.UpdateScreenSub(null);
			if (didClose != null)
			{
				didClose();
			}
		};
		this.m_screen.SetActive(false);
		this.UpdateScreenSub(screen);
	}

	/// <summary>
	/// The check screen gets no callbacks here. It is built from the stored selections and item id.
	/// </summary>
	public void ScreenSkillMixCheck()
	{
		GameObject screen = MCUIManager.CreateChild(base.gameObject, this.Screen_SkillMixCheck);
		Screen_SkillMixCheck component = screen.GetComponent<Screen_SkillMixCheck>();
		component.Init(Scene_SkillMix.BaseUnit, Scene_SkillMix.BaseSkillIndex, Scene_SkillMix.SacriUnit, Scene_SkillMix.SacriSkillIndex, Scene_SkillMix.UseItemID);
		this.UpdateScreen(screen);
	}

	/// <summary>
	/// Unlike the other screens, this one takes both units as arguments rather than reading
	/// BaseUnit and SacriUnit. The skill indexes, item id and Success still come from the statics.
	/// </summary>
	public void ScreenSkillMixEvent(OwnUnitData baseUnit, OwnUnitData sacriUnit)
	{
		GameObject screen = MCUIManager.CreateChild(base.gameObject, this.Screen_SkillMixEvent);
		Screen_SkillMixEvent component = screen.GetComponent<Screen_SkillMixEvent>();
		component.Init(baseUnit, Scene_SkillMix.BaseSkillIndex, sacriUnit, Scene_SkillMix.SacriSkillIndex, Scene_SkillMix.UseItemID, Scene_SkillMix.Success);
		this.UpdateScreen(screen);
	}

	public void ScreenSkillMixResult()
	{
		GameObject screen = MCUIManager.CreateChild(base.gameObject, this.Screen_SkillMixResult);
		Screen_SkillMixResult component = screen.GetComponent<Screen_SkillMixResult>();
		component.Init(Scene_SkillMix.BaseUnit, Scene_SkillMix.BaseSkillIndex, Scene_SkillMix.Success, Scene_SkillMix.SacriUnit);
		// Next clears every selection and starts the loop again at Sacri selection.
		component.DidTapNext = delegate
		{
			this.Init();
			this.ScreenSkillMixSacriSelect();
		};
		this.UpdateScreen(screen);
	}

	/// <summary>
	/// Replacing the main screen also destroys the overlay, so an overlay never outlives the screen
	/// it covered.
	/// </summary>
	public void UpdateScreen(GameObject obj)
	{
		if (this.m_screen != null)
		{
			UnityEngine.Object.Destroy(this.m_screen);
		}
		this.m_screen = obj;
		this.UpdateScreenSub(null);
	}

	public void UpdateScreenSub(GameObject obj)
	{
		if (this.m_screenSub != null)
		{
			UnityEngine.Object.Destroy(this.m_screenSub);
		}
		this.m_screenSub = obj;
	}

	/// <summary>
	/// Opens unit detail without destroying anything. Both tracked screens are moved to local x
	/// 4096 while it is shown, and its close callback puts them back at the origin and fades in.
	/// Either screen may be null, so each is checked on both moves.
	/// </summary>
	public void OpenUnitDetail(OwnUnitData data)
	{
		GameObject screen = MCUIManager.CreateChild(base.gameObject, this.Screen_UnitDetail);
		Screen_UnitDetail component = screen.GetComponent<Screen_UnitDetail>();
		if (this.m_screen != null)
		{
			this.m_screen.transform.localPosition = new Vector3(4096f, 0f, 0f);
		}
		if (this.m_screenSub != null)
		{
			this.m_screenSub.transform.localPosition = new Vector3(4096f, 0f, 0f);
		}
		component.Init(data, delegate
		{
			if (this.m_screen != null)
			{
				this.m_screen.transform.localPosition = Vector3.zero;
			}
			if (this.m_screenSub != null)
			{
				this.m_screenSub.transform.localPosition = Vector3.zero;
			}
			AnimationFade.SharedInstance.In(null);
		});
		component.AddShortCutButton(null, null);
	}
}
