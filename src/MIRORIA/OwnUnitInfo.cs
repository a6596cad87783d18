/*
 * Holds the player's units as client-side records and keeps them in one static list. OwnUnitData
 * is filled by one of several UpdateFrom overloads, from server unit info, present or log entries,
 * invitation bonus rows, gacha results or raw values, and each overload ends in Init. Init
 * resolves the rarity, status, status-type and form template rows and totals the bonuses of open
 * skills, and most derived properties read those cached rows. Team placement is edited locally and
 * then copied into the server record with DecisionTeam or undone with ResetTeam. UnitList keys
 * units by UnitIndex, and UnitListSort orders them by up to four stacked criteria.
 */
using UnityEngine;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

namespace MIRORIA
{
	/// <summary>
	/// One unit's stats, skills, team placement and cached template rows. Only the RocUnitInfo path
	/// keeps the server record that the team methods read.
	/// </summary>
	public class OwnUnitData
	{
		/// <summary>
		/// Every constructor hands its argument to the matching UpdateFrom, so building a unit and
		/// refreshing one share the same code.
		/// </summary>
		public OwnUnitData(RocUnitInfo ro)
		{
			UpdateFrom(ro);
		}
		
		public OwnUnitData(RocPresentUnitInfo ro)
		{
			UpdateFrom(ro);
		}

		public OwnUnitData(RocPresentInfo ro)
		{
			UpdateFrom(ro);
		}
		
		public OwnUnitData(RocPresentLogInfo ro)
		{
			UpdateFrom(ro);
		}

		public OwnUnitData(Tm_invitation_bonus_list_list ro)
		{
			UpdateFrom(ro);
		}

	    public OwnUnitData(RocPioneerGachaInfo info)
		{
			UpdateFrom(info);
		}

		/// <summary>
		/// Takes the same generic value00..value06 layout as the present, log and invitation
		/// sources, for callers that hold the values without such an object.
		/// </summary>
		public OwnUnitData(int statusID, string name, int value00, int value01, int value02, int value03, int value04, int value05, int value06)
		{
			UpdateFrom(statusID, name, value00, value01, value02, value03, value04, value05, value06);
		}
		
		/// <summary>
		/// Set only by UpdateFrom(RocUnitInfo); UnitList matches on it to decide between updating
		/// an existing entry and adding a new one.
		/// </summary>
		public int UnitIndex { get; private set; }
		public int ID{get; private set;}//ユニットLooksID
		public int StatusID{get; private set;}
		public string Name{get; private set;}
		public int Exp { get; private set; }
		public int Level{get; private set;}
		/// <summary>
		/// Read from the rarity row that Init picked by Rarity, so it is only valid after Init has
		/// run.
		/// </summary>
		public int LevelMax { get { return m_rarityInfo.level_max; } }
		public int Attribute{get; private set;}
		public string AttributeName { get { return Localization.Localize("UNIT_ATTRIBUTE_NAME_"+this.Attribute.ToString("D3")); } }
		public int Person { get; private set; }
		public string PersonName { get { return Localization.Localize("PERSON_NAME_"+this.Person.ToString("D3")); } }
		public int LifeMax{get; private set;}
		public int LifeNow{get; private set; }
		/// <summary>
		/// Interpolates between the status row's base and max life using the HP form's
		/// percentage_9, the same way as the other *Max stats.
		/// </summary>
		public int LifeMaxMax { get { return MaxStatus(m_statusInfo.life, m_statusInfo.life_max, m_statusFormHP); } }
		public int StaminaMax{get; private set;}
		public int StaminaNow{get; private set;}
		/// <summary>
		/// Asks the looks table for the entry at this StatusID with both level arguments set to
		/// LevelMax, and returns that entry's stamina.
		/// </summary>
		public int StaminaMaxMax
		{
			get
			{
				Tm_unit_looks_info_list looksInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_looks_info>().GetDataAllFromStatusIDWithLevel(this.StatusID, this.LevelMax, this.LevelMax);
				return looksInfo.stamina;
			}
		}
		public int Attack{get; private set;}
		public int AttackMax { get { return MaxStatus(m_statusInfo.attack, m_statusInfo.attack_max, m_statusFormATK); } }
		public int Defense{get; private set;}
		public int DefenseMax { get { return MaxStatus(m_statusInfo.defense, m_statusInfo.defense_max, m_statusFormDEF); } }
		public int Search{get; private set;}
		public int SearchMax { get { return MaxStatus(m_statusInfo.search, m_statusInfo.search_max, m_statusFormSRC); } }
		public int Move{get; private set;}
		public int MoveMax { get { return MaxStatus(m_statusInfo.move, m_statusInfo.move_max, m_statusFormMOV); } }
		public int Luck{get; private set;}
		public int Combination{get; private set;}
		public int GetTime{get; private set;}
		/// <summary>
		/// True only while the unit's team exists in TeamList and is in the play or wait state; a
		/// unit outside any team (TeamNumber -1) is never a pioneer.
		/// </summary>
		public bool IsPioneer
		{
			get
			{
				if( this.TeamNumber == -1 ) return false;

				TeamInfo teamInfo = TeamList.Get(this.TeamNumber);
				if( teamInfo == null ) return false;

				if( teamInfo.Info.State == (int)ServerDefine.TEAM_PLAY ) return true;
				if( teamInfo.Info.State == (int)ServerDefine.TEAM_WAIT ) return true;

				return false;
			}
		}
		
