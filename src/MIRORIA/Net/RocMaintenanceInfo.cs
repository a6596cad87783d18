/*
 * Reads a maintenance notice. Slots 0 to 2 give three ints, and Title and Message are decoded from
 * UTF-8 byte arrays in slots 3 and 4.
 */
using System.Text;

namespace MIRORIA.Net {
  public class RocMaintenanceInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int StartTime { get; protected set; }
    public int EndTime { get; protected set; }
    public string Title { get; protected set; }
    public string Message { get; protected set; }

    public RocMaintenanceInfo()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      StartTime = System.Convert.ToInt32(obj[1]);
      EndTime = System.Convert.ToInt32(obj[2]);
      // If slot 3 or 4 is not a byte[], the as cast yields null and Encoding.UTF8.GetString throws
      // ArgumentNullException.
      Title = Encoding.UTF8.GetString(obj[3] as byte[]);
      Message = Encoding.UTF8.GetString(obj[4] as byte[]);
      return;
    }

  }

}
