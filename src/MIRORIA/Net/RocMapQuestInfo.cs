/*
 * Decodes one quest group entry. Slots 1 to 3 give index, id and step, slots 4 to 8 give five
 * separate clear flags, and slot 9 gives LastTime, all as ints.
 */
namespace MIRORIA.Net {
  public class RocMapQuestInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int QuestGroupIndex { get; protected set; }
    public int QuestGroupId { get; protected set; }
    public int Step { get; protected set; }
    public int ClearFlag0 { get; protected set; }
    public int ClearFlag1 { get; protected set; }
    public int ClearFlag2 { get; protected set; }
    public int ClearFlag3 { get; protected set; }
    public int ClearFlag4 { get; protected set; }
    public int LastTime { get; protected set; }

    public RocMapQuestInfo()
    {
    }


    /// <summary>
    /// Slots are read strictly by position. An array with more than ten elements is accepted and
    /// the extra elements are ignored, while a shorter one throws IndexOutOfRangeException.
    /// </summary>
    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      QuestGroupIndex = System.Convert.ToInt32(obj[1]);
      QuestGroupId = System.Convert.ToInt32(obj[2]);
      Step = System.Convert.ToInt32(obj[3]);
      ClearFlag0 = System.Convert.ToInt32(obj[4]);
      ClearFlag1 = System.Convert.ToInt32(obj[5]);
      ClearFlag2 = System.Convert.ToInt32(obj[6]);
      ClearFlag3 = System.Convert.ToInt32(obj[7]);
      ClearFlag4 = System.Convert.ToInt32(obj[8]);
      LastTime = System.Convert.ToInt32(obj[9]);
      return;
    }

  }

}