		public int SkillId0{get; private set;}
		public int SkillId1{get; private set;}
		public int SkillId2{get; private set;}
		public int SkillState0{get; private set;}
		public int SkillState1{get; private set;}
		public int SkillState2{get; private set;}
		
		/// <summary>
		/// index must be 0..2, because m_skillList has three slots. Example: skill_acquire_money
		/// 5000 and SkillMixDiscount 800 give 5000 * 800 / 1000 = 4000, while an empty slot costs
		/// 0.
		/// </summary>
		public int SkillMixPrice(int index)
		{
			Tm_skill_info_list skillInfo = m_skillList[index];			
			if( skillInfo == null ) return 0;

			return skillInfo.skill_acquire_money * this.SkillMixDiscount() / 1000;
		}

		/// <summary>
		/// Init resets these totals to zero and then adds the value00 of each open skill of the
		/// matching type, so they always reflect the latest UpdateFrom.
		/// </summary>
		public int SkillHPReal{ get; private set; }
		public int SkillHPRatio{  get; private set; }

		public int SkillSTReal{ get; private set; }
		public int SkillSTRatio{  get; private set; }

		public int SkillAtkReal{  get; private set; }
		public int SkillAtkRatio{  get; private set; }

		public int SkillDefReal{  get; private set; }
		public int SkillDefRatio{  get; private set; }

		public int SkillSrcReal{  get; private set; }
		public int SkillSrcRatio{  get; private set; }

		public int SkillMovReal{  get; private set; }
		public int SkillMovRatio{  get; private set; }

		public int SkillLeaderShipReal{  get; private set; }
		public int SkillLeaderShipRatio{  get; private set; }

		public int StatusType { get; private set; }
		
		public int Rarity { get; private set; }
		/// <summary>
		/// Rarity 0..5 maps to one through six stars; any other value gives an empty string.
		/// </summary>
		public string RarityName
		{
			get
			{
				switch( this.Rarity )
				{
				case 0: return "★１";
				case 1: return "★２";
				case 2: return "★３";
				case 3: return "★４";
				case 4: return "★５";
				case 5: return "★６";
				}
				return string.Empty;
			}
		}
		/// <summary>
		/// The icon name is one-based while the background name is zero-padded, so Rarity 2 gives
		/// "Rarity3" and "charaBG002".
		/// </summary>
		public string RaritySpriteNameIcon { get { return "Rarity"+(this.Rarity+1); } }
		public string RaritySpriteName { get { return "charaBG"+this.Rarity.ToString("D3"); } }
		/// <summary>
		/// Takes bits 8..15 of the looks ID, so ID 0x00012A05 gives 0x2A, which is 42.
		/// </summary>
		public int Tribe 
		{ 
			get
			{
				return (this.ID >> 8) & 0x000000FF;
			}
		}
		
		/// <summary>
		/// Formats the ID as eight lower-case hex digits, so ID 0x12A05 gives "00012a05"; LooksName
		/// builds its localization key with the same format.
		/// </summary>
		public string AtlasName
		{
			get { return this.ID.ToString("x8"); }
		}
		
		/// <summary>
		/// Computes base + (max - base) * percentage_9 / 1000 with integer division. Example: base
		/// 100, max 300 and percentage 500 give 100 + 200 * 500 / 1000 = 200.
		/// </summary>
		private int MaxStatus( int infoBase, int infoMax, Tm_unit_status_form_info_list form )
		{
			return infoBase + (infoMax - infoBase) * form.percentage_9 / 1000;
		}
		
		public bool IsLevelMax() { return this.Level >= this.LevelMax; }
		
		public int EquipmentID { get; private set; }
		public string LooksName { get { return Localization.Localize("UNIT_LOOKS_NAME_" + this.ID.ToString("x8")); } }
		public string PresentName { get { return string.Format("{0}({1})", this.Name, this.RarityName); } }
		
		/// <summary>
		/// BP sums life, attack and defense; BALANCE adds Search to that, so LifeMax 500, Attack
		/// 120, Defense 80 and Search 50 give BP 700 and BALANCE 750.
		/// </summary>
		public int BP { get { return this.LifeMax + this.Attack + this.Defense; } }
		public int SP { get { return this.Search; } }
		public int MP { get { return this.Move; } }
		public int BALANCE { get { return this.BP + this.SP; } }
		public int TeamLeader { get; private set; }
		public int TeamNumber { get; private set; }
		public int TeamIndex { get; private set; }

		/// <summary>
		/// These values come from the status row and the rarity row that Init cached.
		/// </summary>
		public int SaleValue { get { return m_statusInfo.sale_value; } }
		
		public int SaleTicketID { get { return m_rarityInfo.get_ticket_id; } }
		public int SaleTicketValue { get{ return m_rarityInfo.get_ticket_count; } }
		public int SkillMixBonusItemID { get { return m_rarityInfo.skill_acquire_item_id; } }
		public int SkillMixBonusItemCount { get { return m_rarityInfo.skill_acquire_item_count; } }
		public int SkillMixBonusItemIDMax { get { return m_rarityInfo.skill_acquire_item_id_max; } }
		public int SkillMixBonusItemCountMax { get { return m_rarityInfo.skill_acquire_item_count_max; } }
		
		/// <summary>
		/// A free selection mark that UnitList.SetCheckFlagAll sets and GetCheckUnitList reads.
		/// </summary>
		public bool CheckFlag = false;
		
