// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object compares
// equal to null (and is false as a bool), as in Unity; Destroy takes effect at the end of the frame.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId = 1;

		int m_InstanceId = s_NextId++;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

		static bool IsNull( Object o ) { return ReferenceEquals( o, null ) || o.m_Destroyed; }

		public static bool operator ==( Object x, Object y )
		{
			bool xNull = IsNull( x ), yNull = IsNull( y );
			if( xNull || yNull ) return xNull && yNull;
			return ReferenceEquals( x, y );
		}

		public static bool operator !=( Object x, Object y ) { return !( x == y ); }
		public static implicit operator bool( Object o ) { return !IsNull( o ); }

		public override bool Equals( object other )
		{
			if( other != null && !( other is Object ) ) return false;
			return this == (Object)other;
		}
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy( Object obj ) { Destroy( obj, 0 ); }
		public static void Destroy( Object obj, float t ) { if( !IsNull( obj ) ) Engine.QueueDestroy( obj, t ); }
		public static void DestroyObject( Object obj ) { Destroy( obj, 0 ); }
		public static void DestroyObject( Object obj, float t ) { Destroy( obj, t ); }

		public static void DontDestroyOnLoad( Object target )
		{
			GameObject go = target as GameObject ?? ( target is Component ? ( (Component)target ).gameObject : null );
			if( go != null ) go.m_KeepOnLoad = true;
		}

		public static Object Instantiate( Object original ) { return Cloner.Instantiate( original ); }

		/// <summary>Assets get a shallow copy; GameObjects and components are cloned as a tree.</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceId = s_NextId++;
			return copy;
		}
	}
}
