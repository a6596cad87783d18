/*
 * Drives one row of a log list: its text, a speaker icon, an optional yes/no choice, and replay or
 * stop controls. The log-record Init localizes text from the event log and speaking unit, loads
 * the unit's atlas, and either locks the choice buttons to the stored answer or keeps them open
 * while the chapter's end date is ahead of server time. An open choice is watched each frame by
 * SelectTimeup. OnClickYes and OnClickNo send the answer to the server and lock the buttons. Every
 * tap goes through the m_didTap callback, which SetStopButton replaces.
 */
using UnityEngine;
using System;
using System.Collections;
using MIRORIA;
using Net = MIRORIA.Net;

///////////////////////////////////////////////////////////////////////////////

public class LogListItem : MonoBehaviour 
{
	//==============================================
	// SerializeFiled
	//==============================================

	[SerializeField]
	public UISysFontLabel label;

	[SerializeField]
	public GameObject goYesButton;

	[SerializeField]
	public GameObject goNoButton;

	[SerializeField]
	public GameObject goStopButtonAnchor;

	[SerializeField]
	public GameObject[] goReplays;

	[SerializeField]
	public UISprite unitSprite;

	[SerializeField]
	public UISprite spriteReplay;

	[SerializeField]
	public UISprite spriteBackground;

	//==============================================
	// Field
	//==============================================

	Net.RocPioneerLogInfo info;
	/// <summary>
	/// Taken from this GameObject in Awake and may be null, so each use is guarded.
	/// </summary>
	UIImageButton imgButton;
	Action onChoiceSelected;
	Action<LogListItem> m_didTap;
	/// <summary>
	/// Used only by the text-only Init, when info is null.
	/// </summary>
	int chapterIndex;
	Net.RocPioneerChapterInfo chapterInfo;

	//==============================================
	// Property
	//==============================================

	public int LogIndex
	{
		// Returns -1 for rows built by the text-only Init.
		get { return (null != info) ? info.LogIndex : -1; }
	}

	public int ChapterIndex
	{
		get { return (null != info) ? info.ChapterIndex : chapterIndex; }
	}

	public bool IsEnableReplayButton
	{
		// Reports whether SetReplayButtonEnabled last enabled the button, by comparing the current
		// sprite with the disabled sprite.
		get { return (null == imgButton) ? false : imgButton.target.spriteName != imgButton.disabledSprite; }
	}

	public Net.RocPioneerLogInfo LogInfo
	{
		get { return info; }
	}

	//
	// システムログ用
	//

	public bool IsSystemLog
	{
		// Both Init overloads reset these flags, so set them after Init and before SetStopButton
		// reads them.
		get;
		set;
	}

	public bool IsBattleLog
	{
		get;
		set;
	}

	//==============================================
	// MonoBehaviour functions
	//==============================================

	void Awake()
	{
		if ( null != label ) {
			label.Text = string.Empty;
		}

		// Awake runs before Init, so imgButton is ready for later calls.
		imgButton = gameObject.GetComponent<UIImageButton>();
	}

	//==============================================
	// Public function
	//==============================================