		/// <summary>
		/// Assigned only in UpdateFrom(RocUnitInfo). DecisionTeam, ResetTeam and IsChangeTeam read
		/// it, so they expect a unit that has been updated from a RocUnitInfo.
		/// </summary>
		RocUnitInfo m_ro;
		Tm_unit_status_info_list m_statusInfo;
		Tm_unit_rarity_info_list m_rarityInfo;
		Tm_unit_status_type_info_list m_statusType;
		Tm_unit_status_form_info_list m_statusFormHP;
		Tm_unit_status_form_info_list m_statusFormATK;
		Tm_unit_status_form_info_list m_statusFormDEF;
		Tm_unit_status_form_info_list m_statusFormSRC;
		Tm_unit_status_form_info_list m_statusFormMOV;

		/// <summary>
		/// Three slots parallel to SkillId0..2, and a slot is null when its id is 0 or the id is
		/// missing from the skill table.
		/// </summary>
		Tm_skill_info_list[] m_skillList;
		ItemData m_equip;
		
		/// <summary>
		/// The only overload that also sets UnitIndex, GetTime, skill states and the equipment id.
		/// </summary>
		public void UpdateFrom( RocUnitInfo ro )
		{
			m_ro = ro;
			
			this.ID = ro.UnitLooksId;
			this.StatusID = ro.UnitStatusId;
			this.UnitIndex = ro.UnitIndex;
			this.Level = ro.Level;
			this.Exp = ro.Exp;
			this.Attribute = ro.Attribute;
			this.Name = ro.UnitName;
			this.Person = ro.Person;
			this.LifeMax = ro.Life;
			this.LifeNow = ro.Life;
			this.StaminaMax = ro.Stamina;
			this.StaminaNow = ro.Stamina;
			this.Attack = ro.Attack;
			this.Defense = ro.Defense;
			this.Search = ro.Search;
			this.Move = ro.Move;
			this.Luck = ro.Luck;
			this.Combination = ro.Combination;
			this.GetTime = ro.GetTime;
			
			this.Rarity = ro.Rarity;
			
			this.SkillId0 = ro.SkillId0;
			this.SkillState0 = ro.SkillState0;
			
			this.SkillId1 = ro.SkillId1;
			this.SkillState1 = ro.SkillState1;
			
			this.SkillId2 = ro.SkillId2;
			this.SkillState2 = ro.SkillState2;
			
			this.StatusType = ro.StatusType;
			
			this.EquipmentID = ro.WeaponId0;
			
			// Init sets the team fields to -1, so ResetTeam has to run after it to restore them
			// from the server record; swapping the two calls would leave the unit outside every
			// team.
			Init();

			ResetTeam();
		}
		
		/// <summary>
		/// Leaves UnitIndex, GetTime, skill states and EquipmentID as they were, which on a new
		/// object means 0.
		/// </summary>
		public void UpdateFrom( RocPresentUnitInfo ro)
		{
			this.ID = ro.UnitLooksId;
			this.StatusID = ro.UnitStatusId;
			this.Level = ro.Level;
			this.Exp = ro.Exp;
			this.Attribute = ro.Attribute;
			this.Name = ro.UnitName;
			this.Person = ro.Person;
			this.LifeMax = ro.Life;
			this.LifeNow = ro.Life;
			this.StaminaMax = ro.Stamina;
			this.StaminaNow = ro.Stamina;
			this.Attack = ro.Attack;
			this.Defense = ro.Defense;
			this.Search = ro.Search;
			this.Move = ro.Move;
			this.Luck = ro.Luck;
			this.Combination = ro.Combination;

			this.Rarity = ro.Rarity;
			
			this.SkillId0 = ro.SkillId0;			
			this.SkillId1 = ro.SkillId1;			
			this.SkillId2 = ro.SkillId2;
			
			this.StatusType = ro.StatusType;
			Init();
		}

		/// <summary>
		/// The value slots carry level, person, three skill ids, rarity and status type in that
		/// order; ID stays unset, so Init derives it from the looks table while it is 0.
		/// </summary>
		public void UpdateFrom( RocPresentInfo ro)
		{
			this.StatusID = ro.GetItemTemplateId;
			this.Name = ro.Name;
			this.Level = ro.Value00;
			this.Person = ro.Value01;
			this.SkillId0 = ro.Value02;
			this.SkillId1 = ro.Value03;
			this.SkillId2 = ro.Value04;
			this.Rarity = ro.Value05;
			this.StatusType = ro.Value06;
			Init();
		}
		
