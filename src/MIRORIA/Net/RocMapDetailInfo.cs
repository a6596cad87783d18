/*
 * Copies two ints, ClassCode and MapId, from the first two slots of the array, converting each
 * with Convert.ToInt32.
 */
namespace MIRORIA.Net {
  public class RocMapDetailInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int MapId { get; protected set; }

    public RocMapDetailInfo()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      MapId = System.Convert.ToInt32(obj[1]);
      return;
    }

  }

}
