/*
 * Converts slot 0 to ClassCode and builds the RocPictureBookInfo array from slot 1 through
 * MsgPackHelper, which receives null if the slot is not an object[].
 */
namespace MIRORIA.Net {
  public class RocPictureBookList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocPictureBookInfo[] PictureBookList { get; protected set; }

    public RocPictureBookList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      this.PictureBookList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocPictureBookInfo>(obj[1] as object[]);
      return;
    }

  }

}
