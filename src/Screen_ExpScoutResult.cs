/*
 * Shows the scout result screen and sets its localized labels. The alert appears only when
 * isPresent is true. When a unit row is given, it is re-parented under the anchor at zero local
 * position. Tapping Next forwards to OnNext.
 */
using System;
using UnityEngine;
using MIRORIA;

public class Screen_ExpScoutResult : MonoBehaviour
{
	public UISysFontLabel labelTitle;
	public UISysFontLabel labelFrontTitle;
	public UISysFontLabel labelAlert;
	public UISysFontLabel labelNext;
	
	public Transform transScoutUnitAnchor;
	
	public System.Action OnNext;
	
	public void Init(Transform listItemScoutUnit, bool isPresent)
	{
		labelTitle.Text = Localization.Localize("PIONEER_SCOUT_008");
		labelFrontTitle.Text = Localization.Localize("PIONEER_SCOUT_009");
		labelNext.Text = Localization.Localize("DIALOG_BUTTON_003");
		
		if(isPresent)
		{
			labelAlert.Text = Localization.Localize("PIONEER_SCOUT_010");
		}
		else
		{
			// When the result is not a present, the alert is hidden rather than emptied.
			labelAlert.gameObject.SetActive(false);
		}
		
		if(listItemScoutUnit != null)
		{
			listItemScoutUnit.parent = transScoutUnitAnchor;
			listItemScoutUnit.localPosition = Vector3.zero;
		}
	}
	
	void OnClickNext()
	{
		if(OnNext != null)
			OnNext();
	}
}
