/*
 * Fills one shop entry's properties from a positional object array, reading fixed indexes 0 to 25
 * in order. Integers go through Convert.ToInt32, and three text fields are decoded from UTF-8 byte
 * arrays. The setters are protected, so outside code can only read the values. Until Parse runs,
 * every int property is 0 and every string property is null.
 */
using System;

namespace MIRORIA.Net
{
    public class RocPriceShopInfo : IMsgPack
    {
        /// <summary>
        /// Leaves every property at its default value; values are assigned only by Parse.
        /// </summary>
        public RocPriceShopInfo() { }

        public int ClassCode
        {
            get;
            protected set;
        }

        public int ShopItemId
        {
            get;
            protected set;
        }

        public int GetItemTemplateId00
        {
            get;
            protected set;
        }

        public int GetItemCount00
        {
            get;
            protected set;
        }

        public int GetItemTemplateId01
        {
            get;
            protected set;
        }

        public int GetItemCount01
        {
            get;
            protected set;
        }

        public int GetItemTemplateId02
        {
            get;
            protected set;
        }

        public int GetItemCount02
        {
            get;
            protected set;
        }

        public int GainItemTemplateId00
        {
            get;
            protected set;
        }

        public int GainItemCount00
        {
            get;
            protected set;
        }

        public int GainItemTemplateId01
        {
            get;
            protected set;
        }

        public int GainItemCount01
        {
            get;
            protected set;
        }

        public int Price
        {
            get;
            protected set;
        }

        public int FirstPrice
        {
            get;
            protected set;
        }

        public int NewEndDate
        {
            get;
            protected set;
        }

        public int SaleFlag
        {
            get;
            protected set;
        }

        public int StartDate
        {
            get;
            protected set;
        }

        public int EndDate
        {
            get;
            protected set;
        }

        public int ViewPriority
        {
            get;
            protected set;
        }

        public string Title
        {
            get;
            protected set;
        }

        public string Message
        {
            get;
            protected set;
        }

        public string Message2
        {
            get;
            protected set;
        }

        public int RestCount
        {
            get;
            protected set;
        }

        public int BuyCount
        {
            get;
            protected set;
        }

        public int FirstCount
        {
            get;
            protected set;
        }

        public int LimitLevel
        {
            get;
            protected set;
        }

        /// <summary>
        /// Expects at least 26 elements. A shorter array throws IndexOutOfRangeException partway
        /// through, leaving the earlier properties already assigned. A null element becomes 0
        /// through Convert.ToInt32, while a numeric value outside the int range throws
        /// OverflowException.
        /// </summary>
        public void Parse(object[] obj)
        {
            // The array carries no field names, so each property depends on its exact position,
            // and the reads must stay in this order.
            this.ClassCode = Convert.ToInt32(obj[0]);
            this.ShopItemId = Convert.ToInt32(obj[1]);
            // Indexes 2 to 7 hold three template id and count pairs, and indexes 8 to 11 hold two
            // more, with each count directly after its template id.
            this.GetItemTemplateId00 = Convert.ToInt32(obj[2]);
            this.GetItemCount00 = Convert.ToInt32(obj[3]);
            this.GetItemTemplateId01 = Convert.ToInt32(obj[4]);
            this.GetItemCount01 = Convert.ToInt32(obj[5]);
            this.GetItemTemplateId02 = Convert.ToInt32(obj[6]);
            this.GetItemCount02 = Convert.ToInt32(obj[7]);
            this.GainItemTemplateId00 = Convert.ToInt32(obj[8]);
            this.GainItemCount00 = Convert.ToInt32(obj[9]);
            this.GainItemTemplateId01 = Convert.ToInt32(obj[10]);
            this.GainItemCount01 = Convert.ToInt32(obj[11]);
            this.Price = Convert.ToInt32(obj[12]);
            this.FirstPrice = Convert.ToInt32(obj[13]);
            this.NewEndDate = Convert.ToInt32(obj[14]);
            this.SaleFlag = Convert.ToInt32(obj[15]);
            this.StartDate = Convert.ToInt32(obj[16]);
            this.EndDate = Convert.ToInt32(obj[17]);
            this.ViewPriority = Convert.ToInt32(obj[18]);
            // The as cast yields null for anything that is not a byte array, and UTF8.GetString
            // then throws ArgumentNullException. The three text fields must therefore arrive as
            // raw bytes, not as strings.
            this.Title = System.Text.Encoding.UTF8.GetString(obj[19] as byte[]);
            this.Message = System.Text.Encoding.UTF8.GetString(obj[20] as byte[]);
            this.Message2 = System.Text.Encoding.UTF8.GetString(obj[21] as byte[]);
            // The last four integers come after the strings, so inserting a field anywhere earlier
            // would shift all of these indexes.
            this.RestCount = Convert.ToInt32(obj[22]);
            this.BuyCount = Convert.ToInt32(obj[23]);
            this.FirstCount = Convert.ToInt32(obj[24]);
            this.LimitLevel = Convert.ToInt32(obj[25]);
        }
    }
}