		/// <summary>
		/// Uses the same value layout as RocPresentInfo.
		/// </summary>
		public void UpdateFrom( RocPresentLogInfo ro)
		{
			this.StatusID = ro.GetItemTemplateId;
			this.Name = ro.Name;
			this.Level = ro.Value00;
			this.Person = ro.Value01;
			this.SkillId0 = ro.Value02;
			this.SkillId1 = ro.Value03;
			this.SkillId2 = ro.Value04;
			this.Rarity = ro.Value05;
			this.StatusType = ro.Value06;
			Init();
		}
		/// <summary>
		/// Reads a template row with the same value00..value06 layout as the present entries.
		/// </summary>
		public void UpdateFrom( Tm_invitation_bonus_list_list ro)
		{
			this.StatusID = ro.present_item_template_id;
			this.Name = ro.name;
			this.Level = ro.value00;
			this.Person = ro.value01;
			this.SkillId0 = ro.value02;
			this.SkillId1 = ro.value03;
			this.SkillId2 = ro.value04;
			this.Rarity = ro.value05;
			this.StatusType = ro.value06;
			Init();
		}
		
		
		/// <summary>
		/// Copies the full stat set but no skill states, GetTime or equipment.
		/// </summary>
		public void UpdateFrom( RocPioneerGachaInfo info)
		{
			this.StatusID 	= info.UnitStatusId;
			this.ID 		= info.UnitLooksId;
			this.Name 		= info.UnitName;
			this.Rarity 		= info.Rarity;
			this.StatusType 	= info.StatusType;
			this.Level 	= info.Level;
			this.Exp 		= info.Exp;
			this.LifeNow 	= info.Life;
			this.LifeMax 	= info.Life;
			this.StaminaNow 	= info.Stamina;
			this.StaminaMax 	= info.Stamina;
			
			this.Attribute 	= info.Attribute;
			this.Person 		= info.Person;
			this.Attack 		= info.Attack;
			this.Defense 		= info.Defense;
			this.Move 		= info.Move;
			this.Search 		= info.Search;
			this.Luck 		= info.Luck;
			this.Combination	= info.Combination;
			
			this.SkillId0 	= info.SkillId0;
			this.SkillId1 	= info.SkillId1;
			this.SkillId2 	= info.SkillId2;
			
			Init();
		}
		
		
		
		public void UpdateFrom( int statusID, string name, int value00, int value01, int value02, int value03, int value04, int value05, int value06 )
		{
			this.StatusID = statusID;
			this.Name = name;
			this.Level = value00;
			this.Person = value01;
			this.SkillId0 = value02;
			this.SkillId1 = value03;
			this.SkillId2 = value04;
			this.Rarity = value05;
			this.StatusType = value06;
			Init();
		}

		/// <summary>
		/// Each UpdateFrom ends here. Every template lookup keys on fields set just before the
		/// call, so new sources must assign StatusID, Rarity, StatusType and Level first.
		/// </summary>
		private void Init()
		{
			this.TeamLeader = -1;
			this.TeamNumber = -1;
			this.TeamIndex = -1;
			
			Tm_unit_rarity_info_list[] tmRarity = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_rarity_info>().items;
			// Array.Find returns null when no rarity row matches.
			m_rarityInfo = System.Array.Find(tmRarity, i => i.rarity == this.Rarity);
			
			m_statusInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_status_info>().GetDataFromStatusIDWithRarity( this.StatusID, this.Rarity );
			m_statusType = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_status_type_info>().GetDataFromStatusType(this.StatusType);
			m_statusFormHP = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_status_form_info>().GetDataFromForm(m_statusType.life_form);
			m_statusFormATK = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_status_form_info>().GetDataFromForm(m_statusType.attack_form);
			m_statusFormDEF = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_status_form_info>().GetDataFromForm(m_statusType.defense_form);
			m_statusFormSRC = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_status_form_info>().GetDataFromForm(m_statusType.search_form);
			m_statusFormMOV = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_status_form_info>().GetDataFromForm(m_statusType.move_form);

			Tm_skill_info skillInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_skill_info>();

			// A fresh array on every call, so skills from an earlier update do not carry over.
			m_skillList = new Tm_skill_info_list[3];
			
			this.SkillHPReal = 0;
			this.SkillHPRatio = 0;
			
			this.SkillSTReal = 0;
			this.SkillSTRatio = 0;
			
			this.SkillAtkReal = 0;
			this.SkillAtkRatio = 0;
			
			this.SkillDefReal = 0;
			this.SkillDefRatio = 0;
			
			this.SkillSrcReal = 0;
			this.SkillSrcRatio = 0;
			
			this.SkillMovReal = 0;
			this.SkillMovRatio = 0;
			
			this.SkillLeaderShipReal = 0;
			this.SkillLeaderShipRatio = 0;

			for(int n=0; n<3; n++)
			{
				int skillId = this.GetSkill(n);
				// Skill id 0 marks an empty slot.
				if( skillId == 0 ) continue;

				Tm_skill_info_list skill = skillInfo.GetDataFromSkillID(skillId);
				if( skill == null ) continue;

				// The slot is filled even while the skill is still locked, so GetSkillInfo and
				// SkillMixPrice can see it, but only open skills add to the totals below.
				m_skillList[n] = skill;

				if( this.IsSkillOpen(n) == false ) continue;

				// Each skill adds its value00 to one total chosen by its type, and a type not
				// listed here adds nothing.
				if( skill.type == (int)Define.Skill.HP_REAL )
				{
					this.SkillHPReal += skill.value00;
				}
				else if( skill.type == (int)Define.Skill.HP_RATIO )
				{
					this.SkillHPRatio += skill.value00;
				}
				else if( skill.type == (int)Define.Skill.ATK_REAL )
				{
					this.SkillAtkReal += skill.value00;
				}
				else if( skill.type == (int)Define.Skill.ATK_RATIO )
				{
					this.SkillAtkRatio += skill.value00;
				}
				else if( skill.type == (int)Define.Skill.DEF_REAL )
				{
					this.SkillDefReal += skill.value00;
				}
				else if( skill.type == (int)Define.Skill.DEF_RATIO )
				{
					this.SkillDefRatio += skill.value00;
				}
				else if( skill.type == (int)Define.Skill.SRC_REAL )
				{
					this.SkillSrcReal += skill.value00;
				}
				else if( skill.type == (int)Define.Skill.SRC_RATIO )
				{
					this.SkillSrcRatio += skill.value00;
				}
				else if( skill.type == (int)Define.Skill.MOV_REAL )
				{
					this.SkillMovReal += skill.value00;
				}
				else if( skill.type == (int)Define.Skill.MOV_RATIO )
				{
					this.SkillMovRatio += skill.value00;
				}
				else if( skill.type == (int)Define.Skill.LEADER_REAL )
				{
					this.SkillLeaderShipReal += skill.value00;
				}
				else if( skill.type == (int)Define.Skill.LEADER_RATIO )
				{
					this.SkillLeaderShipRatio += skill.value00;
				}
			}

			// Present, log and raw sources do not carry a looks ID, so it is taken from the looks
			// entry for this status and level.
			if( this.ID == 0 )
			{
				Tm_unit_looks_info_list looksInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_looks_info>().GetDataAllFromStatusIDWithLevel( this.StatusID, this.Level, this.LevelMax );
				this.ID = looksInfo.unit_looks_id;
			}
			
			// m_equip is created only for a nonzero equipment id; units with no equipment set have
			// EquipData null unless an earlier update built one.
			if( this.EquipmentID != 0 )
			{
				m_equip = new ItemData(this.EquipmentID, 1);
			}
		}
		
