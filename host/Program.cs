// The start: what the engine does when the game is launched. It creates the objects the boot scene
// holds (--debug-menu: a debug build's, with the DebugMenu; --story NAME: the story viewer's),
// points the client at the server given by --server (the LOCAL debug host, as the debug
// menu's "Edit IP" does), runs frames, and reads typed commands as the touch screen's stand-in:
//   tap PATH | type PATH TEXT | wait SECONDS | pause | resume | show | quit     (pause/resume: the app
//   goes to the background and is opened again; PATH: from a root, or its last parts;
//   PATH#n: the n-th object it names)
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MIRORIA;

public static class Launcher
{
	// The boot scene's objects, one root each, in the scene's order (MIRORIAApp builds in Start). All
	// but Scene_Boot outlive a reload of the boot scene (Application.LoadLevel), as the singletons'
	// handling of a second copy implies.
	static readonly Type[][] BootScene = {
		new[] { typeof( SceneManager ) }, new[] { typeof( RequestManager ) }, new[] { typeof( MCNetManager ) },
		new[] { typeof( NotificationManager ) }, new[] { typeof( AnimationFade ) }, new[] { typeof( AudioSource ), typeof( BGMPlayer ) },
		new[] { typeof( Screen_Dock ) }, new[] { typeof( TutorialController ) }, new[] { typeof( StoryController ) },
		new[] { typeof( QuestClear ) }, new[] { typeof( FirstTimeExp ) }, new[] { typeof( View_NowLoading ) },
		new[] { typeof( BadgeManager ) }, new[] { typeof( Banner ) }, new[] { typeof( Camera ), typeof( UICamera ) },
		new[] { typeof( MIRORIAApp ) }, new[] { typeof( Scene_Boot ) },
	};

	/// <summary>
	/// The boot scene; a debug build's holds the DebugMenu too. The story viewer's boot scene holds
	/// Scene_StoryViewer (playing the story named) in place of Scene_Boot; it starts once the client
	/// points at the server, since it signs in at once.
	/// </summary>
	public static void Boot( string server, bool debugMenu = false, string story = null )
	{
		foreach( Type[] types in BootScene )
		{
			if( story != null && types[0] == typeof( Scene_Boot ) ) continue;
			GameObject go = new GameObject( types[types.Length - 1].Name, types );
			if( types[0] != typeof( Scene_Boot ) ) UnityEngine.Object.DontDestroyOnLoad( go );
		}
		if( debugMenu ) UnityEngine.Object.DontDestroyOnLoad( new GameObject( "DebugMenu", typeof( DebugMenu ) ) );
		Engine.RunUntil( () => MIRORIAApp.IsInitialized, 10 );
		Array.Find( DebugClientVersion.Datas, d => d.host == DebugHosts.LOCAL ).versionUrl = server;
		MIRORIAApp.VersionManager.SetDebugVersionInfo( DebugHosts.LOCAL );
		if( story != null ) new GameObject( "Scene_StoryViewer", typeof( Scene_StoryViewer ) ).GetComponent<Scene_StoryViewer>().StoryName = story;
		Settle();
	}

	/// <summary>Runs frames until no request or download has been under way for a second of game time.</summary>
	public static void Settle()
	{
		int idle = 0;
		Engine.RunUntil( () => ( idle = ( RequestManager.IsRequest || Roots().Exists( t => t.GetComponents<MCNetConnection>().Length > 0 ) ) ? 0 : idle + 1 ) > 30, 600 );
	}

