/*
 * Converts slot 0 to an int. MsgPackHelper builds the RocGachaUnitPickupInfo array from slot 1, or
 * receives null when slot 1 is not an object[].
 */
namespace MIRORIA.Net {
  public class RocGachaUnitPickupList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocGachaUnitPickupInfo[] GachaUnitPickupList { get; protected set; }

    public RocGachaUnitPickupList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      GachaUnitPickupList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocGachaUnitPickupInfo>(obj[1] as object[]);
      return;
    }

  }

}