		/// <summary>
		/// Gives the fraction of progress from the current level's exp threshold to the next one.
		/// Example: thresholds 100 and 300 with Exp 200 give (200 - 100) / (300 - 100) = 0.5, and
		/// max level or a missing row gives 1.
		/// </summary>
		public float GetExpRate()
		{
			if( this.IsLevelMax() == true ) return 1.0f;
			
			Tm_unit_lvup_info_list[] lvUpList = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_lvup_info>().items;
			Tm_unit_lvup_info_list curInfo = System.Array.Find(lvUpList, (Tm_unit_lvup_info_list i) => { return i.level == this.Level; } );
			if( curInfo == null ) return 1.0f;
			Tm_unit_lvup_info_list nextInfo = System.Array.Find(lvUpList, (Tm_unit_lvup_info_list i) => { return i.level == this.Level+1; } );
			if( nextInfo == null ) return 1.0f;
			
			int t1 = nextInfo.exp - curInfo.exp;
			int t2 = this.Exp - curInfo.exp;

			return ((float)t2) / ((float)t1);
		}
		
		
		/// <summary>
		/// A unit counts as a leader whenever TeamLeader is anything other than -1.
		/// </summary>
		public bool IsLeader() { return this.TeamLeader != -1 ? true : false; }
		// RocUnitInfo を 編成状態の内容に更新
		public void DecisionTeam()
		{
			// Copies the local leader, number and index into the server record; after this
			// IsChangeTeam returns false until the placement is edited again.
			m_ro.UpdateFromTeamLeader(this.TeamLeader);
			m_ro.UpdateFromTeamNumber(this.TeamNumber, this.TeamIndex);
		}
		
		// 編成状態を RocUnitInfo の値にリセット
		public void ResetTeam()
		{
			TeamLeader 	= m_ro.TeamLeader;
			TeamNumber 	= m_ro.TeamNumber;
			TeamIndex 	= m_ro.TeamIndex;
		}
		
		/// <summary>
		/// Changes only the local placement; m_ro stays unchanged until DecisionTeam.
		/// </summary>
		public void UpdateFromTeamNumber(int teamNumber, int teamIndex)
		{
			this.TeamNumber = teamNumber;
			this.TeamIndex = teamIndex;
		}

		public void UpdateFromTeamLeader(int teamLeader)
		{
			this.TeamLeader = teamLeader;
		}
		
		/// <summary>
		/// Any n outside 0..2 returns 0, which callers treat as an empty slot.
		/// </summary>
		public int GetSkill( int n )
		{
			switch(n)
			{
			case 0: return this.SkillId0;
			case 1: return this.SkillId1;
			case 2: return this.SkillId2;
			}
			return 0;
		}
		
		public int GetSkillState( int n )
		{
			switch(n)
			{
			case 0: return this.SkillState0;
			case 1: return this.SkillState1;
			case 2: return this.SkillState2;
			}
			return 0;
		}

		/// <summary>
		/// Keeps slot order and drops empty slots, so ids (10, 0, 12) give [10, 12].
		/// </summary>
		public int[] GetSkillList()
		{
			List<int> list = new List<int>();
			for( int n=0; n<3; n++ )
			{
				int skillid = this.GetSkill(n);
				if( skillid != 0 )
				{
					list.Add( skillid );
				}
			}
			return list.ToArray();
		}
		
		/// <summary>
		/// n must be 0..2; the result is null for an empty slot.
		/// </summary>
		public Tm_skill_info_list GetSkillInfo(int n)
		{
			return m_skillList[n];
		}

		/// <summary>
		/// Returns the internal array itself, so changes made through it show up in this unit.
		/// </summary>
		public Tm_skill_info_list[] GetSkillInfoList()
		{
			return m_skillList;
		}

		/// <summary>
		/// An index outside 0..2 gives level 0, which IsSkillOpen treats as already open.
		/// </summary>
		public int GetSkillOpenLevel(int n)
		{
			switch(n)
			{
			case 0: return m_statusInfo.skill_open_level_0;
			case 1: return m_statusInfo.skill_open_level_1;
			case 2: return m_statusInfo.skill_open_level_2;
			}
			return 0;
		}
		public bool IsSkillOpen(int n)
		{
			return this.Level >= this.GetSkillOpenLevel(n);
		}
		/// <summary>
		/// A skill state of exactly 1 counts as mixed.
		/// </summary>
		public bool IsSkillMix(int n)
		{
			return this.GetSkillState(n) == 1;
		}

