/*
 * Decodes one picture book record from ten int slots. After GetId come the get, sale and use
 * counts, then the same three counts again as cache values, then FirstGetTime and NewGetTime.
 */
namespace MIRORIA.Net {
  public class RocPictureBookInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int GetId { get; protected set; }
    public int GetCount { get; protected set; }
    public int SaleCount { get; protected set; }
    public int UseCount { get; protected set; }
    public int GetCountCache { get; protected set; }
    public int SaleCountCache { get; protected set; }
    public int UseCountCache { get; protected set; }
    public int FirstGetTime { get; protected set; }
    public int NewGetTime { get; protected set; }

    public RocPictureBookInfo()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      GetId = System.Convert.ToInt32(obj[1]);
      GetCount = System.Convert.ToInt32(obj[2]);
      SaleCount = System.Convert.ToInt32(obj[3]);
      UseCount = System.Convert.ToInt32(obj[4]);
      // Slots 5 to 7 repeat the get, sale, use order of slots 2 to 4, so keep the two triples
      // aligned when changing either.
      GetCountCache = System.Convert.ToInt32(obj[5]);
      SaleCountCache = System.Convert.ToInt32(obj[6]);
      UseCountCache = System.Convert.ToInt32(obj[7]);
      FirstGetTime = System.Convert.ToInt32(obj[8]);
      NewGetTime = System.Convert.ToInt32(obj[9]);
      return;
    }

  }

}
