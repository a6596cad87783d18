/*
 * Decodes one chapter entry from seven int slots. After the header come team number, chapter
 * index, chapter id, start and end dates, and RouteRatio.
 */
namespace MIRORIA.Net {
  public class RocPioneerChapterInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int TeamNumber { get; protected set; }
    public int ChapterIndex { get; protected set; }
    public int ChapterId { get; protected set; }
    public int StartDate { get; protected set; }
    public int EndDate { get; protected set; }
    public int RouteRatio { get; protected set; }

    public RocPioneerChapterInfo()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      TeamNumber = System.Convert.ToInt32(obj[1]);
      ChapterIndex = System.Convert.ToInt32(obj[2]);
      ChapterId = System.Convert.ToInt32(obj[3]);
      // StartDate and EndDate are copied as raw ints from slots 4 and 5, and no ordering between
      // them is checked here.
      StartDate = System.Convert.ToInt32(obj[4]);
      EndDate = System.Convert.ToInt32(obj[5]);
      RouteRatio = System.Convert.ToInt32(obj[6]);
      return;
    }

  }

}