		/// <summary>
		/// Checks only the open slots and then the equipment's skill, so a locked skill on the unit
		/// does not count.
		/// </summary>
		public bool IsHaveSkill(int skill_id)
		{
			for(int n=0; n<3; n++ )
			{
				if( this.IsSkillOpen(n) == false ) continue;

				if( this.GetSkill(n) == skill_id ) return true;
			}

			if( this.EquipData != null && this.EquipData.SkillInfo != null )
			{
				if( this.EquipData.SkillInfo.skill_id == skill_id ) return true;
			}

			return false;
		}

		/// <summary>
		/// All four wrappers pass the same thresholds, so a value of 650 gives "UnitSt_A" for any
		/// stat.
		/// </summary>
		public string GetStatusRankSpriteNameAttack(int param){ return GetStatusRankSpriteNameEX(param, 900, 800, 700, 600, 500, 400, 300, 200, 100, 0);}
		public string GetStatusRankSpriteNameDefense(int param){ return GetStatusRankSpriteNameEX(param, 900, 800, 700, 600, 500, 400, 300, 200, 100, 0);}
		public string GetStatusRankSpriteNameSearch(int param){ return GetStatusRankSpriteNameEX(param, 900, 800, 700, 600, 500, 400, 300, 200, 100, 0);}
		public string GetStatusRankSpriteNameMove(int param){ return GetStatusRankSpriteNameEX(param, 900, 800, 700, 600, 500, 400, 300, 200, 100, 0);}

		/// <summary>
		/// Thresholds are tried from highest to lowest and the first match wins, so the caller must
		/// pass them in descending order, and anything below F gives "UnitSt_G".
		/// </summary>
		public string GetStatusRankSpriteNameEX(int param, int SSS, int SS, int S, int A, int B, int C, int D, int E, int F, int G)
		{
			if( param >= SSS )
			{
				return "UnitSt_SSS";
			}
			else if( param >= SS )
			{
				return "UnitSt_SS";
			}
			else if( param >= S )
			{
				return "UnitSt_S";
			}
			else if( param >= A )
			{
				return "UnitSt_A";
			}
			else if( param >= B )
			{
				return "UnitSt_B";
			}
			else if( param >= C )
			{
				return "UnitSt_C";
			}
			else if( param >= D )
			{
				return "UnitSt_D";
			}
			else if( param >= E )
			{
				return "UnitSt_E";
			}
			else if( param >= F )
			{
				return "UnitSt_F";
			}
			return "UnitSt_G";			
		}
		
		/// <summary>
		/// Compares only team number and index with the server record; a change of leader alone is
		/// not detected.
		/// </summary>
		public bool IsChangeTeam()
		{
			if( this.TeamNumber != m_ro.TeamNumber ) return true;
			if( this.TeamIndex != m_ro.TeamIndex ) return true;
			return false;
		}

		/// <summary>
		/// Only units outside any team (TeamNumber -1) can be sold.
		/// </summary>
		public bool IsSale()
		{
			if( this.TeamNumber != -1 ) return false;
			return true;
		}

		/// <summary>
		/// Unlike the totals in Init, this counts every skill the unit holds, locked or not, and
		/// searches the whole skill table once for each skill.
		/// </summary>
		public int SkillEffectValue(int type)
		{
			int value = 0;
			foreach( int skillid in this.GetSkillList() )
			{
				Tm_skill_info_list[] skillList = MIRORIAApp.ItemTemplateManager.Get<Tm_skill_info>().items;
				if( skillList == null ) continue;

				Tm_skill_info_list skill = System.Array.Find( skillList, (Tm_skill_info_list l) => { return l.skill_id == skillid; } );
				if( skill == null ) continue;

				if( skill.type != type ) continue;

				value += skill.value00;
			}
			return value;
		}

		/// <summary>
		/// The discount is in parts per thousand, and 1000 (no discount) is used when the current
		/// level has no row.
		/// </summary>
		public int SkillMixDiscount()
		{
			Tm_unit_lvup_info_list[] lvUpList = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_lvup_info>().items;
			Tm_unit_lvup_info_list curInfo = System.Array.Find(lvUpList, (Tm_unit_lvup_info_list i) => { return i.level == this.Level; } );
			if( curInfo == null ) return 1000;
			return curInfo.skill_acquire_discount;
		}

		public RocUnitInfo RocUnitInfo { get { return m_ro; } }
		public ItemData EquipData{ get { return m_equip; } }
	}
	
	/// <summary>
	/// Static store of the player's units plus the sort and filter state for the unit-list screens;
	/// Init must run before any other member, because List starts null.
	/// </summary>
	public class UnitList
	{
		public static List<OwnUnitData> List { get; private set; }
		
		/// <summary>
		/// Each of the three screens keeps its own sort and filter objects, so a choice made on one
		/// screen does not affect the others.
		/// </summary>
		public static UnitListSort UnitListSort;
		public static UnitListFilter UnitListFilter;

		public static UnitListSort SkillMixBaseSelectSort;
		public static UnitListFilter SkillMixBaseSelectFilter;
		
