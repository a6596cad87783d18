/*
 * Reads one queue entry from six int slots: the header, queue index, map template id, team number,
 * start date and landmark index. A null slot converts to 0.
 */
namespace MIRORIA.Net {
  public class RocPioneerCloudQueueInfo : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public int QueueIndex { get; protected set; }
    public int MapTemplateId { get; protected set; }
    public int TeamNumber { get; protected set; }
    public int StartDate { get; protected set; }
    public int LandmarkIndex { get; protected set; }

    public RocPioneerCloudQueueInfo()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      QueueIndex = System.Convert.ToInt32(obj[1]);
      MapTemplateId = System.Convert.ToInt32(obj[2]);
      TeamNumber = System.Convert.ToInt32(obj[3]);
      StartDate = System.Convert.ToInt32(obj[4]);
      LandmarkIndex = System.Convert.ToInt32(obj[5]);
      return;
    }

  }

}
