/*
 * Converts slot 0 to an int and builds the RocPioneerBattleInfo array from slot 1 with
 * MsgPackHelper. A slot 1 that is not an object[] becomes null.
 */
namespace MIRORIA.Net {
  public class RocPioneerBattleInfoList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocPioneerBattleInfo[] BattleInfoList { get; protected set; }

    public RocPioneerBattleInfoList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      BattleInfoList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocPioneerBattleInfo>(obj[1] as object[]);
      return;
    }

  }

}
