/*
 * Reads the header, AddMoney, TotalMoney and SkillAddCount from slots 0 to 3 as ints. TotalMoney
 * comes straight from the array and is not computed from AddMoney.
 */
namespace MIRORIA.Net {
  public class RocMoneyInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int AddMoney { get; protected set; }
    public int TotalMoney { get; protected set; }
    public int SkillAddCount { get; protected set; }

    public RocMoneyInfo()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      AddMoney = System.Convert.ToInt32(obj[1]);
      TotalMoney = System.Convert.ToInt32(obj[2]);
      SkillAddCount = System.Convert.ToInt32(obj[3]);
      return;
    }

  }

}
