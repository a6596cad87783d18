/*
 * Reads one activated skill entry from seven int slots. After the header come team number, unit
 * index, skill id, skill count, weapon id and skill number, in that order.
 */
namespace MIRORIA.Net {
  public class RocPioneerActivateSkillInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int TeamNumber { get; protected set; }
    public int UnitIndex { get; protected set; }
    public int SkillId { get; protected set; }
    public int SkillCount { get; protected set; }
    public int WeaponId { get; protected set; }
    public int SkillNo { get; protected set; }

    public RocPioneerActivateSkillInfo()
    {
    }


    /// <summary>
    /// Convert.ToInt32 also parses numeric strings found in a slot, but a non-numeric string throws
    /// FormatException.
    /// </summary>
    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      TeamNumber = System.Convert.ToInt32(obj[1]);
      UnitIndex = System.Convert.ToInt32(obj[2]);
      SkillId = System.Convert.ToInt32(obj[3]);
      SkillCount = System.Convert.ToInt32(obj[4]);
      WeaponId = System.Convert.ToInt32(obj[5]);
      SkillNo = System.Convert.ToInt32(obj[6]);
      return;
    }

  }

}
