/*
 * Holds one decoded record of seven positional fields, filled by Parse from an object array in a
 * fixed order: integers at positions 0, 1, 2, 5 and 6, and UTF-8 byte arrays at 3 and 4. The
 * setters are protected, so only Parse or a subclass can change the values.
 */
using System;
using System.Text;

namespace MIRORIA.Net
{
    public class RocEmergencyMaintenanceInfo : IMsgPack
    {
    	public RocEmergencyMaintenanceInfo()
		{
		}
    
        public int ClassCode {
            get; 
            protected set;
        }
    
        public int StartTime {
            get;
            protected set;
        }
    
        public int EndTime {
            get;
            protected set;
        }
    
        public string Title {
            get;
            protected set;
        }
    
        public string Message {
            get;
            protected set;
        }
    
        public int Id {
            get;
            protected set;
        }
    
        public int RedisplayTime {
            get;
            protected set;
        }
    
        public void Parse(object[] obj)
        {
            // Convert.ToInt32 returns 0 for a null element and throws OverflowException for a
            // value outside the int range, such as 3000000000.
            this.ClassCode = System.Convert.ToInt32(obj[0]);
            this.StartTime = System.Convert.ToInt32(obj[1]);
            this.EndTime = System.Convert.ToInt32(obj[2]);
            // If this element is not a byte array, the as cast yields null and GetString throws
            // ArgumentNullException, so Title and Message are never left null by a Parse that
            // succeeds.
            this.Title = Encoding.UTF8.GetString(obj[3] as byte[]);
            this.Message = Encoding.UTF8.GetString(obj[4] as byte[]);
            this.Id = System.Convert.ToInt32(obj[5]);
            this.RedisplayTime = System.Convert.ToInt32(obj[6]);
        }
    
    }
    
}
