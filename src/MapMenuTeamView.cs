/*
 * Fills one team's panel on the map menu from the team list: team color, number and name sprites,
 * six status labels, three gauges, a rarity background and the leader's avatar. Init stores the
 * team number and calls UpdateParameter, which can be called again to refresh everything.
 * UpdateParameter ends by calling LoadUnitAtlas, which asks for the avatar atlas only when the
 * leader's looks id has changed. Taps on the start and edit buttons pass this view's team number
 * on through OnSelect and OnSelectTeamEdit.
 */
using UnityEngine;

public class MapMenuTeamView : MonoBehaviour
{
	public GameObject goStartButton = null;   // 出撃ボタン
	public GameObject goMoveIcon = null;      // 移動中を示すアイコン

	public GameObject goTeamEditButton = null;// 編成ボタン
	
	public UISysFontLabel labelStart  = null; // ボタンのラベル（「出撃/退却」の文字）
	public UILabel labelHitPoint      = null; // バトルステータス：HP
	public UILabel labelStamina       = null; // バトルステータス：持久力
	public UILabel labelAttack        = null; // バトルステータス：攻撃
	public UILabel labelDeffence      = null; // バトルステータス：防御
	public UILabel labelSearch        = null; // バトルステータス：調べる
	public UILabel labelMove          = null; // バトルステータス：移動
	
	public UISprite spriteAvator      = null; // リーダーキャラのアバター
	public UISprite spriteBattleGauge = null; // 攻撃・防御
	public UISprite spriteInspectGauge= null; // 持久力・移動
	public UISprite spriteSearchGauge = null; // HP・調べる
	public UISprite spriteTeamNum     = null; // 左上のチーム番号
	public UISprite spriteTop         = null; // 上部のチームカラー部分
	public UISprite spriteUnitBg      = null;
	public UISprite spriteTeamName    = null; // チーム名（第n隊）
	
	/// <summary>
	/// Indexed by team number, so it needs an entry for every number passed to Init.
	/// </summary>
	public Color[] teamColors = null;         // 第n隊カラー

	// タップで当部隊を選択したとき
	public System.Action<int> OnSelect;
	// タップで編成が選択された
	public System.Action<int> OnSelectTeamEdit;

	int teamNumber;
	/// <summary>
	/// Looks id whose avatar was last requested, or -1; LoadUnitAtlas compares against it to skip
	/// reloading the same leader.
	/// </summary>
	int currentLeaderLooksId;

	public void Init(int _teamNumber)
	{
		teamNumber = _teamNumber;
		currentLeaderLooksId = -1;
		
		UpdateParameter();
	}

