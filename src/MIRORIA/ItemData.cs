/*
 * Describes one item the player holds or can receive: its ID and count, plus values taken from the
 * item template table and, for weapons, from the weapon table. The item kind is decoded from bit
 * ranges of the ID. Unit items carry an OwnUnitData whose name and sprites take priority over the
 * item's own. The naming, sprite, experience and success-rate helpers all read these values, and
 * UpdateFrom refreshes an existing object from server data.
 */
using System;
using MIRORIA.Net;

namespace MIRORIA
{
	public class ItemData
	{
		public ItemData(int id, int count = 1)
		{
			Init(id, count);
		}

		/// <summary>
		/// The unit record is built from the extra values only when the ID decodes as a unit; for
		/// any other kind those values are ignored.
		/// </summary>
		public ItemData(int id, int count, string name, int value00, int value01,
			int value02, int value03, int value04, int value05, int value06)
		{
			Init(id, count);

			// ユニットの加工
			if (Kind == ItemKind.UNIT) {
				m_unit = new OwnUnitData(id, name, value00, value01, value02, value03,
					                                 value04, value05, value06);
			}
		}

		/// <summary>
		/// Index is taken from the server record here; the constructors that take an id and a count
		/// leave it at 0.
		/// </summary>
		public ItemData(RocItemInfo ro)
		{
			UpdateFrom(ro);
		}

		public ItemData(RocWeaponInfo ro)
		{
			UpdateFrom(ro);
		}

		// プレゼント用
		public ItemData(RocPresentInfo ro)
		{
			Init(ro.GetItemTemplateId, ro.GetItemCount);

			// ユニットの加工
			if (Kind == ItemKind.UNIT) {
				m_unit = new OwnUnitData(ro.GetItemTemplateId, ro.Name, ro.Value00, ro.Value01,
					ro.Value02, ro.Value03, ro.Value04, ro.Value05, ro.Value06);
			}
		}

		/// <summary>
		/// Chooses a name in this order of priority: the unit's present name, then a counted form
		/// for three specific IDs, then the event point template, then the plain or counted item
		/// name. The ID is written as eight lowercase hex digits to build the localization key,
		/// e.g. 0x0400012 becomes ITEM_NAME_00400012.
		/// </summary>
		public string GetItemName(int id, int count = 0)
		{
			// プレゼント用
			if (m_unit != null) {
				return m_unit.PresentName;
			}

			// ユニット欠片
			if ((id == 0x0f00003) ||
			    (id == 0x0f00006) ||
			    (id == 0x0f00007)) {
				// xxxx*n
				return string.Format(Localization.Localize ("WORK_ITEM_NAME_WITH_COUNT"),
					Localization.Localize("ITEM_NAME_" + id.ToString("x8")), count.ToString());
			}

			if (Kind == ItemKind.EVENT_POINT) {
				return string.Format (Localization.Localize ("EVENT_POINT_ITEM_NAME_WITH_COUNT"),
					Localization.Localize ("ITEM_NAME_00e00000"), count.ToString ());
			}

			// A count of 0 or 1 gives the bare name. Name always passes 0, so it never shows a
			// count.
			if (count <= 1) {
				// xxxx
				return Localization.Localize("ITEM_NAME_" + id.ToString("x8"));
			} else {
				// xxxx*n
				return string.Format(Localization.Localize ("UNIT_ITEM_NAME_WITH_COUNT"),
					Localization.Localize("ITEM_NAME_" + id.ToString("x8")), count.ToString());
			}
		}

		public Tm_item_info_list Template
		{
			get { return m_template; }
		}

		public string Name
		{
			get { return GetItemName(ID, 0); }
		}

		public string NameWithCount
		{
			get { return GetItemName(ID, Count); }
		}

		public string CountName
		{
			get { return string.Format(Localization.Localize("UNIT_ITEM_COUNT"), Count.ToString()); }
		}

		public string Detail
		{
			get { return Localization.Localize("ITEM_INFO_" + ID.ToString("x8")); }
		}

		public int ID
		{
			private set;
			get;
		}

		public int Count
		{
			private set;
			get;
		}

		public int Index
		{
			private set;
			get;
		}

		public int WeaponLooksID
		{
			private set;
			get;
		}

		public int ItemUseType
		{
			private set;
			get;
		}

		public int SalesValue
		{
			private set;
			get;
		}

