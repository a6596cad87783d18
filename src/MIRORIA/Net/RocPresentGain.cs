/*
 * Decodes a fourteen-slot grant record: ClassCode, a string index, then twelve typed arrays, one
 * for each slot from 2 to 13. MsgPackHelper.ParseArrayList builds each array from its slot cast to
 * object[]. Parse fills the properties in slot order, so an exception on a later slot leaves the
 * earlier ones set.
 */
using System;
using System.Text;

namespace MIRORIA.Net
{
    public class RocPresentGain : IMsgPack
    {
        public RocPresentGain()
        {
        }

        /// <summary>
        /// 構造体コード
        /// </summary>
        public int ClassCode { get; protected set; }
        /// <summary>
        /// 索引番号
        /// </summary>
        public string PresentIndex { get; protected set; }
        /// <summary>
        /// 女神リスト
        /// </summary>
        public RocUnitInfo[] UnitList { get; protected set; }
        /// <summary>
        /// 武器リスト
        /// </summary>
        public RocWeaponInfo[] WeaponList { get; protected set; }
        /// <summary>
        /// アイテムリスト
        /// </summary>
        public RocItemInfo[] ItemList { get; protected set; }
        /// <summary>
        /// 開拓地
        /// </summary>
        public RocPioneerMapInfo[] PioneerMapList { get; protected set; }
        /// <summary>
        /// お金
        /// </summary>
        public RocMoneyInfo[] MoneyInfo { get; protected set; }
        /// <summary>
        /// 食料
        /// </summary>
        public RocFoodInfo[] FoodInfo { get; protected set; }
        /// <summary>
        /// メインクエスト進行状況
        /// </summary>
        public RocMapQuestInfo[] MapQuestList { get; protected set; }
        /// <summary>
        /// チケット
        /// </summary>
        public RocTicketInfo[] TicketList { get; protected set; }
        /// <summary>
        /// レシピ
        /// </summary>
        public RocRecipeInfo[] RecipeList { get; protected set; }
        /// <summary>
        /// 上限値
        /// </summary>
        public RocMaxInfo[] MaxList { get; protected set; }
        /// <summary>
        /// イベントポイント
        /// </summary>
        public RocEventPointInfo[] EventPointList { get; protected set; }
        /// <summary>
        /// 巨大樹ポイント
        /// </summary>
        public RocForestPointInfo[] ForestPointInfo { get; protected set; }

        /// <summary>
        /// Slot positions are fixed: 2 is UnitList, 3 WeaponList, 4 ItemList, 5 PioneerMapList, 6
        /// MoneyInfo, 7 FoodInfo, 8 MapQuestList, 9 TicketList, 10 RecipeList, 11 MaxList, 12
        /// EventPointList and 13 ForestPointInfo. Reordering any line breaks every later mapping.
        /// </summary>
        public void Parse(object[] obj)
        {
			ClassCode = System.Convert.ToInt32( obj[0] );
			// PresentIndex is a string here, decoded from UTF-8 bytes, whereas RocPresentLogInfo
			// reads its PresentIndex as an int. A slot that is not a byte[] makes GetString throw
			// ArgumentNullException.
			PresentIndex = System.Text.Encoding.UTF8.GetString( obj[1] as byte[] );
			// Each list slot is cast with as, so a slot holding anything other than object[]
			// reaches the helper as null.
			UnitList = MsgPackHelper.ParseArrayList<RocUnitInfo>( obj[2] as object[] );
			WeaponList = MsgPackHelper.ParseArrayList<RocWeaponInfo>( obj[3] as object[] );
			ItemList = MsgPackHelper.ParseArrayList<RocItemInfo>( obj[4] as object[] );
			PioneerMapList = MsgPackHelper.ParseArrayList<RocPioneerMapInfo>( obj[5] as object[] );
			MoneyInfo = MsgPackHelper.ParseArrayList<RocMoneyInfo>( obj[6] as object[] );
			FoodInfo = MsgPackHelper.ParseArrayList<RocFoodInfo>( obj[7] as object[] );
			MapQuestList = MsgPackHelper.ParseArrayList<RocMapQuestInfo>( obj[8] as object[] );
			TicketList = MsgPackHelper.ParseArrayList<RocTicketInfo>( obj[9] as object[] );
			RecipeList = MsgPackHelper.ParseArrayList<RocRecipeInfo>( obj[10] as object[] );
			MaxList = MsgPackHelper.ParseArrayList<RocMaxInfo>( obj[11] as object[] );
			EventPointList = MsgPackHelper.ParseArrayList<RocEventPointInfo>( obj[12] as object[] );
			ForestPointInfo = MsgPackHelper.ParseArrayList<RocForestPointInfo>( obj[13] as object[] );

        }
    }
}
