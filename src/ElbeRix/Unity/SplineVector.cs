/*
 * Smooths a polyline by fitting cubic splines to x and y separately against a shared parameter:
 * the cumulative chord length scaled to the range 0 to 1. Make copies the points into arrays,
 * maketable2 builds that parameter and asks maketable for each axis's second-derivative table, and
 * Spline2 evaluates both axes at evenly spaced parameter values.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElbeRix.Unity
{
	//  スプラインでベクターを補完するやつ
	public class SplineVector
	{
		//  制御点から補完点を返す関数
		public static List<Vector2> Make( List<Vector2> src, int div )
		{
			// With fewer than three points the same list object is returned, not a copy.
			if ( src.Count < 3 )
			{
				return src;
			}

			int i;
			float[] p = new float[ src.Count ];
			float[] a = new float[ src.Count ];
			float[] b = new float[ src.Count ];
			float[] x = new float[ src.Count ];
			float[] y = new float[ src.Count ];
			for ( i=0; i<src.Count; i++ )
			{
				x[i] = src[i].x;
				y[i] = src[i].y;
			}

			List<Vector2> buf = new List<Vector2>();
			//  テーブル作成2
			maketable2( p, x, y, a, b );
			//  補間 
			for ( i=0; i <= src.Count *div; i++ )
			{
				buf.Add( Spline2( ( float )i / ( float )( src.Count * div ), p, x, y, a, b  ) ); 
			}

			return buf;
		}

		//  テーブル作成関数 2
		private static void maketable2( float[] p , float[] x, float[] y, float[] a, float[] b ) 
		{ 
			int n = x.Length; 

			p[0] = 0;
			int i;
		for ( i = 1 ; i<n ; i++ ) 
		{ 
			float buf_x = x[i] - x[i - 1]; 
			float buf_y = y[i] - y[i - 1]; 
			p[i] = p[i - 1] + Mathf.Sqrt( buf_x * buf_x + buf_y * buf_y ); 
		} 
		
		for ( i = 1 ; i < n ; i++ ) 
		{ 
			// p[n-1] is the total length and is divided last, so each earlier entry is still
			// divided by the unscaled total.
			p[i] /= p[n - 1]; 
		} 
		
		maketable( p, x, a ); 
		maketable( p, y, b ); 
		} 

		//  テーブル作成関数 
		private static void maketable( float[] x, float[] y, float[] z ) 
		{ 
			int n = x.Length; 

			float[] h = new float[ n ];
			float[] b = new float[ n ];
			
			// Zero end values give the natural boundary condition; the forward loop eliminates the
			// tridiagonal system and the backward loop substitutes back.
			z[0] = z[ n - 1 ] = 0;

			int i;
			for ( i = 0 ; i < n - 1 ; i++ ) 
			{ 
				h[i] = x[i + 1] - x[i]; 
				b[i + 1] = ( y[i + 1] - y[i] ) / h[i]; 
			} 
			
			z[1] = b[2] - b[1] - h[0] * z[0]; 
			b[1] = 2 * ( x[2] - x[0] ); 
			
			for ( i = 1 ; i < n - 2 ; i++ ) 
			{ 
				float hh = h[i] / b[i]; 
				z[i + 1] = b[i + 2] - b[i + 1] - z[i] * hh; 
				b[i + 1] = 2 * ( x[i + 2] - x[i] ) - h[i] * hh; 
			} 
			
			z[ n - 2] -= h[ n - 2] * z[ n - 1]; 
			
			for ( i = n - 2 ; i > 0 ; i-- ) 
			{ 
				z[i] = ( z[i] - h[i] * z[i + 1] ) / b[i]; 
			} 
		} 

		//  スプライン曲線の計算関数 2
		private static Vector2 Spline2( float t, float[] p, float[] x, float[] y, float[] a, float[] b )
		{
			Vector2 ret = Vector2.zero;
			ret.x = spline( t, p, x, a ); 
			ret.y = spline( t, p, y, b ); 

			return ret;
		}

		//  スプライン曲線の計算関数 
		private static float spline( float t, float[] x, float[] y, float[] z ) 
		{ 
			int n = x.Length; 
			int i = 0, j = n - 1, k; 
			
			// Binary search finds the first knot not below t, then the step back makes i the start
			// of the segment holding t.
			while ( i<j ) 
			{ 
				k = ( i + j ) / 2;
				if ( x[k] < t )
				{
					i = k + 1;
				}
				else
				{
					j = k;
				}
			} 
			
			if ( i > 0 ) 
			{ 
				i--;
			}

			float h = x[i + 1] - x[i]; 
			float d = t - x[i]; 
			float ret = ( ( ( z[i + 1] - z[i] ) * d / h + z[i] * 3 ) * d + ( ( y[i + 1] - y[i] ) / h - ( z[i] * 2 + z[i + 1] ) * h ) ) * d + y[i];
			return ret;
		} 
	}
}
