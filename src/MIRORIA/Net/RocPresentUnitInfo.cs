/*
 * Decodes a 24-slot unit record: ClassCode, then the same unit fields in the same order as
 * RocPioneerGachaInfo, minus its index, state, team, winner and probability slots. Every field
 * except UnitName goes through Convert.ToInt32, and UnitName is decoded from the UTF-8 bytes in
 * slot 3.
 */
using System;
using System.Text;

namespace MIRORIA.Net
{
    public class RocPresentUnitInfo : IMsgPack
    {
        /// <summary>
        /// The empty constructor leaves every int at 0 and UnitName null until Parse runs.
        /// </summary>
        public RocPresentUnitInfo()
        {
        }

        /// <summary>
        /// 構造体コード
        /// </summary>
        public int ClassCode { get; protected set; }
        /// <summary>
        /// 女神のステータスID
        /// </summary>
        public int UnitStatusId { get; protected set; }
        /// <summary>
        /// 女神の外見ID
        /// </summary>
        public int UnitLooksId { get; protected set; }
        /// <summary>
        /// 女神の名前
        /// </summary>
        public string UnitName { get; protected set; }
        /// <summary>
        /// レア度
        /// </summary>
        public int Rarity { get; protected set; }
        /// <summary>
        /// 成長タイプ
        /// </summary>
        public int StatusType { get; protected set; }
        /// <summary>
        /// レベル
        /// </summary>
        public int Level { get; protected set; }
        /// <summary>
        /// 経験値
        /// </summary>
        public int Exp { get; protected set; }
        /// <summary>
        /// 生命力
        /// </summary>
        public int Life { get; protected set; }
        /// <summary>
        /// 精神力
        /// </summary>
        public int Stamina { get; protected set; }
        /// <summary>
        /// 属性
        /// </summary>
        public int Attribute { get; protected set; }
        /// <summary>
        /// 人格
        /// </summary>
        public int Person { get; protected set; }
        /// <summary>
        /// 攻撃力
        /// </summary>
        public int Attack { get; protected set; }
        /// <summary>
        /// 防御力
        /// </summary>
        public int Defense { get; protected set; }
        /// <summary>
        /// 移動力
        /// </summary>
        public int Move { get; protected set; }
        /// <summary>
        /// 探索力
        /// </summary>
        public int Search { get; protected set; }
        /// <summary>
        /// 幸運
        /// </summary>
        public int Luck { get; protected set; }
        /// <summary>
        /// 合性
        /// </summary>
        public int Combination { get; protected set; }
        /// <summary>
        /// スキル1
        /// </summary>
        public int SkillId0 { get; protected set; }
        /// <summary>
        /// スキル2
        /// </summary>
        public int SkillId1 { get; protected set; }
        /// <summary>
        /// スキル3
        /// </summary>
        public int SkillId2 { get; protected set; }
        /// <summary>
        /// 防具1
        /// </summary>
        public int WeaponId0 { get; protected set; }
        /// <summary>
        /// 防具2
        /// </summary>
        public int WeaponId1 { get; protected set; }
        /// <summary>
        /// 防具3
        /// </summary>
        public int WeaponId2 { get; protected set; }

        /// <summary>
        /// Each shared unit field sits four slots earlier than in RocPioneerGachaInfo: UnitStatusId
        /// is slot 1 here versus 5 there, and Attack is 12 versus 16. An array shorter than 24
        /// elements throws IndexOutOfRangeException after the earlier properties are set.
        /// </summary>
        public void Parse(object[] obj)
        {
			// Convert.ToInt32 maps null to 0 and throws OverflowException for values beyond the
			// int range, such as an unsigned 2147483648.
			ClassCode = System.Convert.ToInt32( obj[0] );
			UnitStatusId = System.Convert.ToInt32( obj[1] );
			UnitLooksId = System.Convert.ToInt32( obj[2] );
			// The as-cast yields null for any slot that is not a byte[], and GetString then throws
			// ArgumentNullException; malformed bytes decode to U+FFFD rather than failing.
			UnitName = System.Text.Encoding.UTF8.GetString( obj[3] as byte[] );
			Rarity = System.Convert.ToInt32( obj[4] );
			StatusType = System.Convert.ToInt32( obj[5] );
			Level = System.Convert.ToInt32( obj[6] );
			Exp = System.Convert.ToInt32( obj[7] );
			Life = System.Convert.ToInt32( obj[8] );
			Stamina = System.Convert.ToInt32( obj[9] );
			// Attribute and Person are stored as raw integers with no range check.
			Attribute = System.Convert.ToInt32( obj[10] );
			Person = System.Convert.ToInt32( obj[11] );
			Attack = System.Convert.ToInt32( obj[12] );
			Defense = System.Convert.ToInt32( obj[13] );
			Move = System.Convert.ToInt32( obj[14] );
			Search = System.Convert.ToInt32( obj[15] );
			Luck = System.Convert.ToInt32( obj[16] );
			Combination = System.Convert.ToInt32( obj[17] );
			// Skill IDs take slots 18-20 and weapon IDs slots 21-23, with suffix 0 first in each
			// trio.
			SkillId0 = System.Convert.ToInt32( obj[18] );
			SkillId1 = System.Convert.ToInt32( obj[19] );
			SkillId2 = System.Convert.ToInt32( obj[20] );
			WeaponId0 = System.Convert.ToInt32( obj[21] );
			WeaponId1 = System.Convert.ToInt32( obj[22] );
			// Slot 23 is the last one read, so trailing elements are ignored.
			WeaponId2 = System.Convert.ToInt32( obj[23] );

        }
    }
}
