/*
 * Holds one battle log line decoded from nine int slots. After the header come team, chapter, turn
 * count, the team and enemy attack values, CureValue, LogType and IsFirstAttack.
 */
namespace MIRORIA.Net {
  public class RocPioneerBattleLogInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int TeamNumber { get; protected set; }
    public int ChapterIndex { get; protected set; }
    public int TurnCount { get; protected set; }
    public int TeamAttack { get; protected set; }
    public int EnemyAttack { get; protected set; }
    public int CureValue { get; protected set; }
    public int LogType { get; protected set; }
    public int IsFirstAttack { get; protected set; }

    public RocPioneerBattleLogInfo()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      TeamNumber = System.Convert.ToInt32(obj[1]);
      ChapterIndex = System.Convert.ToInt32(obj[2]);
      TurnCount = System.Convert.ToInt32(obj[3]);
      TeamAttack = System.Convert.ToInt32(obj[4]);
      EnemyAttack = System.Convert.ToInt32(obj[5]);
      CureValue = System.Convert.ToInt32(obj[6]);
      LogType = System.Convert.ToInt32(obj[7]);
      // IsFirstAttack is stored as the raw int from slot 8, not as a bool. Any nonzero value is
      // kept as sent.
      IsFirstAttack = System.Convert.ToInt32(obj[8]);
      return;
    }

  }

}
