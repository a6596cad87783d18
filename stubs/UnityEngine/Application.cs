// Stand-in for Unity's Application, Time, Screen, SystemInfo, Handheld, Input, Debug and Resources
// on the device: fixed plain values, the data folder (env GAME_DATA_DIR, default <temp>/game-data)
// for persistentDataPath (<data>/persistent) and temporaryCachePath (<data>/cache), scenes loaded by
// class name (Engine.cs), OpenURL printed, a full-screen movie printed and played to its end at
// once, logs to standard error, Resources from the text files embedded in the loaded assemblies.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}

	public enum SystemLanguage
	{
		English = 10,
		Japanese = 22,
	}

	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}

	public static class Application
	{
		internal static LogCallback s_LogCallback;

		public delegate void LogCallback( string condition, string stackTrace, LogType type );

		internal static string DataFolder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable( "GAME_DATA_DIR" );
				return string.IsNullOrEmpty( dir ) ? Path.Combine( Path.GetTempPath(), "game-data" ) : dir;
			}
		}

		static string Folder( string name )
		{
			string dir = Path.Combine( DataFolder, name );
			Directory.CreateDirectory( dir );
			return dir;
		}

		public static string persistentDataPath { get { return Folder( "persistent" ); } }
		public static string temporaryCachePath { get { return Folder( "cache" ); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>The device's language: the game's own market.</summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static bool isLoadingLevel { get { return Engine.IsLoadingLevel; } }

		/// <summary>In the next frame: everything not kept by DontDestroyOnLoad goes, then the scene's root is made.</summary>
		public static void LoadLevel( string name ) { Engine.QueueLevel( name, false ); }
		public static void LoadLevelAdditive( string name ) { Engine.QueueLevel( name, true ); }

		/// <summary>Debug.Log and its kin also go to this handler (null: none).</summary>
		public static void RegisterLogCallback( LogCallback handler ) { s_LogCallback = handler; }

		public static void OpenURL( string url ) { Console.Error.WriteLine( "[OpenURL] " + url ); }

		public static void Quit()
		{
			Console.Error.WriteLine( "[Application.Quit]" );
			Engine.Quit();
		}
	}

	public static class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_RealTime;
		internal static int s_FrameCount;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		/// <summary>Unscaled game time: frames run faster than the clock unless a WWW is in flight.</summary>
		public static float realtimeSinceStartup { get { return s_RealTime; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
	}

	public static class Handheld
	{
		/// <summary>Nothing is shown: the file is reported and the movie has played to its end.</summary>
		public static bool PlayFullScreenMovie( string path )
		{
			Console.Error.WriteLine( "[Handheld.PlayFullScreenMovie] " + path );
			return true;
		}
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
	}

	/// <summary>No touch screen: nothing is touched, except a press the start makes (Engine.Press), one finger at a screen position if it gives one.</summary>
	public static class Input
	{
		static bool s_PressQueued;
		static bool s_Down;
		static Vector2? s_TouchQueued;
		static Vector2? s_Touch;

		internal static void Press( Vector2? at ) { s_PressQueued = true; s_TouchQueued = at; }

		internal static void NextFrame()
		{
			s_Down = s_PressQueued;
			s_PressQueued = false;
			s_Touch = s_TouchQueued;
			s_TouchQueued = null;
		}

		internal static void Clear() { s_PressQueued = s_Down = false; s_TouchQueued = s_Touch = null; }

		public static int touchCount { get { return s_Touch.HasValue ? 1 : 0; } }

		public static Touch GetTouch( int index )
		{
			if( index != 0 || !s_Touch.HasValue ) throw new ArgumentException( "Index out of bounds." );
			return new Touch { fingerId = 0, position = s_Touch.Value };
		}
		public static bool GetMouseButtonDown( int button ) { return button == 0 && s_Down; }
		public static bool GetMouseButton( int button ) { return button == 0 && s_Down; }
	}

	public static class Debug
	{
		static void Write( LogType type, string prefix, object message, string stackTrace )
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine( prefix + text );
			Application.LogCallback handler = Application.s_LogCallback;
			if( handler != null ) handler( text, stackTrace, type );
		}

		public static void Log( object message ) { Write( LogType.Log, "", message, "" ); }
		public static void Log( object message, Object context ) { Log( message ); }
		public static void LogWarning( object message ) { Write( LogType.Warning, "Warning: ", message, "" ); }
		public static void LogWarning( object message, Object context ) { LogWarning( message ); }
		public static void LogError( object message ) { Write( LogType.Error, "Error: ", message, "" ); }
		public static void LogError( object message, Object context ) { LogError( message ); }
		public static void LogException( Exception exception ) { Write( LogType.Exception, "Exception: ", exception, exception.StackTrace ?? "" ); }
	}

	public static class Resources
	{
		/// <summary>A TextAsset from the embedded text file "path.txt" (src/Resources/path.txt) of an assembly built on the engine, else null.</summary>
		public static Object Load( string path )
		{
			foreach( Assembly asm in AppDomain.CurrentDomain.GetAssemblies() )
			{
				if( asm.IsDynamic || !Array.Exists( asm.GetReferencedAssemblies(), n => n.Name == typeof( Object ).Assembly.GetName().Name ) ) continue;
				Stream stream = asm.GetManifestResourceStream( path + ".txt" );
				if( stream == null ) continue;
				using( StreamReader reader = new StreamReader( stream ) )
				{
					TextAsset asset = new TextAsset( reader.ReadToEnd() );
					asset.name = Path.GetFileName( path );
					return asset;
				}
			}
			return null;
		}

		public static Object Load( string path, Type systemTypeInstance )
		{
			Object asset = Load( path );
			return systemTypeInstance.IsInstanceOfType( asset ) ? asset : null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
