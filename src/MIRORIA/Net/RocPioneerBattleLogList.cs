/*
 * Reads the header int from slot 0 and hands slot 1, cast to object[], to MsgPackHelper to build
 * the RocPioneerBattleLogInfo array.
 */
namespace MIRORIA.Net {
  public class RocPioneerBattleLogList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocPioneerBattleLogInfo[] BattleLogList { get; protected set; }

    public RocPioneerBattleLogList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      BattleLogList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocPioneerBattleLogInfo>(obj[1] as object[]);
      return;
    }

  }

}
