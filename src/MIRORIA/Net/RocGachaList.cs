/*
 * Takes slot 0 as an int and passes slot 1 to MsgPackHelper to build the RocGachaInfo array. When
 * slot 1 is not an object[], the helper receives null.
 */
namespace MIRORIA.Net {
  public class RocGachaList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocGachaInfo[] GachaList { get; protected set; }

    public RocGachaList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      GachaList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocGachaInfo>(obj[1] as object[]);
      return;
    }

  }

}
