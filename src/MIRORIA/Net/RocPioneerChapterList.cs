/*
 * Converts slot 0 to ClassCode and builds the RocPioneerChapterInfo array from slot 1 through
 * MsgPackHelper, which receives null for a non-array slot.
 */
namespace MIRORIA.Net {
  public class RocPioneerChapterList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocPioneerChapterInfo[] ChapterList { get; protected set; }

    public RocPioneerChapterList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      ChapterList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocPioneerChapterInfo>(obj[1] as object[]);
      return;
    }

  }

}
