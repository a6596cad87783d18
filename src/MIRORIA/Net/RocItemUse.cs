/*
 * Unpacks the result of an item use into five arrays after the header int. In slot order they are
 * items, units, food, forest and forest units, and MsgPackHelper builds each one.
 */
namespace MIRORIA.Net {
  public class RocItemUse : MIRORIA.Net.IMsgPack
  {
    public int ClassCode { get; protected set; }
    public MIRORIA.Net.RocItemInfo[] ItemList { get; protected set; }
    public MIRORIA.Net.RocUnitInfo[] UnitList { get; protected set; }
    public MIRORIA.Net.RocFoodInfo[] FoodInfo { get; protected set; }
    public MIRORIA.Net.RocForestInfo[] ForestInfo { get; protected set; }
    public MIRORIA.Net.RocForestUnitInfo[] ForestUnitList { get; protected set; }

    public RocItemUse()
    {
    }


    /// <summary>
    /// Every list slot is cast with as, so a slot that is not an object[] reaches the helper as
    /// null instead of throwing here. The arrays are filled in slot order 1 to 5.
    /// </summary>
    public void Parse(object[] obj)
    {
      ClassCode = System.Convert.ToInt32(obj[0]);
      this.ItemList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocItemInfo>(obj[1] as object[]);
      this.UnitList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocUnitInfo>(obj[2] as object[]);
      FoodInfo = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocFoodInfo>(obj[3] as object[]);
      ForestInfo = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocForestInfo>(obj[4] as object[]);
      ForestUnitList = MsgPackHelper.ParseArrayList<MIRORIA.Net.RocForestUnitInfo>(obj[5] as object[]);
      return;
    }

  }

}
