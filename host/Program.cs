// The start: what the engine does when the game is launched. It creates the objects the boot scene
// holds, points the client at the server given by --server (the LOCAL debug host, as the debug
// menu's "Edit IP" does), runs frames, and reads typed commands as the touch screen's stand-in:
//   tap PATH | type PATH TEXT | wait SECONDS | show | quit     (PATH: from a root, or its last parts)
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
		new[] { typeof( BadgeManager ) }, new[] { typeof( Banner ) }, new[] { typeof( MIRORIAApp ) }, new[] { typeof( Scene_Boot ) },
	};

	public static void Boot( string server )
	{
		foreach( Type[] types in BootScene )
		{
			GameObject go = new GameObject( types[types.Length - 1].Name, types );
			if( types[0] != typeof( Scene_Boot ) ) UnityEngine.Object.DontDestroyOnLoad( go );
		}
		Engine.RunUntil( () => MIRORIAApp.IsInitialized, 10 );
		Array.Find( DebugClientVersion.Datas, d => d.host == DebugHosts.LOCAL ).versionUrl = server;
		MIRORIAApp.VersionManager.SetDebugVersionInfo( DebugHosts.LOCAL );
		Settle();
	}

	/// <summary>Runs frames until no request or download has been under way for a second of game time.</summary>
	public static void Settle()
	{
		int idle = 0;
		Engine.RunUntil( () => ( idle = ( RequestManager.IsRequest || Roots().Exists( t => t.GetComponent<MCNetConnection>() != null ) ) ? 0 : idle + 1 ) > 30, 600 );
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
			}
			else
			{
				// A touch on the screen; the UI takes it only while its input is on.
				Engine.Press();
				if( UICamera.allowInput ) go.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
				else output.WriteLine( "(the UI takes no input now)" );
			}
			break;
		default: output.WriteLine( "commands: tap PATH, type PATH TEXT, wait SECONDS, show, quit" ); return true;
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

	/// <summary>By its path from a root, or else the first active object (in the order show prints) whose path ends with it.</summary>
	public static GameObject Find( string path )
	{
		GameObject go = GameObject.Find( path );
		foreach( Transform root in Roots() ) go = go ?? Find( root, root.name, "/" + path );
		return go;
	}

	static GameObject Find( Transform t, string tPath, string end )
	{
		if( !t.gameObject.activeInHierarchy ) return null;
		if( tPath.EndsWith( end ) ) return t.gameObject;
		GameObject go = null;
		foreach( Transform child in t ) go = go ?? Find( child, tPath + "/" + child.name, end );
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
			Console.Error.WriteLine( "usage: Host --server URL" );
			return 2;
		}
		Launcher.Boot( args[at + 1] );
		string line;
		while( ( line = Console.ReadLine() ) != null )
		{
			Console.WriteLine( "> " + line );
			if( !Launcher.Command( line, Console.Out ) ) break;
		}
		return 0;
	}
}
