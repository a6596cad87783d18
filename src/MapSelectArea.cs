/*
 * Holds one area's UI parts and passes its area number, set by Init, to OnClickArea when OnClick
 * runs.
 */
using UnityEngine;
using System;
using MIRORIA;

public class MapSelectArea : MonoBehaviour {

	public UISysFontLabel labelAreaName;
	public GameObject goNewIcon;
	public UIButton button;
	
	public Action<int> OnClickArea;
	
	private int areaNo;
	
	public void Init(int area_no)
	{
		areaNo = area_no;
	}
	
	private void OnClick()
	{
		if(OnClickArea != null) OnClickArea(areaNo);
	}
	
}
