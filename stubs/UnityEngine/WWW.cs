// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through HttpClient, finishing in the
// background (isDone, progress as the body arrives), file:// URLs read from disk. error is null on
// a 2xx answer, else "<code> <reason>" or the transport's message; texture is a blank Texture2D.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
		static readonly List<WWW> s_InFlight = new List<WWW>();

		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		volatile bool m_Disposed;
		float m_Progress;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		Texture2D m_Texture;

		public WWW( string url ) : this( url, null, (Hashtable)null ) { }
		public WWW( string url, byte[] postData ) : this( url, postData, (Hashtable)null ) { }
		public WWW( string url, WWWForm form ) : this( url, form.data, form.headers ) { }

		/// <summary>A POST when postData is given (form content type unless the headers say otherwise), else a GET.</summary>
		public WWW( string url, byte[] postData, Hashtable headers )
		{
			this.url = url;
			if( url.StartsWith( "file://", StringComparison.OrdinalIgnoreCase ) )
			{
				ReadFile( new Uri( url ).LocalPath );
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage( postData == null ? HttpMethod.Get : HttpMethod.Post, url );
			if( postData != null )
			{
				request.Content = new ByteArrayContent( postData );
				request.Content.Headers.TryAddWithoutValidation( "Content-Type", "application/x-www-form-urlencoded" );
			}
			if( headers != null )
			{
				foreach( DictionaryEntry h in headers )
				{
					string key = h.Key.ToString(), value = h.Value == null ? "" : h.Value.ToString();
					if( request.Content != null && key.StartsWith( "Content-", StringComparison.OrdinalIgnoreCase ) )
					{
						request.Content.Headers.Remove( key );
						request.Content.Headers.TryAddWithoutValidation( key, value );
					}
					else request.Headers.TryAddWithoutValidation( key, value );
				}
			}
			lock( s_InFlight ) s_InFlight.Add( this );
			Task.Run( () => Send( request ) );
		}

		/// <summary>Requests not done yet (the frame loop keeps game time to the real clock while there are any).</summary>
		internal static int InFlight { get { lock( s_InFlight ) return s_InFlight.Count; } }

		internal static void AbortAll()
		{
			WWW[] all;
			lock( s_InFlight ) all = s_InFlight.ToArray();
			foreach( WWW w in all ) w.Dispose();
		}

		async Task Send( HttpRequestMessage request )
		{
			try
			{
				using( HttpResponseMessage response = await s_Client.SendAsync( request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token ) )
				{
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach( KeyValuePair<string, IEnumerable<string>> h in response.Headers ) headers[h.Key.ToUpperInvariant()] = string.Join( ", ", h.Value );
					foreach( KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers ) headers[h.Key.ToUpperInvariant()] = string.Join( ", ", h.Value );
					m_Headers = headers;
					long? length = response.Content.Headers.ContentLength;
					MemoryStream body = new MemoryStream();
					using( Stream stream = await response.Content.ReadAsStreamAsync( m_Cancel.Token ) )
					{
						byte[] buffer = new byte[16384];
						int read;
						while( ( read = await stream.ReadAsync( buffer, 0, buffer.Length, m_Cancel.Token ) ) > 0 )
						{
							body.Write( buffer, 0, read );
							if( length > 0 ) m_Progress = Math.Min( 0.99f, (float)body.Length / length.Value );
						}
					}
					m_Bytes = body.ToArray();
					if( !response.IsSuccessStatusCode ) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch( OperationCanceledException )
			{
				m_Error = "aborted";
			}
			catch( Exception e )
			{
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally
			{
				request.Dispose();
				m_Progress = 1;
				m_Done = true;
				lock( s_InFlight ) s_InFlight.Remove( this );
			}
		}

		void ReadFile( string path )
		{
			if( File.Exists( path ) ) m_Bytes = File.ReadAllBytes( path );
			else m_Error = "Couldn't open file " + path;
			m_Progress = 1;
			m_Done = true;
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		internal bool isDoneOrDisposed { get { return m_Done || m_Disposed; } }
		public float progress { get { return m_Progress; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public Dictionary<string, string> responseHeaders { get { return m_Done ? m_Headers : new Dictionary<string, string>(); } }

		public string text
		{
			get
			{
				if( !m_Done ) return "";
				// The bytes are always decoded as UTF-8, though a byte-order mark can switch the
				// encoding; Unity instead takes the charset from the Content-Type response header.
				using( StreamReader reader = new StreamReader( new MemoryStream( m_Bytes ), Encoding.UTF8, true ) ) return reader.ReadToEnd();
			}
		}

		public Texture2D texture
		{
			get
			{
				if( m_Texture == null ) m_Texture = new Texture2D( 2, 2 ) { name = url };
				return m_Texture;
			}
		}

		/// <summary>Aborts the request if it is still running.</summary>
		public void Dispose()
		{
			if( m_Disposed ) return;
			m_Disposed = true;
			if( !m_Done ) m_Cancel.Cancel();
			lock( s_InFlight ) s_InFlight.Remove( this );
		}

		public static string EscapeURL( string s ) { return WebUtility.UrlEncode( s ); }
	}

	/// <summary>A form POST (application/x-www-form-urlencoded); the code adds no fields.</summary>
	public sealed class WWWForm
	{
		/// <summary>
		/// The data is always empty here, so a WWW built from this form posts an empty body, unlike
		/// Unity, whose form data carries the fields added to it.
		/// </summary>
		public byte[] data { get { return new byte[0]; } }

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}
	}
}
