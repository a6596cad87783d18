// Game-server stand-in: the game's API server and CDN in one HTTP server on 127.0.0.1. API calls are
// POSTs to /api_name (Wire/Api.cs, Commands/); the CDN is served under /data and /site (Data/Cdn.cs).
// In-process use (tests): var s = GameServer.Server.Start(0); s.BaseUrl; s.State; s.Versions; s.Stop();
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer
{
	public sealed class Server
	{
		HttpListener listener;
		Thread thread;

		public int Port { get; private set; }

		/// <summary>
		/// http://127.0.0.1:PORT, the version URL to give the client; every host of the version
		/// answer points here too.
		/// </summary>
		public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

		/// <summary>
		/// The players, kept in memory from their first sign-in on. Lock it while looking.
		/// </summary>
		public GameState State { get; private set; }

		/// <summary>
		/// The data-set versions of the version answer; raising one makes the client fetch that set again.
		/// </summary>
		public Versions Versions { get; private set; }

		internal Cdn Cdn { get; private set; }

		/// <summary>
		/// Where each call and refusal is written (null: nowhere).
		/// </summary>
		public TextWriter Log { get; set; }

		internal void Write(string line)
		{
			TextWriter log = Log;
			if (log != null) {
				lock (log) {
					log.WriteLine("GameServer: " + line);
				}
			}
		}

		Server()
		{
			State = new GameState();
			Versions = new Versions();
			Cdn = new Cdn(this);
		}

		/// <summary>
		/// Starts serving on the port (0: a free one).
		/// </summary>
		public static Server Start(int port)
		{
			var s = new Server();
			if (port == 0) {
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			s.Port = port;
			s.listener = new HttpListener();
			s.listener.Prefixes.Add(s.BaseUrl + "/");
			s.listener.Start();
			s.thread = new Thread(s.Loop);
			s.thread.IsBackground = true;
			s.thread.Start();
			return s;
		}

		public void Stop()
		{
			listener.Close();
		}

		void Loop()
		{
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				}
				catch (Exception) {
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Serve(context));
			}
		}

		void Serve(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			try {
				string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
				byte[] body = null;
				string type = "application/octet-stream";
				if (context.Request.HttpMethod == "POST") {
					string form;
					using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) {
						form = reader.ReadToEnd();
					}
					body = Api.Answer(this, path.Trim('/'), form);
				}
				else {
					body = Cdn.Get(path, out type);
				}
				if (body == null) {
					Write("no file " + path);
					response.StatusCode = 404;
					body = new byte[0];
				}
				response.ContentType = type;
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception e) {
				Write(e.ToString());
				try { response.StatusCode = 500; } catch (Exception) { }
			}
			finally {
				try { response.Close(); } catch (Exception) { }
			}
		}
	}

	/// <summary>
	/// The set versions the version answer (RocVersion) names.
	/// </summary>
	public sealed class Versions
	{
		public int ParamOther = 1;
		public int ParamUnit = 1;
		public int ParamGacha = 1;
		public int AbundleUnit = 1;
		public int AbundleLog = 1;
		public int AbundleMap = 1;
		public int AbundleIcon = 1;
		public int ImgAdbanner = 1;
		public int Localize = 1;

		/// <summary>
		/// The version of a CDN set by its VersionType name (param_other's list is always at 0).
		/// </summary>
		public int Of(string kind)
		{
			switch (kind) {
			case "param_other": return ParamOther;
			case "abundle_unit": return AbundleUnit;
			case "abundle_log": return AbundleLog;
			case "abundle_map": return AbundleMap;
			case "abundle_icon": return AbundleIcon;
			case "localize": return Localize;
			}
			return -1;
		}
	}
}