		public int UseMoneyType
		{
			private set;
			get;
		}

		public int ExpValue
		{
			private set;
			get;
		}

		public int Rarity
		{
			private set;
			get;
		}

		public int CountMax
		{
			private set;
			get;
		}

		public int Attribute
		{
			private set;
			get;
		}

		public int EquipType
		{
			private set;
			get;
		}

		// これが実質的なTabIDになるか
		public int Category
		{
			get{ return m_template.category; }
		}

		public int ViewPriority
		{
			private set;
			get;
		}

		// レベルアップのタブ用の見た目データ
		public string AtlasName
		{
			// Follows the same order of priority as SpriteName, except that unit sprites get the
			// unit folder prefix.
			get {
				if (m_unit != null) {
					return ("unit/" + m_unit.ID.ToString("x8"));
				}
				if (WeaponLooksID != 0) {
					return WeaponLooksID.ToString("x8");
				}

				if (Kind == ItemKind.RECIPE) {
					return "00c00000";
				}
				if (Kind == ItemKind.EVENT_POINT) {
					return "00e00000";
				}
				return ID.ToString("x8");
			}
		}

		// アイテムページのパレット用
		public string SpriteName
		{
			get {
				if (m_unit != null) {
					return m_unit.ID.ToString("x8");
				}
				if (WeaponLooksID != 0) {
					return WeaponLooksID.ToString("x8");
				}

				if (Kind == ItemKind.RECIPE) {
					return "00c00000";
				}
				if (Kind == ItemKind.EVENT_POINT) {
					return "00e00000";
				}
				return ID.ToString("x8");
			}
		}

		// アイテムページのパレット用RaritySpriteName
		public string RaritySpriteName
		{
			get {
				if (m_unit != null) {
					return m_unit.RaritySpriteName;
				}
				return "ItemIcon_" + Rarity;
			}
		}


		public int IndexNumber{
			get{ return ViewPriority; }
		}

		// 戦車回数
		public int UseTankRecovery
		{
			get {
				// 戦車換装1
				if (ItemUseType == 11) {
					// A fixed amount taken straight from the template.
					return m_template.item_value_0;
				}
				// 戦車換装2
				if (ItemUseType == 12) {
					// Scales the player's FoodMax by item_value_0 percent with integer division,
					// e.g. a FoodMax of 200 and a value of 30 give 60.
					RocPlayerSync p = NetCache.SharedInstance.Get(ServerClassCode.RocPlayerSync) as RocPlayerSync;
					return p.FoodMax * m_template.item_value_0 / 100;
				}

				return 0;
			}
		}

		public bool IsDelete {
			get {
				// 素材アイテムの生成が不可能になった
				return m_template.is_delete == 1;
			}
		}

		public int TabID{
			get{ return m_template.category; }
		}






		public ItemKind Kind
		{
			get {
				// The checks run in order: the two exact IDs first, then the weapon range in the
				// 0x0f00000 bits, then the 0x0ff0000 bits. For example, 0x0421234 masks to
				// 0x0420000 and returns MATERIAL_STRENGTHEN. An ID that matches none of them gives
				// NONE.
				if(ID == 0x0f00000) {
					return ItemKind.MONEY;
				}	
				if (ID == 0x0f00001) {
					return ItemKind.FOOD;
				}

				// 武器
				if ((ID & 0x0f00000) == 0x0200000) {
					return ItemKind.WEAPON;
				}

				switch (ID & 0x0ff0000) {
					// ユニット
				case 0x0100000:
					return ItemKind.UNIT;

					// アイテム
				case 0x0400000:
					return ItemKind.ITEM;

					// メダル素材
				case 0x0410000:
					return ItemKind.MATERIAL;

					// 強化合成素材（ユニット、武器）
				case 0x0420000:
					return ItemKind.MATERIAL_STRENGTHEN;

					// 進化合成素材
				case 0x0430000:
					return ItemKind.MATERIAL_EVOLVE;

					// 戦車回復
				case 0x0440000:
					return ItemKind.TANK_HEAL;

					// ユニット欠片
				case 0x0a00000:
					return ItemKind.TICKET;
				// イベントポイントアイテム
				case 0x0e00000:
					return ItemKind.EVENT_POINT;
				// レシピ
				case 0x0c00000:
					return ItemKind.RECIPE;
				}

				return ItemKind.NONE;
			}
		}



