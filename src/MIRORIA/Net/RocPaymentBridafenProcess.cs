/*
 * Defines two record types decoded from positional object arrays. RocBridafenPaymentEnd reads an
 * integer ClassCode at index 0 and then thirteen nested arrays at indices 1 to 13. It hands each
 * nested array to MsgPackHelper.ParseArrayList with a target element type, which yields typed
 * arrays of the other records, such as RocFoodInfo. RocBridafenPaymentStart reads one integer and
 * two UTF-8 strings. In both types, each property is tied to a fixed index, so reordering the
 * assignments shifts every later field.
 */
using System;
using System.Text;

namespace MIRORIA.Net
{
    public class RocBridafenPaymentEnd : IMsgPack
    {
    	public RocBridafenPaymentEnd()
		{
		}
    
        public int ClassCode {
            get; 
            protected set;
        }
    
        public RocPaymentShopInfo[] PaymentShopInfo {
            get;
            protected set;
        }
    
        public RocUnitInfo[] UnitList {
            get;
            protected set;
        }
    
        public RocWeaponInfo[] WeaponList {
            get;
            protected set;
        }
    
        public RocItemInfo[] ItemList {
            get;
            protected set;
        }
    
        public RocPioneerMapInfo[] PioneerMapList {
            get;
            protected set;
        }
    
        public RocMoneyInfo[] MoneyInfo {
            get;
            protected set;
        }
    
        public RocFoodInfo[] FoodInfo {
            get;
            protected set;
        }
    
        public RocMapQuestInfo[] MapQuestList {
            get;
            protected set;
        }
    
        public RocTicketInfo[] TicketList {
            get;
            protected set;
        }
    
        public RocRecipeInfo[] RecipeList {
            get;
            protected set;
        }
    
        public RocMaxInfo[] MaxList {
            get;
            protected set;
        }
    
        public RocPresentInfo[] PresentList {
            get;
            protected set;
        }
    
        public RocPresentUnitInfo[] PresentUnitList {
            get;
            protected set;
        }
    
        /// <summary>
        /// Index 0 holds the integer ClassCode, as it does in every Parse in these files, and the
        /// list positions follow the property order. Inserting a list in the middle would move
        /// every later index by one.
        /// </summary>
        public void Parse(object[] obj)
        {
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            // When the element is not an object array (for example, nil or a byte array), the as
            // cast gives null instead of throwing here, and that null is what ParseArrayList
            // receives.
            this.PaymentShopInfo = MsgPackHelper.ParseArrayList<RocPaymentShopInfo>(obj[1] as object[]);
            this.UnitList = MsgPackHelper.ParseArrayList<RocUnitInfo>(obj[2] as object[]);
            this.WeaponList = MsgPackHelper.ParseArrayList<RocWeaponInfo>(obj[3] as object[]);
            this.ItemList = MsgPackHelper.ParseArrayList<RocItemInfo>(obj[4] as object[]);
            this.PioneerMapList = MsgPackHelper.ParseArrayList<RocPioneerMapInfo>(obj[5] as object[]);
            this.MoneyInfo = MsgPackHelper.ParseArrayList<RocMoneyInfo>(obj[6] as object[]);
            // Even the food data arrives as an array of RocFoodInfo records rather than a single
            // record.
            this.FoodInfo = MsgPackHelper.ParseArrayList<RocFoodInfo>(obj[7] as object[]);
            this.MapQuestList = MsgPackHelper.ParseArrayList<RocMapQuestInfo>(obj[8] as object[]);
            this.TicketList = MsgPackHelper.ParseArrayList<RocTicketInfo>(obj[9] as object[]);
            this.RecipeList = MsgPackHelper.ParseArrayList<RocRecipeInfo>(obj[10] as object[]);
            this.MaxList = MsgPackHelper.ParseArrayList<RocMaxInfo>(obj[11] as object[]);
            this.PresentList = MsgPackHelper.ParseArrayList<RocPresentInfo>(obj[12] as object[]);
            this.PresentUnitList = MsgPackHelper.ParseArrayList<RocPresentUnitInfo>(obj[13] as object[]);
        }
    
    }
    
    
    /// <summary>
    /// Parse needs at least three elements: ClassCode at index 0 and the two UTF-8 strings at
    /// indices 1 and 2.
    /// </summary>
    public class RocBridafenPaymentStart : IMsgPack
    {
    	public RocBridafenPaymentStart()
		{
		}
    
        public int ClassCode {
            get; 
            protected set;
        }
    
        public string OrderId {
            get;
            protected set;
        }
    
        public string PaymentId {
            get;
            protected set;
        }
    
        public void Parse(object[] obj)
        {
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            // OrderId and PaymentId must arrive as byte arrays. A string or nil element makes the
            // as cast produce null, and GetString then throws ArgumentNullException after
            // ClassCode has already been set.
            this.OrderId = Encoding.UTF8.GetString(obj[1] as byte[]);
            this.PaymentId = Encoding.UTF8.GetString(obj[2] as byte[]);
        }
    
    }
    
}
