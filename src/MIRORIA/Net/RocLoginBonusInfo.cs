/*
 * Holds login bonus numbers decoded from a nine-slot array. Slots 1 to 4 carry the current table
 * number, index, beginner number and return number. Slots 5 to 8 carry the next values of the same
 * four, in matching order.
 */
namespace MIRORIA.Net {
  public class RocLoginBonusInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int LoginBonusTableNo { get; protected set; }
    public int LoginBonusIndex { get; protected set; }
    public int BeginnerBonusNo { get; protected set; }
    public int ReturnBonusNo { get; protected set; }
    public int NextLoginBonusTableNo { get; protected set; }
    public int NextLoginBonusIndex { get; protected set; }
    public int NextBeginnerBonusNo { get; protected set; }
    public int NextReturnBonusNo { get; protected set; }

    public RocLoginBonusInfo()
    {
    }


    /// <summary>
    /// A null slot converts to 0 through Convert.ToInt32. A value beyond the int range throws
    /// OverflowException, which leaves the properties after that slot unchanged.
    /// </summary>
    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      LoginBonusTableNo = System.Convert.ToInt32(obj[1]);
      LoginBonusIndex = System.Convert.ToInt32(obj[2]);
      BeginnerBonusNo = System.Convert.ToInt32(obj[3]);
      ReturnBonusNo = System.Convert.ToInt32(obj[4]);
      NextLoginBonusTableNo = System.Convert.ToInt32(obj[5]);
      NextLoginBonusIndex = System.Convert.ToInt32(obj[6]);
      NextBeginnerBonusNo = System.Convert.ToInt32(obj[7]);
      NextReturnBonusNo = System.Convert.ToInt32(obj[8]);
      return;
    }

  }

}
