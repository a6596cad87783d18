/*
 * Decodes the login reply into nine ints taken from slots 0 to 8 in order. They are the header,
 * PlayerId, IsCreatePlayer, ServerTime and five flag values, each kept as a raw int rather than a
 * bool.
 */
namespace MIRORIA.Net {
  public class RocLoginPlayer : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int PlayerId { get; protected set; }
    public int IsCreatePlayer { get; protected set; }
    public int ServerTime { get; protected set; }
    public int InviteFlag { get; protected set; }
    public int SnsFlag { get; protected set; }
    public int ReviewFlag { get; protected set; }
    public int CrossPromotionFlag { get; protected set; }
    public int PresentCodeFlag { get; protected set; }

    public RocLoginPlayer()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      PlayerId = System.Convert.ToInt32(obj[1]);
      IsCreatePlayer = System.Convert.ToInt32(obj[2]);
      // ServerTime is stored as a 32-bit int, so the slot must fit in Int32. A larger unsigned
      // value makes Convert.ToInt32 throw OverflowException.
      ServerTime = System.Convert.ToInt32(obj[3]);
      InviteFlag = System.Convert.ToInt32(obj[4]);
      SnsFlag = System.Convert.ToInt32(obj[5]);
      ReviewFlag = System.Convert.ToInt32(obj[6]);
      CrossPromotionFlag = System.Convert.ToInt32(obj[7]);
      PresentCodeFlag = System.Convert.ToInt32(obj[8]);
      return;
    }

  }

}
