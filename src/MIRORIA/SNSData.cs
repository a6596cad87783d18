/*
 * Keeps SNS posting times and story playback flags that are saved through MsgPack. SNSData stores
 * the last post time for each SNSType and allows one post per shifted calendar day, subject to
 * server settings and player options. StoryPlayFlag keeps a list of story keys with no duplicates.
 */
using MIRORIA.Net;
using ElbeRix.Unity;
using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA
{
	/// <summary>
	/// SNSで投稿したときの時間記録
	/// </summary>
	public class SNSData : IMsgPackSerializable
	{
		/// <summary>投稿日時</summary>
		private ulong[] m_list;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SNSData()
		{
			// One slot per SNSType name, indexed by casting the enum, so the enum values must run
			// 0, 1, 2 and onward with no gaps.
			m_list = new ulong[Enum.GetNames(typeof(SNSType)).Length];
		}

		/// <summary>
		/// 時間記録を更新
		/// </summary>
		public void UpdateTime(SNSType type)
		{
			m_list[(int)type] = MCSystem.GetUnixServerTime();
		}

		/// <summary>
		/// SNSで投稿できるか
		/// </summary>
		/// <returns>投稿できればtrue</returns>
		public bool IsSNS(SNSType type)
		{
			RocSystemInfo info = NetCache.SharedInstance.Get(ServerClassCode.RocSystemInfo) as RocSystemInfo;

			if( info == null ) {
				return false;
			}

			if( type == SNSType.TWITTER ) {
				if( PlayerData.IsHideSNS() ) {
					return false;
				}
				if( ! info.IsPostMessageTwitter() ) {
					return false;
				}
			} else if( type == SNSType.Facebook ) {
				if( PlayerData.IsHideSNS() ) {
					return false;
				}
				if( ! info.IsPostMessageFacebook() ) {
					return false;
				}
			} else if( type == SNSType.APPREVIEW ) {
				if( PlayerData.IsHideReview() ) {
					return false;
				}
				if( info.Review != 0 ) {
					return false;
				}
			}

			DateTime dt_send = GetDateTimeJST( m_list[(int)type] );
			DateTime dt_now = GetDateTimeJST( MCSystem.GetUnixServerTime() );

			// A post is allowed once the shifted dates differ. A slot that has never been posted
			// holds 0, which maps to 1970-01-01.
			return dt_send.Date != dt_now.Date;
		}

		public DateTime GetDateTimeJST( ulong utc )
		{
			// The net shift is +18000 seconds (5 hours), so the date rolls over at 19:00 UTC.
			// Example: posts at 18:59 and 19:01 UTC on the same day fall on different shifted
			// dates.
			return (new DateTime(1970,1,1,0,0,0,0))
			       .AddSeconds( utc + 32400ul - 14400ul );
		}
		
		public object[] Pack()
		{
			return new object[] { 
				m_list
			};
		}
		public void Unpack(object[] list)
		{
			// Reads element 0 as the array written by Pack and converts each value back to ulong.
			// A shorter saved array leaves the remaining slots unchanged.
			object[] array = list[0] as object[];
			for( int i = 0; i < array.Length; ++ i ) {
				m_list[i] = (ulong)Convert.ChangeType( array[i], typeof(ulong) );
			}
		}
	}

	/// <summary>
	/// ストーリーの再生待ちシーンがセットされるフラグ
	/// </summary>
	public class StoryPlayFlag : IMsgPackSerializable
	{
		private List<string> list;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public StoryPlayFlag()
		{
			list = new List<string>();
		}

		public bool IsOn( string key )
		{
			return ( list.IndexOf( key ) == -1 ) ? false:true;
		}

		/// <param name="key">Storyファイル名</param>
		public void On( string key )
		{
			if( IsOn( key ) ) {
				return;
			}
			list.Add( key );
		}

		public object[] Pack()
		{
			List<object> lst = new List<object>();
			foreach( var s in list ) {
				lst.Add( s );
			}
			return lst.ToArray();
		}

		public void Unpack(object[] objs)
		{
			list.Clear();
			foreach( object obj in objs ) {
				// Pack writes strings, but Unpack expects each element as a UTF-8 byte array.
				list.Add( Encoding.UTF8.GetString( obj as byte[] ) );
			}
		}
	}
}
