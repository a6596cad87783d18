/*
 * Unpacks four ints from slots 0 to 3: the header, a template id, the amount added and the total.
 * TotalCount is taken as sent, and nothing here adds AddCount to it.
 */
namespace MIRORIA.Net {
  public class RocMaxInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int TemplateId { get; protected set; }
    public int AddCount { get; protected set; }
    public int TotalCount { get; protected set; }

    public RocMaxInfo()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      TemplateId = System.Convert.ToInt32(obj[1]);
      AddCount = System.Convert.ToInt32(obj[2]);
      TotalCount = System.Convert.ToInt32(obj[3]);
      return;
    }

  }

}
