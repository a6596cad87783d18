/*
 * Converts slot 0 to an int and builds the RocMapQuestInfo array from slot 1 with MsgPackHelper. A
 * slot 1 that is not an object[] becomes null.
 */
namespace MIRORIA.Net {
  public class RocMapQuestList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocMapQuestInfo[] MapQuestList { get; protected set; }

    public RocMapQuestList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      this.MapQuestList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocMapQuestInfo>(obj[1] as object[]);
      return;
    }

  }

}
