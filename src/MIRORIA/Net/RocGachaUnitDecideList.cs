/*
 * Converts slot 0 to ClassCode, then lets MsgPackHelper turn slot 1 into RocGachaUnitDecideInfo
 * entries. The as cast hands the helper null when slot 1 is not an object array.
 */
namespace MIRORIA.Net {
  public class RocGachaUnitDecideList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocGachaUnitDecideInfo[] GachaUnitDecideList { get; protected set; }

    public RocGachaUnitDecideList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      GachaUnitDecideList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocGachaUnitDecideInfo>(obj[1] as object[]);
      return;
    }

  }

}
