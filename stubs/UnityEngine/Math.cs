// Stand-in for the Unity engine's math value types (Vector2/3/4, Quaternion, Color, Color32, Rect,
// Bounds, Ray) and the Mathf and Random helpers: plain C# with Unity's conventions (left-handed,
// rotations applied Z, then X, then Y; angles in degrees).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float x, float y ) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2( 0, 0 ); } }

		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y ); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public Vector2 normalized { get { Vector2 v = this; v.Normalize(); return v; } }

		public void Normalize()
		{
			float m = magnitude;
			if( m > 1e-5f ) { x /= m; y /= m; } else { x = 0; y = 0; }
		}

		public static float Distance( Vector2 a, Vector2 b ) { return ( a - b ).magnitude; }
		public static float Dot( Vector2 a, Vector2 b ) { return a.x * b.x + a.y * b.y; }

		public static Vector2 operator +( Vector2 a, Vector2 b ) { return new Vector2( a.x + b.x, a.y + b.y ); }
		public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
		public static Vector2 operator -( Vector2 a ) { return new Vector2( -a.x, -a.y ); }
		public static Vector2 operator *( Vector2 a, float d ) { return new Vector2( a.x * d, a.y * d ); }
		public static Vector2 operator *( float d, Vector2 a ) { return new Vector2( a.x * d, a.y * d ); }
		public static Vector2 operator /( Vector2 a, float d ) { return new Vector2( a.x / d, a.y / d ); }
		public static bool operator ==( Vector2 a, Vector2 b ) { return ( a - b ).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=( Vector2 a, Vector2 b ) { return !( a == b ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0 ); }
		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }

		public override bool Equals( object other ) { return other is Vector2 && x.Equals( ( (Vector2)other ).x ) && y.Equals( ( (Vector2)other ).y ); }
		public override int GetHashCode() { return x.GetHashCode() ^ ( y.GetHashCode() << 2 ); }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1})", x, y ); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
		public Vector3( float x, float y ) { this.x = x; this.y = y; this.z = 0; }

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }

		/// <summary>
		/// Any index other than 0 or 1 reads z, and the setter writes z; Unity's Vector3 indexer
		/// throws IndexOutOfRangeException for an index outside 0 to 2.
		/// </summary>
		public float this[int index]
		{
			get { return index == 0 ? x : ( index == 1 ? y : z ); }
			set { if( index == 0 ) x = value; else if( index == 1 ) y = value; else z = value; }
		}

		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { Vector3 v = this; v.Normalize(); return v; } }

		public void Normalize()
		{
			float m = magnitude;
			if( m > 1e-5f ) { x /= m; y /= m; z /= m; } else { x = 0; y = 0; z = 0; }
		}

		public static Vector3 Cross( Vector3 a, Vector3 b ) { return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x ); }
		public static Vector3 Scale( Vector3 a, Vector3 b ) { return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }
		public static Vector3 Min( Vector3 a, Vector3 b ) { return new Vector3( Math.Min( a.x, b.x ), Math.Min( a.y, b.y ), Math.Min( a.z, b.z ) ); }
		public static Vector3 Max( Vector3 a, Vector3 b ) { return new Vector3( Math.Max( a.x, b.x ), Math.Max( a.y, b.y ), Math.Max( a.z, b.z ) ); }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }
		public static bool operator ==( Vector3 a, Vector3 b ) { return ( a - b ).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }

		public override bool Equals( object other ) { return other is Vector3 && x.Equals( ( (Vector3)other ).x ) && y.Equals( ( (Vector3)other ).y ) && z.Equals( ( (Vector3)other ).z ); }
		public override int GetHashCode() { return x.GetHashCode() ^ ( y.GetHashCode() << 2 ) ^ ( z.GetHashCode() >> 2 ); }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1}, {2:F1})", x, y, z ); }
	}

	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Vector4 zero { get { return new Vector4( 0, 0, 0, 0 ); } }

		/// <summary>
		/// This comparison is exact here, while Unity's Vector4 == counts two vectors as equal when
		/// the squared length of their difference is below about 1e-10, as Vector2 and Vector3 do
		/// above.
		/// </summary>
		public static bool operator ==( Vector4 a, Vector4 b ) { return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w; }
		public static bool operator !=( Vector4 a, Vector4 b ) { return !( a == b ); }
		public override bool Equals( object other ) { return other is Vector4 && this == (Vector4)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ ( y.GetHashCode() << 2 ) ^ ( z.GetHashCode() >> 2 ) ^ ( w.GetHashCode() >> 1 ); }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w ); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		/// <summary>Z first, then X, then Y, as Unity does.</summary>
		public static Quaternion Euler( float x, float y, float z )
		{
			float hx = x * Mathf.Deg2Rad * 0.5f, hy = y * Mathf.Deg2Rad * 0.5f, hz = z * Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion( (float)Math.Sin( hx ), 0, 0, (float)Math.Cos( hx ) );
			Quaternion qy = new Quaternion( 0, (float)Math.Sin( hy ), 0, (float)Math.Cos( hy ) );
			Quaternion qz = new Quaternion( 0, 0, (float)Math.Sin( hz ), (float)Math.Cos( hz ) );
			return qy * qx * qz;
		}

		public static Quaternion Euler( Vector3 euler ) { return Euler( euler.x, euler.y, euler.z ); }

		public Vector3 eulerAngles
		{
			get
			{
				float r12 = 2 * ( y * z - w * x );
				float ex = (float)Math.Asin( Mathf.Clamp( -r12, -1, 1 ) );
				float ey = (float)Math.Atan2( 2 * ( x * z + w * y ), 1 - 2 * ( x * x + y * y ) );
				float ez = (float)Math.Atan2( 2 * ( x * y + w * z ), 1 - 2 * ( x * x + z * z ) );
				return new Vector3( Mathf.Repeat( ex * Mathf.Rad2Deg, 360 ), Mathf.Repeat( ey * Mathf.Rad2Deg, 360 ), Mathf.Repeat( ez * Mathf.Rad2Deg, 360 ) );
			}
		}

		public static Quaternion Inverse( Quaternion q )
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if( n <= 0 ) return identity;
			return new Quaternion( -q.x / n, -q.y / n, -q.z / n, q.w / n );
		}

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			// v + 2w(u x v) + 2u x (u x v), u the vector part
			Vector3 u = new Vector3( q.x, q.y, q.z );
			Vector3 t = Vector3.Cross( u, v ) * 2;
			return v + t * q.w + Vector3.Cross( u, t );
		}

		public static bool operator ==( Quaternion a, Quaternion b ) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w > 0.999999f; }
		public static bool operator !=( Quaternion a, Quaternion b ) { return !( a == b ); }
		public override bool Equals( object other ) { return other is Quaternion && x.Equals( ( (Quaternion)other ).x ) && y.Equals( ( (Quaternion)other ).y ) && z.Equals( ( (Quaternion)other ).z ) && w.Equals( ( (Quaternion)other ).w ); }
		public override int GetHashCode() { return x.GetHashCode() ^ ( y.GetHashCode() << 2 ) ^ ( z.GetHashCode() >> 2 ) ^ ( w.GetHashCode() >> 1 ); }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w ); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color( float r, float g, float b ) { this.r = r; this.g = g; this.b = b; this.a = 1; }

		public static Color black { get { return new Color( 0, 0, 0, 1 ); } }
		public static Color white { get { return new Color( 1, 1, 1, 1 ); } }
		public static Color gray { get { return new Color( 0.5f, 0.5f, 0.5f, 1 ); } }
		public static Color grey { get { return new Color( 0.5f, 0.5f, 0.5f, 1 ); } }
		public static Color red { get { return new Color( 1, 0, 0, 1 ); } }
		public static Color green { get { return new Color( 0, 1, 0, 1 ); } }

		public static Color Lerp( Color a, Color b, float t )
		{
			t = Mathf.Clamp01( t );
			return new Color( a.r + ( b.r - a.r ) * t, a.g + ( b.g - a.g ) * t, a.b + ( b.b - a.b ) * t, a.a + ( b.a - a.a ) * t );
		}

		public static Color operator +( Color x, Color y ) { return new Color( x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a ); }
		public static Color operator -( Color x, Color y ) { return new Color( x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a ); }
		public static Color operator *( Color x, Color y ) { return new Color( x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a ); }
		public static Color operator *( Color x, float d ) { return new Color( x.r * d, x.g * d, x.b * d, x.a * d ); }
		public static Color operator *( float d, Color x ) { return new Color( x.r * d, x.g * d, x.b * d, x.a * d ); }
		public static Color operator /( Color x, float d ) { return new Color( x.r / d, x.g / d, x.b / d, x.a / d ); }
		/// <summary>
		/// All four channels are compared exactly here, while Unity's Color == goes through Vector4
		/// and so allows the same small difference.
		/// </summary>
		public static bool operator ==( Color x, Color y ) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=( Color x, Color y ) { return !( x == y ); }
		public static implicit operator Color32( Color c )
		{
			// The byte cast truncates, so a channel of 0.5 becomes 127 here, where Unity rounds
			// 127.5 and gives 128.
			return new Color32( (byte)( Mathf.Clamp01( c.r ) * 255 ), (byte)( Mathf.Clamp01( c.g ) * 255 ), (byte)( Mathf.Clamp01( c.b ) * 255 ), (byte)( Mathf.Clamp01( c.a ) * 255 ) );
		}
		public static implicit operator Color( Color32 c ) { return new Color( c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f ); }

		public override bool Equals( object other ) { return other is Color && this == (Color)other; }
		public override int GetHashCode() { return r.GetHashCode() ^ ( g.GetHashCode() << 2 ) ^ ( b.GetHashCode() >> 2 ) ^ ( a.GetHashCode() >> 1 ); }
		public override string ToString() { return string.Format( "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a ); }
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32( byte r, byte g, byte b, byte a ) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public override string ToString() { return string.Format( "RGBA({0}, {1}, {2}, {3})", r, g, b, a ); }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect( float left, float top, float width, float height ) { x = left; y = top; this.width = width; this.height = height; }

		public float xMin { get { return x; } set { width += x - value; x = value; } }
		public float yMin { get { return y; } set { height += y - value; y = value; } }
		public float xMax { get { return x + width; } set { width = value - x; } }
		public float yMax { get { return y + height; } set { height = value - y; } }
		public Vector2 center { get { return new Vector2( x + width / 2, y + height / 2 ); } }

		public void Set( float left, float top, float width, float height ) { x = left; y = top; this.width = width; this.height = height; }
		public bool Contains( Vector2 p ) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }

		public static bool operator ==( Rect a, Rect b ) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=( Rect a, Rect b ) { return !( a == b ); }
		public override bool Equals( object other ) { return other is Rect && this == (Rect)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ ( width.GetHashCode() << 2 ) ^ ( y.GetHashCode() >> 2 ) ^ ( height.GetHashCode() >> 1 ); }
		public override string ToString() { return string.Format( "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height ); }
	}

	public struct Ray
	{
		Vector3 m_Direction;

		public Ray( Vector3 origin, Vector3 direction ) { this.origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin { get; set; }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
	}

	public struct Bounds
	{
		public Bounds( Vector3 center, Vector3 size ) { this.center = center; extents = size * 0.5f; }

		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
		public Vector3 size { get { return extents * 2; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Contains( Vector3 p )
		{
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}

		/// <summary>Slab test; distance is where the ray enters the box (0 when it starts inside).</summary>
		public bool IntersectRay( Ray ray, out float distance )
		{
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
			distance = 0;
			for( int i = 0; i < 3; i++ )
			{
				if( Math.Abs( d[i] ) < 1e-8f )
				{
					if( o[i] < lo[i] || o[i] > hi[i] ) return false;
					continue;
				}
				float t1 = ( lo[i] - o[i] ) / d[i], t2 = ( hi[i] - o[i] ) / d[i];
				if( t1 > t2 ) { float t = t1; t1 = t2; t2 = t; }
				tMin = Math.Max( tMin, t1 );
				tMax = Math.Min( tMax, t2 );
				if( tMin > tMax ) return false;
			}
			if( tMax < 0 ) return false;
			distance = Math.Max( tMin, 0 );
			return true;
		}

		public override string ToString() { return string.Format( "Center: {0}, Extents: {1}", center, extents ); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs( float f ) { return Math.Abs( f ); }
		public static int Abs( int v ) { return Math.Abs( v ); }
		public static float Min( float a, float b ) { return a < b ? a : b; }
		public static int Min( int a, int b ) { return a < b ? a : b; }
		public static float Clamp( float v, float min, float max ) { return v < min ? min : ( v > max ? max : v ); }
		public static int Clamp( int v, int min, int max ) { return v < min ? min : ( v > max ? max : v ); }
		public static float Clamp01( float v ) { return v < 0 ? 0 : ( v > 1 ? 1 : v ); }
		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp01( t ); }
		public static float Sqrt( float f ) { return (float)Math.Sqrt( f ); }
		public static float Pow( float f, float p ) { return (float)Math.Pow( f, p ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Floor( float f ) { return (float)Math.Floor( f ); }
		public static float Sign( float f ) { return f >= 0 ? 1 : -1; }
		/// <summary>
		/// The result is not clamped here, while Unity clamps it to the range 0 to length.
		/// </summary>
		public static float Repeat( float t, float length ) { return t - Floor( t / length ) * length; }
	}

	public static class Random
	{
		static readonly System.Random s_Random = new System.Random();

		/// <summary>Integers: max exclusive (max itself when min == max); floats: both ends inclusive.</summary>
		public static int Range( int min, int max ) { return max <= min ? min : s_Random.Next( min, max ); }
		public static float Range( float min, float max ) { return min + (float)s_Random.NextDouble() * ( max - min ); }
	}
}
