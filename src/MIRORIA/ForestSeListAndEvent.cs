/*
 * Holds the forest sound clips and plays them with simple repeat throttling. ForestEvent is an
 * immutable record pairing an EventType with an untyped parameter.
 */
using System;

using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using Ionic.Zlib;

namespace MIRORIA
{
	/*
	 *	フォレスト用データ管理系
	 */
	[System.Serializable]
	public class ForestSeList {
		public AudioClip getTap;
		public AudioClip get;
		public AudioClip getMgPointUp;
		public AudioClip getDisable;
	
		public void PlayGet() {
			#region preventing chatter
			// Playback is skipped if less than half the get clip's length has passed since the
			// last play. PlayMgPointUp uses the same window with its own timestamp.
			if( lastPlayTimeGet + get.length * 0.5f > RealTime.time )
			{
				return;
			}
			#endregion
			
			NGUITools.PlaySound(get);
			lastPlayTimeGet = RealTime.time;
		}
		
		
		public void PlayMgPointUp() {
			#region preventing chatter
			if( lastPlayTimeMgPointUp + get.length * 0.5f > RealTime.time )
			{
				return;
			}
			#endregion
			
			NGUITools.PlaySound(getMgPointUp);
			lastPlayTimeMgPointUp = RealTime.time;
		}
		
		float lastPlayTimeGet;
		float lastPlayTimeMgPointUp;
	}

    public class ForestEvent
    {

        public enum EventType
        {
            /// <summary>
            /// With None at -1, Levelup and GetUnit take 0 and 1.
            /// </summary>
            None = -1,
            Levelup,
            GetUnit,
        }

        public ForestEvent(EventType type, object param)
        {
            Type = type;
            Param = param;
        }

        public EventType Type
        {
            get;
            private set;
        }

        public object Param
        {
            get;
            private set;
        }
        
    }
	
}
