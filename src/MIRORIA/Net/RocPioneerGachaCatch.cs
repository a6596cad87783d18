/*
 * Unpacks a gacha catch result. After the header int, five nested arrays follow in slots 1 to 5:
 * gacha info, units, presents, present units and items. MsgPackHelper builds each array from its
 * slot.
 */
namespace MIRORIA.Net {
  public class RocPioneerGachaCatch : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocPioneerGachaInfo[] PioneerGachaInfo { get; protected set; }
    public MIRORIA.Net.RocUnitInfo[] UnitList { get; protected set; }
    public MIRORIA.Net.RocPresentInfo[] PresentList { get; protected set; }
    public MIRORIA.Net.RocPresentUnitInfo[] PresentUnitList { get; protected set; }
    public MIRORIA.Net.RocItemInfo[] ItemList { get; protected set; }

    public RocPioneerGachaCatch()
    {
    }


    /// <summary>
    /// Each list slot is cast with as, so a slot that is not an object[] is passed to the helper as
    /// null. Arrays are assigned in slot order 1 to 5.
    /// </summary>
    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      PioneerGachaInfo = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocPioneerGachaInfo>(obj[1] as object[]);
      this.UnitList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocUnitInfo>(obj[2] as object[]);
      PresentList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocPresentInfo>(obj[3] as object[]);
      PresentUnitList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocPresentUnitInfo>(obj[4] as object[]);
      this.ItemList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocItemInfo>(obj[5] as object[]);
      return;
    }

  }

}
