/*
 * Decodes one shop entry from a 21-slot array. Slots 2 to 7 hold three Get item template and count
 * pairs, and slots 8 to 11 hold two Gain pairs. Price, flags, the date range and display priority
 * follow. Title and Message are UTF-8 byte arrays at slots 18 and 19, and RestCount comes after
 * them at slot 20.
 */
using System.Text;

namespace MIRORIA.Net {
  public class RocPaymentInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int ShopItemId { get; protected set; }
    public int GetItemTemplateId00 { get; protected set; }
    public int GetItemCount00 { get; protected set; }
    public int GetItemTemplateId01 { get; protected set; }
    public int GetItemCount01 { get; protected set; }
    public int GetItemTemplateId02 { get; protected set; }
    public int GetItemCount02 { get; protected set; }
    public int GainItemTemplateId00 { get; protected set; }
    public int GainItemCount00 { get; protected set; }
    public int GainItemTemplateId01 { get; protected set; }
    public int GainItemCount01 { get; protected set; }
    public int Payment { get; protected set; }
    public int NewArrived { get; protected set; }
    public int SaleFlag { get; protected set; }
    public int StartDate { get; protected set; }
    public int EndDate { get; protected set; }
    public int ViewPriority { get; protected set; }
    public string Title { get; protected set; }
    public string Message { get; protected set; }
    public int RestCount { get; protected set; }

    public RocPaymentInfo()
    {
    }


    /// <summary>
    /// The ints up to slot 17 are set before the strings. When slot 18 is not a byte[] and
    /// GetString throws, everything up to ViewPriority is already filled, while Title, Message and
    /// RestCount keep their old values.
    /// </summary>
    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      ShopItemId = System.Convert.ToInt32(obj[1]);
      // Each template id slot is followed directly by its count slot, so pair 01 occupies slots 4
      // and 5 and pair 02 occupies slots 6 and 7.
      GetItemTemplateId00 = System.Convert.ToInt32(obj[2]);
      GetItemCount00 = System.Convert.ToInt32(obj[3]);
      GetItemTemplateId01 = System.Convert.ToInt32(obj[4]);
      GetItemCount01 = System.Convert.ToInt32(obj[5]);
      GetItemTemplateId02 = System.Convert.ToInt32(obj[6]);
      GetItemCount02 = System.Convert.ToInt32(obj[7]);
      GainItemTemplateId00 = System.Convert.ToInt32(obj[8]);
      GainItemCount00 = System.Convert.ToInt32(obj[9]);
      GainItemTemplateId01 = System.Convert.ToInt32(obj[10]);
      GainItemCount01 = System.Convert.ToInt32(obj[11]);
      Payment = System.Convert.ToInt32(obj[12]);
      NewArrived = System.Convert.ToInt32(obj[13]);
      SaleFlag = System.Convert.ToInt32(obj[14]);
      StartDate = System.Convert.ToInt32(obj[15]);
      EndDate = System.Convert.ToInt32(obj[16]);
      ViewPriority = System.Convert.ToInt32(obj[17]);
      Title = Encoding.UTF8.GetString(obj[18] as byte[]);
      Message = Encoding.UTF8.GetString(obj[19] as byte[]);
      RestCount = System.Convert.ToInt32(obj[20]);
      return;
    }

  }

}
