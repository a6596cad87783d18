/*
 * Decodes a team evaluation. Slots 0 to 5 give the header, team number and four rank ints. Slot 6
 * is a nested array that MsgPackHelper turns into RocPioneerEvaluationReward entries.
 */
namespace MIRORIA.Net {
  public class RocPioneerEvaluationInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int TeamNumber { get; protected set; }
    public int RankAll { get; protected set; }
    public int RankBattle { get; protected set; }
    public int RankSearch { get; protected set; }
    public int RankSkill { get; protected set; }
    public MIRORIA.Net.RocPioneerEvaluationReward[] PioneerEvaluationReward { get; protected set; }

    public RocPioneerEvaluationInfo()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      TeamNumber = System.Convert.ToInt32(obj[1]);
      RankAll = System.Convert.ToInt32(obj[2]);
      RankBattle = System.Convert.ToInt32(obj[3]);
      RankSearch = System.Convert.ToInt32(obj[4]);
      RankSkill = System.Convert.ToInt32(obj[5]);
      // The rewards are parsed last, so a failure here leaves all the rank values already set.
      PioneerEvaluationReward = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocPioneerEvaluationReward>(obj[6] as object[]);
      return;
    }

  }

}
