/*
 * Numbers each area by its index in areas during Awake and passes any area click up through its
 * own OnClickArea.
 */
using UnityEngine;
using System;
using MIRORIA;

public class MapSelectWorld : MonoBehaviour {

	public MapSelectArea[] areas;
	
	public Action<int> OnClickArea;
	
	private void Awake()
	{
		for(int i = 0; i < areas.Length; i ++) {
			var area = areas[i];
			if(area == null) continue;
			area.Init(i);
			area.OnClickArea = _OnClickArea;
		}
	}
	
	private void _OnClickArea(int area_no)
	{
		if(OnClickArea != null) OnClickArea(area_no);
	}
	
}
