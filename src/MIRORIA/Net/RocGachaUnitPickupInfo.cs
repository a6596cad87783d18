/*
 * Maps a 26-slot positional array onto a pickup unit's stats, one int per slot in declared order.
 * Every slot passes through Convert.ToInt32. A null slot becomes 0, a double is rounded to the
 * nearest even integer (2.5 becomes 2), and a value outside the int range throws
 * OverflowException. Slots 4 to 19 hold the stats as base and Max pairs, followed by three skill
 * ids and three weapon ids.
 */
namespace MIRORIA.Net {
  public class RocGachaUnitPickupInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int GachaId { get; protected set; }
    public int Rarity { get; protected set; }
    public int UnitLooksId { get; protected set; }
    public int Stamina { get; protected set; }
    public int StaminaMax { get; protected set; }
    public int Move { get; protected set; }
    public int MoveMax { get; protected set; }
    public int Combination { get; protected set; }
    public int CombinationMax { get; protected set; }
    public int Life { get; protected set; }
    public int LifeMax { get; protected set; }
    public int Attack { get; protected set; }
    public int AttackMax { get; protected set; }
    public int Defense { get; protected set; }
    public int DefenseMax { get; protected set; }
    public int Search { get; protected set; }
    public int SearchMax { get; protected set; }
    public int Luck { get; protected set; }
    public int LuckMax { get; protected set; }
    public int SkillId0 { get; protected set; }
    public int SkillId1 { get; protected set; }
    public int SkillId2 { get; protected set; }
    public int WeaponId0 { get; protected set; }
    public int WeaponId1 { get; protected set; }
    public int WeaponId2 { get; protected set; }

    public RocGachaUnitPickupInfo()
    {
    }


    /// <summary>
    /// Properties are assigned one at a time. If the conversion of slot 12 throws, ClassCode
    /// through LifeMax already hold the new values while Attack onward keep their previous ones.
    /// </summary>
    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      GachaId = System.Convert.ToInt32(obj[1]);
      Rarity = System.Convert.ToInt32(obj[2]);
      UnitLooksId = System.Convert.ToInt32(obj[3]);
      Stamina = System.Convert.ToInt32(obj[4]);
      StaminaMax = System.Convert.ToInt32(obj[5]);
      Move = System.Convert.ToInt32(obj[6]);
      MoveMax = System.Convert.ToInt32(obj[7]);
      Combination = System.Convert.ToInt32(obj[8]);
      CombinationMax = System.Convert.ToInt32(obj[9]);
      Life = System.Convert.ToInt32(obj[10]);
      LifeMax = System.Convert.ToInt32(obj[11]);
      Attack = System.Convert.ToInt32(obj[12]);
      AttackMax = System.Convert.ToInt32(obj[13]);
      Defense = System.Convert.ToInt32(obj[14]);
      DefenseMax = System.Convert.ToInt32(obj[15]);
      Search = System.Convert.ToInt32(obj[16]);
      SearchMax = System.Convert.ToInt32(obj[17]);
      Luck = System.Convert.ToInt32(obj[18]);
      LuckMax = System.Convert.ToInt32(obj[19]);
      // Slots 20 to 22 fill SkillId0 to SkillId2, and slots 23 to 25 fill WeaponId0 to WeaponId2.
      // An array shorter than 26 throws IndexOutOfRangeException at its first missing index, after
      // the earlier slots are already set.
      SkillId0 = System.Convert.ToInt32(obj[20]);
      SkillId1 = System.Convert.ToInt32(obj[21]);
      SkillId2 = System.Convert.ToInt32(obj[22]);
      WeaponId0 = System.Convert.ToInt32(obj[23]);
      WeaponId1 = System.Convert.ToInt32(obj[24]);
      WeaponId2 = System.Convert.ToInt32(obj[25]);
      return;
    }

  }

}
