/*
 * Holds one decoded record of eight integer fields, each copied by Parse from the same index of an
 * object array, 0 through 7. The array needs at least eight elements, or indexing throws
 * IndexOutOfRangeException.
 */
using System;

namespace MIRORIA.Net
{
    public class RocExpUnitInfo : IMsgPack
    {
    	public RocExpUnitInfo()
		{
		}
    
        public int ClassCode {
            get; 
            protected set;
        }
    
        public int UnitIndex {
            get;
            protected set;
        }
    
        public int UnitId {
            get;
            protected set;
        }
    
        public int State {
            get;
            protected set;
        }
    
        public int Level {
            get;
            protected set;
        }
    
        public int Exp {
            get;
            protected set;
        }
    
        public int AddExp {
            get;
            protected set;
        }
    
        /// <summary>
        /// This is stored as a raw int, so whatever integer the array carries is kept, not only 0
        /// or 1.
        /// </summary>
        public int IsLevelUp {
            get;
            protected set;
        }
    
        /// <summary>
        /// Fields are assigned one at a time, so an exception partway through leaves the earlier
        /// properties already updated and the later ones unchanged.
        /// </summary>
        public void Parse(object[] obj)
        {
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            this.UnitIndex = System.Convert.ToInt32(obj[1]);
            this.UnitId = System.Convert.ToInt32(obj[2]);
            this.State = System.Convert.ToInt32(obj[3]);
            this.Level = System.Convert.ToInt32(obj[4]);
            this.Exp = System.Convert.ToInt32(obj[5]);
            this.AddExp = System.Convert.ToInt32(obj[6]);
            this.IsLevelUp = System.Convert.ToInt32(obj[7]);
        }
    
    }
    
}
