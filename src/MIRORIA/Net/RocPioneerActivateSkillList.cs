/*
 * Takes slot 0 as an int and lets MsgPackHelper build the RocPioneerActivateSkillInfo array from
 * slot 1. A slot 1 that is not an object[] arrives as null.
 */
namespace MIRORIA.Net {
  public class RocPioneerActivateSkillList : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocPioneerActivateSkillInfo[] ActivateSkillList { get; protected set; }

    public RocPioneerActivateSkillList()
    {
    }


    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      ActivateSkillList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocPioneerActivateSkillInfo>(obj[1] as object[]);
      return;
    }

  }

}
