/*
 * Reads the header int from slot 0 and builds the RocItemInfo array from slot 1 through
 * MsgPackHelper. A slot 1 that is not an object[] reaches the helper as null.
 */
namespace MIRORIA.Net {
  public class RocItemList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocItemInfo[] ItemList { get; protected set; }

    public RocItemList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      this.ItemList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocItemInfo>(obj[1] as object[]);
      return;
    }

  }

}
