/*
 * Holds one decoded record of five integers that Parse copies from array positions 0 to 4. The
 * protected setters leave Parse and subclasses as the only writers.
 */
using System;

namespace MIRORIA.Net 
{
    public class RocFoodInfo : IMsgPack
    {
        public RocFoodInfo()
		{
		}
    
        public int ClassCode {
            get; 
            protected set;
        }
    
        public int AddFood {
            get;
            protected set;
        }
    
        public int TotalFood {
            get;
            protected set;
        }
    
        public int FoodMax {
            get;
            protected set;
        }
    
        public int HealingFoodTime {
            get;
            protected set;
        }
    
        /// <summary>
        /// Convert.ToInt32 rounds a floating-point element to the nearest integer, with ties going
        /// to the even number, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public void Parse(object[] obj)
        {
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            this.AddFood = System.Convert.ToInt32(obj[1]);
            this.TotalFood = System.Convert.ToInt32(obj[2]);
            this.FoodMax = System.Convert.ToInt32(obj[3]);
            this.HealingFoodTime = System.Convert.ToInt32(obj[4]);
        }
    
    }
    
}