	/// <summary>One typed command; false on quit.</summary>
	public static bool Command( string line, TextWriter output )
	{
		string[] words = line.Trim().Split( new[] { ' ' }, 2 );
		string rest = words.Length > 1 ? words[1].Trim() : "";
		string text = "";
		if( words[0] == "type" && rest.IndexOf( ' ' ) > 0 )
		{
			text = rest.Substring( rest.IndexOf( ' ' ) + 1 );
			rest = rest.Substring( 0, rest.IndexOf( ' ' ) );
		}
		GameObject go = rest.Length > 0 ? Find( rest ) : null;
		float seconds;
		switch( words[0] )
		{
		case "": return true;
		case "quit": return false;
		case "show": Show( output ); return true;
		case "wait":
			if( !float.TryParse( rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds ) ) goto default;
			Engine.RunUntil( () => false, seconds );
			break;
		case "tap":
		case "type":
			if( go == null ) { output.WriteLine( "no active object " + rest ); return true; }
			if( words[0] == "type" )
			{
				UISysFontInput input = go.GetComponent<UISysFontInput>();
				UISysFontLabel label = go.GetComponentInChildren<UISysFontLabel>();
				if( input != null ) input.text = text;
				if( label != null ) label.Text = text;
				// The keyboard closes: the input hands its text to the view that holds it.
				if( input != null ) go.SendMessageUpwards( "OnSubmit", text, SendMessageOptions.DontRequireReceiver );
			}
			else
			{
				// A touch on the screen (where the object is, for one a touch hits by its collider and no
				// button takes, such as the forest's grass); the UI takes it only while its input is on.
				if( go.GetComponents<Collider>().Length > 0 && go.GetComponents<UIButtonMessage>().Length == 0 && UICamera.mainCamera != null ) Engine.Press( UICamera.mainCamera.WorldToScreenPoint( go.transform.position ) );
				else Engine.Press();
				// NGUI sends the press, its release, then the click (a banner opens on the release).
				// A disabled button turns its collider off: no touch hits that object. The web view's close
				// is the device's own button, not the game's UI.
				if( Array.Exists( go.GetComponents<Collider>(), c => !c.enabled ) ) output.WriteLine( "(nothing there takes the tap)" );
				else if( UICamera.allowInput || go.GetComponents<WebView>().Length > 0 )
				{
					go.SendMessage( "OnPress", true, SendMessageOptions.DontRequireReceiver );
					go.SendMessage( "OnPress", false, SendMessageOptions.DontRequireReceiver );
					go.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
				}
				else output.WriteLine( "(the UI takes no input now)" );
			}
			break;
		case "pause":
		case "resume":
			Engine.Pause( words[0] == "pause" );
			break;
		default: output.WriteLine( "commands: tap PATH, type PATH TEXT, wait SECONDS, pause, resume, show, quit" ); return true;
		}
		Engine.Run( 1 );
		Settle();
		return !Engine.HasQuit;
	}

	// The active scene roots.
	static List<Transform> Roots()
	{
		return Engine.Roots().FindAll( go => go.activeInHierarchy ).ConvertAll( go => go.transform );
	}

	/// <summary>
	/// By its path from a root, or else the first active object (in the order show prints) whose path
	/// ends with it; "PATH#n" the n-th of those (rows of a list share a name).
	/// </summary>
	public static GameObject Find( string path )
	{
		int n, hash = path.LastIndexOf( '#' );
		if( hash > 0 && int.TryParse( path.Substring( hash + 1 ), out n ) ) path = path.Substring( 0, hash );
		else n = 1;
		GameObject go = n == 1 ? GameObject.Find( path ) : null;
		foreach( Transform root in Roots() ) go = go ?? Find( root, root.name, "/" + path, ref n );
		return go;
	}

	static GameObject Find( Transform t, string tPath, string end, ref int n )
	{
		if( !t.gameObject.activeInHierarchy ) return null;
		if( tPath.EndsWith( end ) && --n == 0 ) return t.gameObject;
		GameObject go = null;
		foreach( Transform child in t ) go = go ?? Find( child, tPath + "/" + child.name, end, ref n );
		return go;
	}

	static void Show( TextWriter output )
	{
		foreach( Transform root in Roots() ) Show( root, "", output );
	}

	static void Show( Transform t, string indent, TextWriter output )
	{
		if( !t.gameObject.activeInHierarchy ) return;
		string line = indent + t.name;
		foreach( Component c in t.gameObject.GetComponents<Component>() )
		{
			if( c is UILabel ) line += " \"" + ( (UILabel)c ).text + "\"";
			if( c is UISysFontLabel ) line += " \"" + ( (UISysFontLabel)c ).Text + "\"";
			if( c is UISysFontInput ) line += " <" + ( (UISysFontInput)c ).text + ">";
			if( c is UISprite ) line += " [" + ( (UISprite)c ).spriteName + "]";
		}
		output.WriteLine( line.Replace( "\n", "\\n" ) );
		foreach( Transform child in t ) Show( child, indent + "  ", output );
	}
}

static class Program
{
	static int Main( string[] args )
	{
		int at = Array.IndexOf( args, "--server" );
		if( at < 0 || at + 1 >= args.Length )
		{
			Console.Error.WriteLine( "usage: Host --server URL [--debug-menu] [--story NAME]" );
			return 2;
		}
		int story = Array.IndexOf( args, "--story" );
		Launcher.Boot( args[at + 1], Array.IndexOf( args, "--debug-menu" ) >= 0, story >= 0 && story + 1 < args.Length ? args[story + 1] : null );
		string line;
		while( ( line = Console.ReadLine() ) != null )
		{
			Console.WriteLine( "> " + line );
			if( !Launcher.Command( line, Console.Out ) ) break;
		}
		return 0;
	}
}
