/*
 * Runs the present box scene, switching between the box, its log and a sort dialog. SceneRequest
 * fetches the present list and reports success or failure to its callback. Activation shows the
 * box screen, enables input and plays the title music. Each screen shown here goes through
 * UpdateScreen, which destroys the previous one so only the latest is kept. Awake stores the
 * instance in the static SharedInstance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MIRORIA.Net;
/// <summary>
/// プレゼントBOXのシーン.
/// </summary>
public class Scene_PresentBox : IScene {
	public GameObject Screen_PresentBox;
	public GameObject Screen_PresentBoxLog;
    public GameObject Screen_PresentBoxReceipt;
	public GameObject Dialog_SortList;
    public static Scene_PresentBox SharedInstance;
	private GameObject m_screen;
	//ソートタイプ
	public enum PresentBoxSortType{
		NEW = 0,
		OLD ,
		GAIN_LIMIT_UP,
		GAIN_LIMIT_DW,
	}
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		Scene_PresentBox.SharedInstance = this;
	}
	/// <summary>
	/// Sceneリクエスト.
	/// </summary>
	/// <param name="didEnd">Did end.</param>
    public static void SceneRequest(Action<bool> didEnd) {
		var req = NetCommand.REQ_API_PRESENT_GET_LIST.ToRequest()
				  as ReqApiPresentGetList;
		
		req.Connect((res) => {
			if (didEnd != null) { didEnd(res.IsError == false); }
		});
	}
	/// <summary>
	/// Ons the active scene.
	/// </summary>
	/// <param name="option">Option.</param>
	/// <param name="didFinished">Did finished.</param>
	public override void OnActiveScene (Hashtable option, Action didFinished)
	{
		if (didFinished != null) { didFinished(); }
		
		ScreenPresentBox();
		
		UICamera.allowInput = true;

		BGMPlayer.Play(BGMPlayer.Name.Title, true);
	}
	/// <summary>
	/// プレゼントBOX表示.
	/// </summary> 
	public void ScreenPresentBox(){
		var obj = MCUIManager.CreateChild(gameObject, this.Screen_PresentBox);
		obj.GetComponent<Screen_PresentBox>().Init();
		UpdateScreen(obj);
	}
	/// <summary>
	/// プレゼントBOXログ表示.
	/// </summary>
	public void ScreenPresentBoxLog(){
		var req = NetCommand.REQ_API_PRESENT_LOG_GET_LIST.ToRequest()
			as ReqApiPresentLogGetList;
		
		// The log screen is built whether or not the request failed.
		req.Connect((res) => {
			var obj = MCUIManager.CreateChild(gameObject, this.Screen_PresentBoxLog);
			obj.GetComponent<Screen_PresentBoxLog>().Init();
			UpdateScreen(obj);
		});
	}
	/// <summary>
	/// Update Screen.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void UpdateScreen(GameObject obj){
		if(m_screen != null){
			Destroy(m_screen);
		}
		m_screen = obj;
	}
	/// <summary>
	/// ソートタイプの名前設定.
	/// </summary>
	/// <param name="type">Type.</param>
	public string GetPresentBoxSortTypeName(int type){
        // An int outside 0 to 3 is not a named value, so ToString yields the number and the key
        // becomes, for example, PRESENT_BOX_SORT_TYPE_7.
        return Localization.Localize("PRESENT_BOX_SORT_TYPE_"+((PresentBoxSortType)type).ToString());
	}
	/// <summary>
	/// Opens the dialog sort.
	/// </summary>
	/// <param name="didEnd">Did end.</param>
	public void OpenDialogSort(Action<int> didEnd,int startIndex){

		List<string> sortNameList = new List<string>();
		// Names are listed in enum value order, so the index the dialog returns equals the sort
		// type value.
		foreach(PresentBoxSortType type in Enum.GetValues(typeof(PresentBoxSortType)))
		{
            sortNameList.Add(Localization.Localize("PRESENT_BOX_SORT_TYPE_"+type.ToString()));
		}

		var obj = MCUIManager.CreateChild(gameObject, this.Dialog_SortList);
		obj.GetComponent<Dialog_SortList>().Init(sortNameList.ToArray(),Localization.Localize("PRESENT_BOX_SORT_TITLE"),didEnd,startIndex);
	}
}
