/*
 * Gauge row for one slate condition. Init shows the target's localized name, icon and rarity,
 * chosen by the digit that (item_id & 0xF00000) selects. It clamps the current count to the
 * maximum and draws the gauge and the clear marker. StartUpdate animates the gauge toward a new
 * count over one second. FinishUpdate then snaps the final values and shows the clear marker at
 * the maximum, and IsUpdateFinished lets a caller wait for the animation. Asset loads finish after
 * Init returns, so they check a flag that OnDestroy sets to skip work on a destroyed row.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class SlateListItemCondition : MonoBehaviour {

	public UISysFontLabel labelTitle;
	public UILabel labelGaugNum;
	public UISprite spriteItemIcon;
	public UISprite spriteItemRarity;
	public UISprite spriteGauge;
	public UISprite spriteType;
	public GameObject goConditionClear;

	/// <summary>
	/// Set by OnDestroy. Load callbacks check it so they do not touch the widgets after the row is
	/// gone.
	/// </summary>
	private bool bDestroy;
	private int currentNum;
	private int maxNum;
	private int updateNum;

	public bool IsUpdateFinished
	{
		get; private set;
	}

	private void OnDestroy()
	{
		bDestroy = true;
	}

	public void Init(int item_id, int current_num, int max_num, int questType)
	{
		bDestroy = false;
		currentNum = current_num;
		maxNum = max_num;
		SetTitleText(item_id);
		SetItemIcon(item_id);
		SetRarity(item_id);
		// Clamping comes after the icon and title calls and before any display. With current 7 and
		// max 5, the gauge shows 5/5, the fill is 1.0 and the clear marker is active.
		if (currentNum > maxNum)
		{
			currentNum = maxNum;
		}
		labelGaugNum.text = string.Format(Localization.Localize("SLATE_006"), currentNum, maxNum);
		spriteGauge.fillAmount = (float)currentNum/maxNum;
		// Quest type 0 uses plate 2, type 1 uses plate 1, type 2 uses plate 3, and any other value
		// falls through to plate 0.
		int type = 0;
		if (questType == 0)
		{
			type = 2;
		}
		else if (questType == 1)
		{
			type = 1;
		}
		else if (questType == 2)
		{
			type = 3;
		}
		spriteType.spriteName = string.Format("SlatePlateType{0}", type);


		goConditionClear.SetActive(currentNum == maxNum);
		// An already-cleared row jumps its tweens to their end state and disables them, so the
		// marker appears without animating.
		if (goConditionClear.activeSelf)
		{
			foreach(var tweener in goConditionClear.GetComponents<UITweener>())
			{
				tweener.Sample(1, true);
				tweener.enabled = false;
			}
		}
	}

	public void StartUpdate(int num)
	{
		updateNum = num;
		// The target is clamped to the maximum, and a target equal to the current count is
		// finished at once with no coroutine.
		if (updateNum > maxNum)
		{
			updateNum = maxNum;
		}
		if (updateNum == currentNum)
		{
			IsUpdateFinished = true;
			return;
		}
		IsUpdateFinished = false;
		StartCoroutine(UpdateCurrent());
	}

	private IEnumerator UpdateCurrent()
	{
		var amount = spriteGauge.fillAmount;
		// Starts from the displayed fill rather than from currentNum, so the animation continues
		// from whatever the gauge shows.
		var nextAmount = (float)updateNum/maxNum;

		float time = 0;
		float maxTime = 1f;
		while (time < maxTime)
		{
			// Interpolates linearly over one second of frame time. The label truncates to an
			// integer: moving 0.4 to 0.8 with max 5 shows 3/5 at half time, where the fill is 0.6.
			var updateAmount = Mathf.Lerp(amount, nextAmount, time/maxTime);
			spriteGauge.fillAmount = updateAmount;
			labelGaugNum.text = string.Format(Localization.Localize("SLATE_006"), (int)(updateAmount * maxNum), maxNum);
			time += Time.deltaTime;
			yield return null;
		}
		// IsUpdateFinished is still false at this point, so FinishUpdate runs and writes the exact
		// final count before the flag is set.
		FinishUpdate();
		IsUpdateFinished = true;
		yield break;
	}

	public void FinishUpdate()
	{
		// Does nothing once the update is already finished. Otherwise it commits updateNum and
		// redraws the label, fill and marker.
		if (IsUpdateFinished)
		{
			return;
		}
		currentNum = updateNum;
		labelGaugNum.text = string.Format(Localization.Localize("SLATE_006"), currentNum, maxNum);
		spriteGauge.fillAmount = (float)currentNum/maxNum;
		goConditionClear.SetActive(currentNum == maxNum);
	}

	private void SetTitleText(int item_id)
	{
		var ss = item_id.ToString("x8");
		string text = string.Empty;
		// Choosing the localization key prefix from the masked id: three digit values use the item
		// name key, and two others use their own keys. Any other value leaves the title empty.
		if ((item_id & 0xF00000) == 0x400000 || 
		    (item_id & 0xF00000) == 0xA00000 ||
		    (item_id & 0xF00000) == 0xF00000)
		{
			text = Localization.Localize("ITEM_NAME_" + ss);
		}
		else if ((item_id & 0xF00000) == 0x600000)
		{
			text = Localization.Localize("RANDMARK_NAME_" + ss);
		}
		else if ((item_id & 0xF00000) == 0xD00000)
		{
			text = Localization.Localize("MONSTER_NAME_" + ss);
		}
		labelTitle.Text = text;
	}

	private void SetItemIcon(int item_id)
	{
		if ((item_id & 0xF00000) == 0x600000)
		{
			var info = Array.Find(MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_landmark_info>().items, p => p.landmark_id == item_id);
			// One masked value loads a map asset through the landmark's asset id instead of using
			// an icon atlas.
			MIRORIAApp.MapAssetManager.Load("landmark/" + info.landmark_asset_id.ToString("x8"), (bundle, isError) => {
				if (bundle == null || isError) 
				{
					return;
				}
				
				if (bDestroy)
				{
					return;
				}


				GameObject go = Instantiate(bundle) as GameObject;
				var panel = go.GetComponent<UIPanel>();
				
				if (panel != null) {
					// The asset's own panel is removed, so it is not drawn as a separate panel
					// under the icon.
					Destroy(panel);
				}
				
				foreach(Transform t in go.transform) {
					t.gameObject.SetActive(false);
				}

				Transform local_scale_root = spriteItemIcon.transform;
				var widget = go.GetComponent<UIWidget>();
				if (widget != null)
				{
					Vector3[] corners = widget.worldCorners;
					Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
					Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
					// Builds the bounding box of the four world corners. The larger side is then
					// compared with the icon width.
					for (int i = 0; i < 4; ++i) {
						max = Vector3.Max(corners[i], max);
						min = Vector3.Min(corners[i], min);
					}
					
					Vector3 originalSize = (max - min);
					float scale = 1.0f;
					float limitLength = spriteItemIcon.width;
					// Scales down only, never up. A 200 by 100 asset in a 100-wide icon gets a
					// scale of 0.5. The scale is set on the icon's transform, and the asset keeps
					// its own.
					if (originalSize.x > originalSize.y)
					{
						if (originalSize.x > limitLength) {
							scale = limitLength / originalSize.x;
						}
					}
					else
					{
						if (originalSize.y > limitLength) {
							scale = limitLength / originalSize.y;
						}
					}

					local_scale_root.localScale = new Vector3(scale, scale, 1);
				}

				// Changing the parent keeps world values, so the asset's local position and scale
				// are saved and restored after the reparent.
				var pos = go.transform.localPosition;
				var scl = go.transform.localScale;
				go.transform.parent = local_scale_root;
				go.transform.localPosition = pos;
				go.transform.localScale = scl;
				// The placeholder sprite is hidden once the asset is attached under its transform.
				spriteItemIcon.enabled = false;
			});
		}
		else
		{
			
			if ((item_id & 0xF00000) == 0xD00000)
			{
				// Ids in this group are swapped for their enemy asset id before the icon is
				// loaded.
				var info = Array.Find(MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_enemy_info>().items, p => p.enemy_id == item_id);
				item_id = info.enemy_asset_id;
			}
			string strId = item_id.ToString("x8");
			
			MIRORIAApp.IconAssetManager.Load(strId, (bundle, isError) => {
				if (bundle == null || isError) 
				{
					return;
				}
				
				if (bDestroy)
				{
					return;
				}
				
				spriteItemIcon.atlas = (bundle as GameObject).GetComponent<UIAtlas>();
				// The sprite name is the same eight-digit hex string that names the loaded asset.
				spriteItemIcon.spriteName = strId;
				
			});
		}
	}

	private void SetRarity(int item_id)
	{
		// Only one masked value shows a rarity frame, and only when item info exists for the id.
		// The other groups either return without changes or hide the frame.
		if ((item_id & 0xF00000) == 0xA00000 ||
			(item_id & 0xF00000) == 0xF00000)
		{
			//該当しない
			return;
		}
		else if ((item_id & 0xF00000) == 0x400000)
		{
			//さがす
			var item_info = MIRORIAApp.ItemTemplateManager.Get<Tm_item_info>();
			var info = item_info.Get(item_id);
			if (info != null)
			{
				spriteItemRarity.spriteName = "ItemIcon_" + info.rarity;
			}
			else
			{
				spriteItemRarity.enabled = false;
			}
		}
		else
		{
			spriteItemRarity.enabled = false;
		}
	}
}
