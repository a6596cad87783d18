/*
 * Reads slot 0 as an int. Slot 1 is cast to object[] and handed to MsgPackHelper, which builds the
 * RocFriendInfo array.
 */
namespace MIRORIA.Net {
  public class RocFriendList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocFriendInfo[] FriendList { get; protected set; }

    public RocFriendList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      FriendList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocFriendInfo>(obj[1] as object[]);
      return;
    }

  }

}