	public void Init( Net.RocPioneerLogInfo _info, Action<LogListItem> didTap = null, Action _onChoice = null )
	{
		//
		// 表示
		//

		info = _info;
		m_didTap = didTap;
		onChoiceSelected = _onChoice;

		IsSystemLog = false;
		IsBattleLog = false;

		//
		// 日付チェック
		//

		TeamInfo team = TeamList.Get( info.TeamNumber );
		// Log rows with no matching chapter leave chapterInfo null, and IsSelect then treats
		// the choice as closed.
		chapterInfo = Array.Find( team.ChapterInfos, p => p.ChapterIndex == info.ChapterIndex );

		// A closed choice shows only the stored answer. An open one shows both buttons and starts
		// the timeout watcher.
		if ( IsSelect() == false ) {
			SelectedButtons( info.SelectType );
		}
		else {
			goYesButton.SetActive( true );
			goNoButton.SetActive( true );
			// It is started by name so that StopCoroutine("SelectTimeup") in ReqLogSelect can stop
			// it.
			StartCoroutine( "SelectTimeup" );
		}

		OwnUnitData unitData = UnitList.GetDataFromUnitIndex( info.SpeechUnitIndex );
		if ( null == unitData ) {
			// Without a speaking unit the key ends in "_00_00" after the event log ID written as
			// eight hex digits.
			label.Text = Localization.Localize( "LOG_" + info.EventLogId.ToString("x8") + "_00_00" );
		}
		else {
			// The middle part is bits 8 to 15 of UnitLooksId as two hex digits, and Person is
			// written as two decimal digits. For example, EventLogId 0x1A, UnitLooksId 0x0305 and
			// Person 7 give "LOG_0000001a_03_07".
			label.Text = Localization.Localize( "LOG_" + info.EventLogId.ToString("x8") + "_" + ((unitData.RocUnitInfo.UnitLooksId>>8)&0xFF).ToString("x2") + "_" + unitData.Person.ToString("d2") );
			MIRORIAApp.UnitAssetManager.Load( unitData.AtlasName, ( bundle, isError ) => {
				if ( isError || bundle == null ) {
					return;
				}

				// Skips the atlas if this row was destroyed while loading.
				if ( !this ) {
					return;
				}

				var obj = bundle as GameObject;

				var atlas = obj.GetComponent<UIAtlas>();
				unitSprite.atlas = atlas;
			} );
		}
	}

	public void Init( int chapter_index, string text, Action<LogListItem> onClickDelegate )
	{
		// This overload sets no info, so choice handling never applies and LogIndex stays -1.
		chapterIndex = chapter_index;
		label.Text = text;
		m_didTap = onClickDelegate;
		IsSystemLog = false;
		IsBattleLog = false;
	}

	public void SetStopButton( GameObject prefab, Action<LogListItem> del )
	{
		if ( IsSystemLog == true ) {
			if ( spriteReplay != null ) {
				// A non-null prefab selects the stop sprites. A null prefab with a null del
				// selects "Null", and otherwise a replay sprite is used, the battle variant when
				// IsBattleLog is set.
				spriteReplay.spriteName = ( null == prefab ) ? ( null == del ? "Null" : ( IsBattleLog ? "BattleRePlay" : "RePlay" ) ) : "Stop";
				spriteReplay.MakePixelPerfect();
			}

			if ( spriteBackground != null ) {
				spriteBackground.spriteName = ( null == prefab ) ? ( null == del ? "Null" : "LogBalloonPlayA" ) : "LogBalloonStopA";
				spriteBackground.MakePixelPerfect();
			}

			if ( imgButton != null ) {
				imgButton.normalSprite = ( null == prefab ) ? ( null == del ? "Null" : "LogBalloonPlayA" ) : "LogBalloonStopA";
				imgButton.hoverSprite = ( null == prefab ) ? ( null == del ? "Null" : "LogBalloonPlayA" ) : "LogBalloonStopA";
				imgButton.pressedSprite = ( null == prefab ) ? ( null == del ? "Null" : "LogBalloonPlayB" ) : "LogBalloonStopB";
			}
		}
		else {
			if ( null == goStopButtonAnchor ) {
				return;
			}

			if ( null == prefab ) {
				// A null prefab removes every child under the stop anchor.
				foreach ( Transform t in goStopButtonAnchor.transform ) {
					Destroy( t.gameObject );
				}
			}
			else {
				GameObject obj = MCUIManager.CreateChild( goStopButtonAnchor, prefab );
				UIButtonMessage message = obj.GetComponent<UIButtonMessage>();
				// Sends the stop button's messages to this row, where OnClickStop forwards them to
				// m_didTap.
				message.target = this.gameObject;
			}
		}

		// Replaces the tap callback in both branches, so a null del also turns off OnClick.
		m_didTap = del;
	}

	public void SetBlackOut( bool bOn )
	{
		// With bOn, white times 0.5 gives 0.5 grey at 0.5 alpha, and alpha is then reset to 1 for
		// an opaque dim.
		Color mulColor = Color.white;
		if ( bOn ) {
			mulColor *= 0.5f;
			mulColor.a = 1.0f;
		}

		// Passing true includes inactive children.
		foreach ( UISprite sprite in this.gameObject.GetComponentsInChildren<UISprite>( true ) ) {
			sprite.color = mulColor;
		}

		UIButton btn = gameObject.GetComponent<UIButton>();
		if ( null != btn ) {
			// Updating defaultColor keeps the dim colour when the button restores its colour after
			// hover or press.
			btn.defaultColor = mulColor;
		}
	}

