// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// AsyncOperation, and the scheduler the frame loop runs. A step yields null (next frame),
// WaitForSeconds (game time), WaitForEndOfFrame, a Coroutine (resumes as soon as it ends), a WWW or
// an AsyncOperation (until done); anything else waits a frame. A coroutine dies with its
// MonoBehaviour, or when its GameObject is deactivated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds( float seconds ) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		// what the last step waits for
		internal int m_ResumeFrame;
		internal float m_ResumeTime;
		internal bool m_EndOfFrame;
		internal object m_Until;

		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start( MonoBehaviour owner, IEnumerator routine, string methodName )
		{
			if( routine == null ) return null;
			if( owner.m_Destroyed || !owner.gameObject.activeInHierarchy )
			{
				Debug.LogError( "Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!" );
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Running.Add( co );
			Step( co );
			return co;
		}

		/// <summary>All of the owner's coroutines, or those started by that method name.</summary>
		internal static void Stop( MonoBehaviour owner, string methodName )
		{
			foreach( Coroutine co in s_Running.ToArray() )
			{
				if( ReferenceEquals( co.m_Owner, owner ) && ( methodName == null || co.m_MethodName == methodName ) )
				{
					co.m_Done = true;
					s_Running.Remove( co );
				}
			}
		}

		internal static void Clear() { s_Running.Clear(); }

		/// <summary>The frame loop's pass: after Update (endOfFrame false) and at the end of the frame.</summary>
		internal static void Run( bool endOfFrame )
		{
			foreach( Coroutine co in s_Running.ToArray() )
			{
				if( !co.m_Done && co.m_EndOfFrame == endOfFrame && IsDue( co ) ) Step( co );
			}
		}

		static bool IsDue( Coroutine co )
		{
			if( co.m_Until is Coroutine ) return false;	// resumed by Finish
			if( co.m_Until is WWW ) return ( (WWW)co.m_Until ).isDoneOrDisposed;
			if( co.m_Until is AsyncOperation ) return ( (AsyncOperation)co.m_Until ).isDone;
			return Time.frameCount >= co.m_ResumeFrame && Time.time >= co.m_ResumeTime;
		}

		static void Step( Coroutine co )
		{
			object yielded;
			try
			{
				if( !co.m_Routine.MoveNext() )
				{
					Finish( co );
					return;
				}
				yielded = co.m_Routine.Current;
			}
			catch( Exception e )
			{
				Debug.LogException( e );
				Finish( co );
				return;
			}
			if( co.m_Done ) return;	// stopped from inside its own step
			co.m_Until = null;
			co.m_EndOfFrame = false;
			co.m_ResumeFrame = Time.frameCount + 1;
			co.m_ResumeTime = 0;
			if( yielded is WaitForSeconds )
			{
				co.m_ResumeTime = Time.time + ( (WaitForSeconds)yielded ).m_Seconds;
			}
			else if( yielded is WaitForEndOfFrame )
			{
				co.m_EndOfFrame = true;
				co.m_ResumeFrame = Time.frameCount;
			}
			else if( yielded is Coroutine && !( (Coroutine)yielded ).m_Done )
			{
				co.m_Until = yielded;
				( (Coroutine)yielded ).m_Waiters.Add( co );
			}
			else if( yielded is WWW || yielded is AsyncOperation )
			{
				co.m_Until = yielded;
			}
		}

		/// <summary>Ended: whoever waits on it goes on in the same frame.</summary>
		static void Finish( Coroutine co )
		{
			co.m_Done = true;
			s_Running.Remove( co );
			foreach( Coroutine waiter in co.m_Waiters.ToArray() )
			{
				if( !waiter.m_Done && ReferenceEquals( waiter.m_Until, co ) ) Step( waiter );
			}
			co.m_Waiters.Clear();
		}
	}
}
