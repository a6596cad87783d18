/*
 * Reads one evaluation reward from seven int slots. After the header come item index, template id,
 * item count, added count, sale count and sale money.
 */
namespace MIRORIA.Net {
  public class RocPioneerEvaluationReward : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int ItemIndex { get; protected set; }
    public int ItemTemplateId { get; protected set; }
    public int ItemCount { get; protected set; }
    public int AddItemCount { get; protected set; }
    public int SaleCount { get; protected set; }
    public int SaleMoney { get; protected set; }

    public RocPioneerEvaluationReward()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      ItemIndex = System.Convert.ToInt32(obj[1]);
      ItemTemplateId = System.Convert.ToInt32(obj[2]);
      ItemCount = System.Convert.ToInt32(obj[3]);
      // AddItemCount, SaleCount and SaleMoney are copied as sent. None of them is derived from
      // ItemCount here.
      AddItemCount = System.Convert.ToInt32(obj[4]);
      SaleCount = System.Convert.ToInt32(obj[5]);
      SaleMoney = System.Convert.ToInt32(obj[6]);
      return;
    }

  }

}
