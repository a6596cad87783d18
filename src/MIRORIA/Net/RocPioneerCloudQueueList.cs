/*
 * Takes slot 0 as an int and lets MsgPackHelper build the RocPioneerCloudQueueInfo array from slot
 * 1. A slot 1 that is not an object[] arrives as null.
 */
namespace MIRORIA.Net {
  public class RocPioneerCloudQueueList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocPioneerCloudQueueInfo[] CloudQueueList { get; protected set; }

    public RocPioneerCloudQueueList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      CloudQueueList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocPioneerCloudQueueInfo>(obj[1] as object[]);
      return;
    }

  }

}
