/*
 * Holds one record of a unit with its stats, skills and equipment IDs, decoded from a positional
 * object array of 29 slots. Parse fills every property in slot order: every slot except one goes
 * through Convert.ToInt32, and slot 7 is decoded from UTF-8 bytes into UnitName. The setters are
 * protected, so outside code can only read the values; before Parse runs, each int reads 0 and
 * UnitName is null.
 */
using System;
using System.Text;

namespace MIRORIA.Net
{
    public class RocPioneerGachaInfo : IMsgPack
    {
        /// <summary>
        /// The empty constructor leaves every property at its default, so an instance can be
        /// created first and filled later through Parse.
        /// </summary>
        public RocPioneerGachaInfo()
        {
        }

        /// <summary>
        /// 构造体コード
        /// </summary>
        public int ClassCode { get; protected set; }
        /// <summary>
        /// 索引番号
        /// </summary>
        public int PioneerGachaIndex { get; protected set; }
        /// <summary>
        /// 状態
        /// </summary>
        public int State { get; protected set; }
        /// <summary>
        /// チーム番号
        /// </summary>
        public int TeamNumber { get; protected set; }
        /// <summary>
        /// ラストまで生存したか02?  状態が回収終了の場合
        /// </summary>
        public int IsWinner { get; protected set; }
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
        /// 入手確率
        /// </summary>
        public int GetProbability { get; protected set; }

        /// <summary>
        /// The slot indexes are the wire layout: each index feeds exactly one property, so adding
        /// or moving a field shifts every later slot. An array with fewer than 29 elements throws
        /// IndexOutOfRangeException partway through, after the earlier properties are already
        /// assigned.
        /// </summary>
        public void Parse(object[] obj)
        {
			// Convert.ToInt32 maps a null slot to 0, accepts boxed numerics and numeric strings,
			// and throws OverflowException outside the int range, for example an unsigned
			// 3000000000.
			ClassCode = System.Convert.ToInt32( obj[0] );
			PioneerGachaIndex = System.Convert.ToInt32( obj[1] );
			State = System.Convert.ToInt32( obj[2] );
			TeamNumber = System.Convert.ToInt32( obj[3] );
			// The flag is kept as the raw integer; nothing here restricts it to 0 or 1.
			IsWinner = System.Convert.ToInt32( obj[4] );
			UnitStatusId = System.Convert.ToInt32( obj[5] );
			UnitLooksId = System.Convert.ToInt32( obj[6] );
			// The as-cast turns any slot that is not a byte[], a string included, into null, and
			// Encoding.UTF8.GetString then throws ArgumentNullException; malformed UTF-8 bytes
			// become U+FFFD instead of failing.
			UnitName = System.Text.Encoding.UTF8.GetString( obj[7] as byte[] );
			Rarity = System.Convert.ToInt32( obj[8] );
			StatusType = System.Convert.ToInt32( obj[9] );
			Level = System.Convert.ToInt32( obj[10] );
			Exp = System.Convert.ToInt32( obj[11] );
			Life = System.Convert.ToInt32( obj[12] );
			Stamina = System.Convert.ToInt32( obj[13] );
			Attribute = System.Convert.ToInt32( obj[14] );
			Person = System.Convert.ToInt32( obj[15] );
			Attack = System.Convert.ToInt32( obj[16] );
			Defense = System.Convert.ToInt32( obj[17] );
			Move = System.Convert.ToInt32( obj[18] );
			Search = System.Convert.ToInt32( obj[19] );
			Luck = System.Convert.ToInt32( obj[20] );
			Combination = System.Convert.ToInt32( obj[21] );
			// Skills occupy slots 22-24 and weapons slots 25-27, and suffix 0 takes the lowest
			// slot of each trio.
			SkillId0 = System.Convert.ToInt32( obj[22] );
			SkillId1 = System.Convert.ToInt32( obj[23] );
			SkillId2 = System.Convert.ToInt32( obj[24] );
			WeaponId0 = System.Convert.ToInt32( obj[25] );
			WeaponId1 = System.Convert.ToInt32( obj[26] );
			WeaponId2 = System.Convert.ToInt32( obj[27] );
			// Slot 28 is the last one read, so any trailing elements are ignored.
			GetProbability = System.Convert.ToInt32( obj[28] );

        }
    }
}