		// 入力されたデータで更新
		public void UpdateFrom(RocItemInfo ro)
		{
			Index = ro.ItemIndex;
			Init(ro.ItemTemplateId, ro.ItemCount);
		}

		// 入力されたデータで更新
		public void UpdateFrom(RocWeaponInfo ro)
		{
			Index = ro.WeaponIndex;
			Init(ro.WeaponId, ro.WeaponCount);
		}


		// ------------------------------------------------------

		public void Init(int id, int count)
		{
			// Can be called again on an existing object; any property not reassigned below keeps
			// its earlier value.
			ID = id;
			Count = count;

			Tm_item_info_list[] tbl = MIRORIAApp.ItemTemplateManager.Get<Tm_item_info>().items;

			// A linear search of the item template table by ID; m_template stays null when no row
			// matches.
			m_template = Array.Find(tbl,
				delegate(Tm_item_info_list i) { return (i.item_template_id == ID); });


			// はちみりの武器がitemに入っているので上書き
			if (m_template != null) {
				ItemUseType = m_template.item_use_type;
				SalesValue = m_template.sale_value;
			UseMoneyType = m_template.use_money_type;
				ExpValue = m_template.exp_value;
				Rarity = m_template.rarity;
				ViewPriority = m_template.view_priority;
				CountMax = m_template.item_count_max;

				// Attribute only carries a value for use type 2, where item_value_0 holds it; any
				// other matched template sets it to -1.
				if (ItemUseType == 2) {
					Attribute = m_template.item_value_0;
				}
				else {
					Attribute = -1;
				}
			}


			Tm_weapon_info_list[] t = MIRORIAApp.ItemTemplateManager.Get<Tm_weapon_info>().items;
			Tm_weapon_info_list tw = Array.Find(t, delegate(Tm_weapon_info_list i) { return (i.weapon_id == ID); });

			// Runs after the item lookup, so a weapon row overrides the sale value, rarity, view
			// priority and count cap taken from the item table. The weapon's first skill is looked
			// up here as well.
			if(tw!=null) {
				SalesValue = tw.sale_value;
				Rarity = tw.rarity;
				ViewPriority = tw.view_priority;
				CountMax = tw.weapon_count_max;
				EquipType = tw.type;

				WeaponLooksID = tw.weapon_looks_id;

				m_skill = MIRORIAApp.ItemTemplateManager.Get<Tm_skill_info>().GetDataFromSkillID(tw.skill_id_0);
			}
		}


		// ---------------
		// アイテム使用時・素材に使われた時の経験値を返す
		public int GetExpValue(int attribute)
		{
			// Only use types 1 and 2 give experience; every other use type returns 0.
			switch (ItemUseType) {
				// 育成ユニット餌1
			case 1:
				return ExpValue;

				// 育成ユニット餌2
			case 2:
				// 相性が一致する場合150％にする
				if (m_template.item_value_0 == attribute) {
					// A matching attribute gives 150 percent with integer division, e.g. an
					// ExpValue of 100 becomes 150 and 33 becomes 49.
					return (ExpValue * 150) / 100;
				}
				else {
					return ExpValue;
				}
			}
			// 対象外
			return 0;
		}

		// アイテム使用時の成功確率を返す
		public int UseSuccessRate(int baseRate)
		{
			int rate = baseRate;

			switch (ItemUseType) {
			case 13:
			case 15:
				// Adds a flat bonus of item_value_0 times 10, e.g. a base of 500 and a value of 20
				// give 700.
				rate = baseRate +  (m_template.item_value_0 * 1000) / 100;
				break;

			case 12:
			case 14:
				// Adds item_value_0 percent of the base, e.g. a base of 500 and a value of 20 give
				// 600.
				rate = baseRate + ((baseRate * m_template.item_value_0) / 100);
				break;
			}

			// The result is capped at 1000. Use types not listed above return the base rate, still
			// subject to the cap.
			return Math.Min(rate, 1000);
		}

		public Tm_skill_info_list SkillInfo
		{
			get { return m_skill; }
		}

		public OwnUnitData UnitData
		{
			get { return m_unit; }
		}

		private Tm_item_info_list	m_template;
		private Tm_skill_info_list	m_skill;
		private OwnUnitData m_unit;
	}
}