	public void SetReplayButtonEnabled( bool flag )
	{
		if ( null != imgButton ) {
			// Only the displayed sprite changes, and IsEnableReplayButton reads it back.
			imgButton.target.spriteName = flag ? imgButton.normalSprite : imgButton.disabledSprite;
		}
	}

	public void SetReplayButtonActive( bool flag )
	{
		if ( null == goReplays )
			return;

		foreach ( var go in goReplays ) {
			go.SetActive( flag );
		}
	}

	/// <summary>
	/// Answer 2 shows only Yes and answer 1 shows only No, while 0 hides both. Colliders under both
	/// buttons are turned off, inactive ones included, so no further taps register.
	/// </summary>
	void SelectedButtons( int selectType )
	{
		goYesButton.SetActive( selectType == 2 );
		goNoButton.SetActive( selectType == 1 );

		foreach ( BoxCollider b in goYesButton.GetComponentsInChildren<BoxCollider>( true ) ) {
			b.enabled = false;
		}

		foreach ( BoxCollider b in goNoButton.GetComponentsInChildren<BoxCollider>( true ) ) {
			b.enabled = false;
		}
	}

	/// <summary>
	/// True only when a record exists, it is a choice log, no answer is stored, its chapter was
	/// found, and the chapter's end date is later than server Unix time.
	/// </summary>
	bool IsSelect()
	{
		if ( null == info ) {
			return false;
		}
		if ( info.IsSelect == 0 ) {
			return false;
		}
		if ( info.SelectType != 0 ) {
			return false;
		}

		if ( null == chapterInfo ) {
			return false;
		}

		return ( ( ulong )chapterInfo.EndDate > ElbeRix.Unity.MCSystem.GetUnixServerTime() );
	}

	IEnumerator SelectTimeup()
	{
		// Polls once per frame until the window closes.
		while ( IsSelect() ) {
			yield return null;
		}
		// Locks to the stored answer. If SelectType is still 0 by then, both buttons end hidden.
		SelectedButtons( info.SelectType );
	}

	void OnClickYes()
	{
		// Checked again because the window may have closed since the buttons appeared.
		if ( IsSelect() == false ) {
			return;
		}

		// The answer values 2 and 1 match the mapping in SelectedButtons.
		ReqLogSelect( 2 );
	}

	void OnClickNo()
	{
		if ( IsSelect() == false ) {
			return;
		}

		ReqLogSelect( 1 );
	}

	/// <summary>
	/// Blocks all UI input and stops the timeout watcher so it cannot overwrite the answer. It then
	/// shows the chosen answer right away and sends it to the server.
	/// </summary>
	void ReqLogSelect( int answer )
	{
		//
		// 入力範囲
		//

		UICamera.allowInput = false;

		//
		// 選択中止
		//

		StopCoroutine( "SelectTimeup" );
		SelectedButtons( answer );

		//
		// 送信
		//

		Net.ReqApiPioneerSelect request = Net.NetCommandExtension.ToRequest( Net.NetCommand.REQ_API_PIONEER_SELECT ) as Net.ReqApiPioneerSelect;
		request.team_no = info.TeamNumber;
		request.log_index = info.LogIndex;
		request.answer = answer;
		request.Connect(
			( Net.NetResponse res ) => {
				// Input is restored on both success and error. On error the chosen answer stays
				// shown and onChoiceSelected is not called.
				UICamera.allowInput = true;
				if ( res.IsError ) {
					return;
				}

				if ( null != onChoiceSelected ) {
					onChoiceSelected();
				}
			}
		);
	}
	
	//==============================================
	// Message functions 
	//==============================================

	void OnClick()
	{
		// Row taps and stop-button taps both invoke the same callback.
		if ( null != m_didTap ) {
			m_didTap( this );
		}
	}

	void OnClickStop()
	{
		if ( null != m_didTap ) {
			m_didTap( this );
		}
	}
}