	public MIRORIA.TeamInfo TeamInfo
	{
		get;
		private set;
	}
	public MIRORIA.Net.RocTeamInfo RocTeamInfo
	{
		get;
		private set;
	}
	public void UpdateParameter()
	{
		// Re-read on every refresh; TeamInfo may be null, and then RocTeamInfo stays null as well.
		TeamInfo = MIRORIA.TeamList.Get(teamNumber);
		RocTeamInfo = null;
		if(TeamInfo != null)
		{
			RocTeamInfo = TeamInfo.Info;
		}

		if(spriteTop != null)
		{
			spriteTop.color = teamColors[teamNumber];
		}
		
		// チーム番号
		if(spriteTeamNum != null)
		{
			// Team numbers start at 0 but sprite names start at 1, so team 0 uses "TeamNum1" and
			// "Team1_icon".
			spriteTeamNum.spriteName = "TeamNum" + (teamNumber+1);
			spriteTeamNum.color = teamColors[teamNumber];
		}
		
		// 移動中かどうか
		bool isMoving = (RocTeamInfo != null && (RocTeamInfo.State == 2 || RocTeamInfo.State == 3));
		if(goMoveIcon != null)
		{
			goMoveIcon.SetActive(isMoving);
		}
		if(goTeamEditButton != null)
		{
			goTeamEditButton.SetActive(!isMoving);
		}

		// While moving, the edit button is hidden and the start button shows only when the masked
		// map template id matches; when not moving, the start button always shows.
		if(isMoving)
		{
			// 移動中は特定の状態のときだけボタンを出す
			if(goStartButton != null)
			{
				goStartButton.SetActive((RocTeamInfo.MapTemplateId & 0xF00000) == 0x500000);
			}
		}
		// 出撃していない場合
		else
		{
			if(goStartButton != null)
			{
				goStartButton.SetActive(true);
			}
		}
		if(labelStart != null)
		{
			// Uses the same test as the start button above, so the label key switches exactly when
			// the button shown while moving appears.
			labelStart.Text = Localization.Localize(isMoving && (RocTeamInfo.MapTemplateId & 0xF00000) == 0x500000 ? "PIONEER_039" : "PIONEER_038");	
		}
		
		// ステータス
		if(labelHitPoint != null)
		{
			labelHitPoint.text = TeamInfo.PioneerTeamLifeMax.ToString();
		}
		if(labelStamina != null)
		{
			labelStamina.text = TeamInfo.TeamStamina.ToString();
		}
		if(labelAttack != null)
		{
			labelAttack.text = TeamInfo.PioneerTeamAttack.ToString();
		}
		if(labelDeffence != null)
		{
			labelDeffence.text = TeamInfo.PioneerTeamDefense.ToString();
		}
		if(labelSearch != null)
		{
			labelSearch.text = TeamInfo.PioneerTeamSearch.ToString();
		}
		if(labelMove != null)
		{
			labelMove.text = TeamInfo.PioneerTeamMove.ToString();
		}
		
		// バーゲージ
		if(spriteBattleGauge != null)
		{
			// Each gauge adds two stats, divides by 2000 and clamps to 0..1: attack 600 and
			// defense 800 give 0.7, while a sum of 2500 gives 1.
			spriteBattleGauge.fillAmount = Mathf.Clamp01((TeamInfo.PioneerTeamAttack + TeamInfo.PioneerTeamDefense)/2000f);
		}
		if(spriteSearchGauge != null)
		{
			spriteSearchGauge.fillAmount = Mathf.Clamp01((TeamInfo.PioneerTeamLifeMax + TeamInfo.PioneerTeamSearch)/2000f);
		}
		if(spriteInspectGauge != null)
		{
			spriteInspectGauge.fillAmount = Mathf.Clamp01((TeamInfo.TeamStamina + TeamInfo.PioneerTeamMove)/2000f);
		}

		// 隊の名前
		if(spriteTeamName != null)
		{
			spriteTeamName.spriteName = "Team" + (teamNumber+1) + "_icon";
		}
		
		if(spriteUnitBg != null)
		{
			// Hidden first, so it stays hidden when there is no team info or the leader unit index
			// finds no unit.
			spriteUnitBg.enabled = false;
			if(RocTeamInfo != null)
			{
				var u = MIRORIA.UnitList.GetDataFromUnitIndex(RocTeamInfo.LeaderUnitIndex);
				if(u != null)
				{
					spriteUnitBg.enabled = true;
					// Rarity is zero-padded to three digits: rarity 4 gives "charaBG004".
					spriteUnitBg.spriteName = "charaBG" + u.Rarity.ToString("d3");
				}
			}
		}
		
		LoadUnitAtlas();
	}

	void Start()
	{
		
	}
	
	/// <summary>
	/// Forwards this view's team number; nothing happens when no handler is set.
	/// </summary>
	void OnClickStart()
	{
		if(OnSelect != null)
		{
			OnSelect(teamNumber);
		}
	}
	
	void OnClickTeamEdit()
	{
		if(OnSelectTeamEdit != null)
		{
			OnSelectTeamEdit(teamNumber);
		}
	}

	void LoadUnitAtlas()
	{
		if(spriteAvator == null)
		{
			return;
		}

		// Skips the reload when this leader's avatar was already requested.
		if(RocTeamInfo != null && currentLeaderLooksId == RocTeamInfo.LeaderUnitLooksId)
		{
			return;
		}
		// The id is recorded before the load starts, so a failed load is not retried until the
		// looks id changes; the avatar stays hidden until a load succeeds.
		currentLeaderLooksId = RocTeamInfo != null ? RocTeamInfo.LeaderUnitLooksId : -1;
		spriteAvator.enabled = false;

		// With no team info or state 0, the avatar is left hidden.
		if(RocTeamInfo == null || RocTeamInfo.State == 0)
		{
			return;
		}
		
		// The bundle key is the looks id as eight lowercase hex digits, so 0x1A2B gives
		// "00001a2b". The callback uses the "avt" sprite only if the bundle holds a UIAtlas.
		MIRORIAApp.UnitAssetManager.Load(RocTeamInfo.LeaderUnitLooksId.ToString("x8"), (bundle, isError) =>
		{
			if(bundle == null || isError)
			{
				return;
			}

			var atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			if(atlas == null)
			{
				return;
			}

			spriteAvator.atlas = atlas;
			spriteAvator.spriteName = "avt";
			spriteAvator.enabled = true;
		});
	}
}