		public static UnitListSort SkillMixSacriSelectSort;
		public static UnitListFilter SkillMixSacriSelectFilter;
		
		public static void Init()
		{
			List = new List<OwnUnitData>();
			UnitListSort = new UnitListSort();
			UnitListFilter = new UnitListFilter();
			SkillMixBaseSelectSort = new UnitListSort();
			SkillMixBaseSelectFilter = new UnitListFilter();
			SkillMixSacriSelectSort = new UnitListSort();
			SkillMixSacriSelectFilter = new UnitListFilter();
		}

		public static void UpdateFrom( MIRORIA.Net.RocUnitList ro )
		{
			UpdateFrom(ro.UnitList);
		}
		
		public static void UpdateFrom( MIRORIA.Net.RocUnitInfo[] roList )
		{
			foreach( MIRORIA.Net.RocUnitInfo ro in roList )
			{
				UpdateFrom(ro);
			}
		}
		
		/// <summary>
		/// Updates the unit in place when its UnitIndex is already present, so objects held
		/// elsewhere stay current; otherwise it adds a new unit.
		/// </summary>
		public static void UpdateFrom( MIRORIA.Net.RocUnitInfo ro )
		{
			OwnUnitData data = UnitList.GetDataFromUnitIndex(ro.UnitIndex);
			if( data == null )
			{
				UnitList.List.Add( new OwnUnitData(ro) );
			}
			else
			{
				data.UpdateFrom(ro);
			}
		}
		
		public static void Remove( OwnUnitData data )
		{
			UnitList.List.Remove(data);
		}
		
		public static OwnUnitData[] GetDataAllFromID( int id )
		{
			List<OwnUnitData> dataList = UnitList.List.FindAll( (OwnUnitData i) => { return i.ID == id; } );
			return dataList.ToArray();
		}
		
		public static OwnUnitData[] GetDataAllFromLevelUpper( int level )
		{
			List<OwnUnitData> dataList = UnitList.List.FindAll( (OwnUnitData i) => { return i.Level >= level; } );
			return dataList.ToArray();
		}
		
		public static OwnUnitData GetDataFromUnitIndex( int unitIndex )
		{
			OwnUnitData data = UnitList.List.Find( (OwnUnitData i) => { return i.UnitIndex == unitIndex; } );
			return data;
		}
		
		/// <summary>
		/// Returns the first unit whose TeamLeader value equals teamNumber, or null.
		/// </summary>
		public static OwnUnitData GetTeamLeaderUnit( int teamNumber )
		{
			OwnUnitData data = UnitList.List.Find( (OwnUnitData i) => { return i.TeamLeader == teamNumber; } );
			return data;
		}
		
		/// <summary>
		/// Builds five slots. Units with an explicit TeamIndex go to that slot, a leader with index
		/// -1 goes to slot 0, and other units with index -1 fill slots 1..4 in list order, with
		/// extras past slot 4 dropped.
		/// </summary>
		public static OwnUnitData[] GetTeamUnitList( int teamNumber )
		{
			OwnUnitData[] teamList = new OwnUnitData[5];
			
			int tmpIndex = 1;
			
			foreach( OwnUnitData i in UnitList.List )
			{
				if( i.TeamNumber != teamNumber ) continue;

				if( i.TeamIndex == -1 )
				{
					if( i.IsLeader() == true )
					{
						teamList[0] = i;
						continue;
					}
					
					if( tmpIndex >= 5 ) continue;
					
					teamList[tmpIndex] = i;
					tmpIndex++;
					
					continue;
				}
				
				teamList[i.TeamIndex] = i;
			}
			
			return teamList;
		}
		
		/// <summary>
		/// For each unit in an existing team, takes its position from TeamInfo.GetTeamIndex and
		/// commits it at once with DecisionTeam.
		/// </summary>
		public static void InitTeam()
		{
			foreach( OwnUnitData i in UnitList.List )
			{
				if( i.TeamNumber == -1 ) continue;
				
				TeamInfo teamInfo = TeamList.Get(i.TeamNumber);
				if( teamInfo == null ) continue;
				
				int index = teamInfo.GetTeamIndex(i);
				if( index == -1 ) continue;
				
				i.UpdateFromTeamNumber(i.TeamNumber, index);
				i.DecisionTeam();
			}
		}		
		
		/// <summary>
		/// Commits every unit's local placement into its server record.
		/// </summary>
		public static void DecisionTeam()
		{
			foreach( OwnUnitData i in UnitList.List )
			{
				i.DecisionTeam();
			}
		}
		
		/// <summary>
		/// Undoes every local placement change by reloading it from the server records.
		/// </summary>
		public static void ResetTeam()
		{
			foreach( OwnUnitData i in UnitList.List )
			{
				i.ResetTeam();
			}
		}
		
		/// <summary>
		/// True as soon as any single unit's number or index differs from its server record.
		/// </summary>
		public static bool IsChangeTeam()
		{
			foreach( OwnUnitData i in UnitList.List )
			{
				if( i.IsChangeTeam() == true ) return true;
			}
			return false;
		}

		public static void SetCheckFlagAll( bool bFlag )
		{
			foreach( OwnUnitData i in UnitList.List )
			{
				i.CheckFlag = bFlag;
			}
		}
		
		public static OwnUnitData[] GetCheckUnitList()
		{
			List<OwnUnitData> list = new List<OwnUnitData>();
			
			foreach( OwnUnitData data in UnitList.List )
			{
				if( data.CheckFlag ) list.Add(data);
			}
			
			return list.ToArray();
		}
				
