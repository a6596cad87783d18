/*
 * Fills one friend record from a four-slot positional object array. Slots 0, 2 and 3 become ints
 * through Convert.ToInt32, and slot 1 is decoded from UTF-8 bytes into TargetOpenId. An array
 * shorter than four slots throws IndexOutOfRangeException.
 */
using System.Text;

namespace MIRORIA.Net {
  public class RocFriendInfo : MIRORIA.Net.IMsgPack
  {
    public int State { get; protected set; }
    public string TargetOpenId { get; protected set; }
    public int TargetPlayerId { get; protected set; }
    public int UnitedDatetime { get; protected set; }

    public RocFriendInfo()
    {
    }


    public void Parse(object[] obj)
    {
      State = System.Convert.ToInt32(obj[0]);
      TargetOpenId = Encoding.UTF8.GetString(obj[1] as byte[]);
      TargetPlayerId = System.Convert.ToInt32(obj[2]);
      UnitedDatetime = System.Convert.ToInt32(obj[3]);
      return;
    }

  }

}
