/*
 * Decodes a battle entry from five int slots: the header, team number, chapter index, enemy id and
 * Type. Type is kept as the raw int, with no mapping applied here.
 */
namespace MIRORIA.Net {
  public class RocPioneerBattleInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int TeamNumber { get; protected set; }
    public int ChapterIndex { get; protected set; }
    public int EnemyId { get; protected set; }
    public int Type { get; protected set; }

    public RocPioneerBattleInfo()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      TeamNumber = System.Convert.ToInt32(obj[1]);
      ChapterIndex = System.Convert.ToInt32(obj[2]);
      EnemyId = System.Convert.ToInt32(obj[3]);
      Type = System.Convert.ToInt32(obj[4]);
      return;
    }

  }

}