		/// <summary>
		/// Same formula as OwnUnitData.GetExpRate, but without the level-max check; it returns 1
		/// only when either level row is missing.
		/// </summary>
		public static float GetExpRate( int Level, int Exp )
		{
			Tm_unit_lvup_info_list[] lvUpList = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_lvup_info>().items;
			Tm_unit_lvup_info_list curInfo = System.Array.Find(lvUpList, (Tm_unit_lvup_info_list i) => { return i.level == Level; } );
			Tm_unit_lvup_info_list nextInfo = System.Array.Find(lvUpList, (Tm_unit_lvup_info_list i) => { return i.level == Level+1; } );
			if( curInfo == null ) return 1.0f;
			if( nextInfo == null ) return 1.0f;
			
			int t1 = nextInfo.exp - curInfo.exp;
			int t2 = Exp - curInfo.exp;
			
			return ((float)t2) / ((float)t1);
		}
	}
	
	/// <summary>
	/// Keeps up to four sort criteria, with types[0] as the primary one.
	/// </summary>
	public class UnitListSort
	{
		int[] types;

		public UnitListSort()
		{
			// All four criteria start at 0.
			this.types = new int[4];
			this.Init();
		}

		public int Type { get { return this.types[0]; } }
		
		public void Init()
		{
			for(int n=0; n<this.types.Length; n++)
			{
				this.types[n] = 0;
			}
		}

		/// <summary>
		/// Builds a localization key from the enum name of the primary criterion, so LEVEL_DW gives
		/// "UNIT_LIST_SORT_TYPE_LEVEL_DW".
		/// </summary>
		public string Name
		{
			get
			{
				UnitListSortType type = (UnitListSortType)this.types[0];
				return Localization.Localize("UNIT_LIST_SORT_TYPE_"+type.ToString());
			}
		}
		
		/// <summary>
		/// Pushes the new criterion to the front and shifts the others back, dropping the last one:
		/// [A, B, C, D] with E becomes [E, A, B, C], and choosing the same type twice keeps both
		/// copies.
		/// </summary>
		public void UpdateType( int type )
		{
			for(int n=this.types.Length-1; n>0; n--)
			{
				this.types[n] = this.types[n-1];
			}
			this.types[0] = type;
		}
		
		/// <summary>
		/// Can be passed to List.Sort as a comparison. The criteria are tried in priority order,
		/// and the first nonzero result decides the order.
		/// </summary>
		public int Sort( OwnUnitData unit0, OwnUnitData unit1 )
		{
			foreach( int type in this.types )
			{
				int result = this.Sort( type, unit0, unit1 );
				if( result != 0 ) return result;
			}
			return 0;
		}

		/// <summary>
		/// Returns the difference of the two values, so the sign gives the order. Under List.Sort
		/// the smaller value comes first for the *_UP types, and the *_DW types swap the operands
		/// to reverse that. Any type not listed here returns 0 and leaves the decision to the next
		/// criterion.
		/// </summary>
		public int Sort( int type, OwnUnitData unit0, OwnUnitData unit1 )
		{
			int result = 0;

			if( type == (int)UnitListSortType.RARITY_UP )
			{
				result = unit0.Rarity - unit1.Rarity;
			}
			else if( type == (int)UnitListSortType.RARITY_DW )
			{
				result = unit1.Rarity - unit0.Rarity;
			}
			else if( type == (int)UnitListSortType.LEVEL_UP )
			{
				result = unit0.Level - unit1.Level;
			}
			else if( type == (int)UnitListSortType.LEVEL_DW )
			{
				result = unit1.Level - unit0.Level;
			}
			else if( type == (int)UnitListSortType.GET_UP )
			{
				result = unit0.GetTime - unit1.GetTime;
			}
			else if( type == (int)UnitListSortType.GET_DW )
			{
				result = unit1.GetTime - unit0.GetTime;
			}
			else if( type == (int)UnitListSortType.BP_UP )
			{
				result = unit0.BP - unit1.BP;
			}
			else if( type == (int)UnitListSortType.BP_DW )
			{
				result = unit1.BP - unit0.BP;
			}
			else if( type == (int)UnitListSortType.SP_UP )
			{
				result = unit0.SP - unit1.SP;
			}
			else if( type == (int)UnitListSortType.SP_DW )
			{
				result = unit1.SP - unit0.SP;
			}
			else if( type == (int)UnitListSortType.MP_UP )
			{
				result = unit0.MP - unit1.MP;
			}
			else if( type == (int)UnitListSortType.MP_DW )
			{
				result = unit1.MP - unit0.MP;
			}
			else if( type == (int)UnitListSortType.LIFE_UP )
			{
				result = unit0.LifeMax - unit1.LifeMax;
			}
			else if( type == (int)UnitListSortType.LIFE_DW )
			{
				result = unit1.LifeMax - unit0.LifeMax;
			}
			else if( type == (int)UnitListSortType.STAMINA_UP )
			{
				result = unit0.StaminaMax - unit1.StaminaMax;
			}
			else if( type == (int)UnitListSortType.STAMINA_DW )
			{
				result = unit1.StaminaMax - unit0.StaminaMax;
			}
			else if( type == (int)UnitListSortType.SUPPORT_RARITY_MIN )
			{
				// This uses the same comparison as RARITY_DW.
				result = unit1.Rarity - unit0.Rarity;
			}

			return result;
		}
	}
}
