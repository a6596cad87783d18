// Stand-in for UnityEngine.Transform: the hierarchy (parent, children, Find by name or path,
// enumeration) and local/world position, rotation and scale. Setting parent keeps the world pose,
// as in Unity, and changes what is active in the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		protected Transform() { }

		#region hierarchy

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent( value, true ); }
		}

		/// <summary>Reparents; with worldPositionStays the world pose is kept, else the local one.</summary>
		internal void SetParent( Transform value, bool worldPositionStays )
		{
			if( ReferenceEquals( value, null ) || value.m_Destroyed ) value = null;
			if( ReferenceEquals( value, m_Parent ) ) return;
			for( Transform p = value; p != null; p = p.m_Parent )
			{
				if( ReferenceEquals( p, this ) )
				{
					Debug.LogError( "Can't make '" + name + "' a child of its own descendant." );
					return;
				}
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if( m_Parent != null ) m_Parent.m_Children.Remove( this );
			m_Parent = value;
			if( value != null ) value.m_Children.Add( this );
			else m_GameObject.m_Prefab = false;
			if( worldPositionStays )
			{
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				m_LocalScale = new Vector3( Div( scale.x, ps.x ), Div( scale.y, ps.y ), Div( scale.z, ps.z ) );
			}
			Engine.RefreshActive( m_GameObject );
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while( t.m_Parent != null ) t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException in this stub, while
		/// Unity throws a UnityException.
		/// </summary>
		public Transform GetChild( int index ) { return m_Children[index]; }

		/// <summary>A direct child by name, or a path "a/b/c" down from here; inactive ones too.</summary>
		public Transform Find( string name )
		{
			Transform t = this;
			foreach( string part in name.Split( '/' ) )
			{
				if( part.Length == 0 ) continue;
				Transform next = null;
				foreach( Transform child in t.m_Children )
				{
					if( child.name == part )
					{
						next = child;
						break;
					}
				}
				if( next == null ) return null;
				t = next;
			}
			return t;
		}

		/// <summary>Over a copy of the children, so the loop body may reparent or destroy them.</summary>
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		#endregion

		#region pose

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler( value ); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint( m_LocalPosition ); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint( value ); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse( m_Parent.rotation ) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler( value ); } }

		public Vector3 lossyScale
		{
			// Multiplies each axis of the parent's scale into the local scale and ignores
			// rotation, so under a rotated, non-uniformly scaled parent this stub gives a
			// different value from Unity, which works rotation into lossyScale.
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale( m_Parent.lossyScale, m_LocalScale ); }
		}

		public Vector3 TransformPoint( Vector3 p )
		{
			Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale( m_LocalScale, p );
			return m_Parent == null ? v : m_Parent.TransformPoint( v );
		}

		public Vector3 InverseTransformPoint( Vector3 p )
		{
			if( m_Parent != null ) p = m_Parent.InverseTransformPoint( p );
			p = Quaternion.Inverse( m_LocalRotation ) * ( p - m_LocalPosition );
			return new Vector3( Div( p.x, m_LocalScale.x ), Div( p.y, m_LocalScale.y ), Div( p.z, m_LocalScale.z ) );
		}

		static float Div( float a, float b ) { return b == 0 ? 0 : a / b; }

		/// <summary>The local pose of another transform (Instantiate).</summary>
		internal void CopyPose( Transform src )
		{
			m_LocalPosition = src.m_LocalPosition;
			m_LocalRotation = src.m_LocalRotation;
			m_LocalScale = src.m_LocalScale;
		}

		#endregion
	}
}
