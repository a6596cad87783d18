// The start: what the engine does when the game is launched. It creates the objects the boot scene
// holds, points the client at the server given by --server (the LOCAL debug host, as the debug
// menu's "Edit IP" does), runs frames, and reads typed commands as the touch screen's stand-in:
//   tap PATH | type PATH TEXT | wait SECONDS | show | quit     (PATH: from a root, or its last parts)
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
		Engine.RunUntil( () => ( idle = ( RequestManager.IsRequest || GameObject.Find( "MCNetConnection" ) != null ) ? 0 : idle + 1 ) > 30, 600 );
	}

	/// <summary>One typed command; false on quit.</summary>
	public static bool Command( string line, TextWriter output )
	{
		string[] words = line.Trim().Split( new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries );
		if( words.Length == 0 ) return true;
		GameObject go = words.Length > 1 ? Find( words[1] ) : null;
		switch( words[0] )
		{
		case "quit": return false;
		case "show": Show( output ); return true;
		case "wait": Engine.RunUntil( () => false, float.Parse( words[1], System.Globalization.CultureInfo.InvariantCulture ) ); break;
		case "tap":
		case "type":
			if( go == null ) { output.WriteLine( "no active object " + words[1] ); return true; }
			if( words[0] == "type" )
			{
				string text = words.Length > 2 ? words[2] : "";
				UISysFontInput input = go.GetComponent<UISysFontInput>();
				UISysFontLabel label = go.GetComponentInChildren<UISysFontLabel>();
				if( input != null ) input.text = text;
				if( label != null ) label.Text = text;
			}
			else if( !UICamera.allowInput ) { output.WriteLine( "input is off" ); return true; }
			else
			{
				Engine.Press();
				go.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
			}
			break;
		default: output.WriteLine( "commands: tap PATH, type PATH TEXT, wait SECONDS, show, quit" ); return true;
		}
		Engine.Run( 1 );
		Settle();
		return !Engine.HasQuit;
	}

	// The active objects under the scene roots (the engine stand-in keeps them; Unity has no list of roots).
	static List<Transform> Roots()
	{
		MethodInfo all = typeof( Engine ).GetMethod( "SceneObjects", BindingFlags.NonPublic | BindingFlags.Static );
		List<Transform> roots = new List<Transform>();
		foreach( GameObject go in (IEnumerable<GameObject>)all.Invoke( null, null ) )
		{
			if( go.transform.parent == null && go.activeInHierarchy ) roots.Add( go.transform );
		}
		return roots;
	}

	/// <summary>By its path from a root, or else the first active object whose path ends with it.</summary>
	public static GameObject Find( string path )
	{
		GameObject go = GameObject.Find( path );
		if( go != null ) return go;
		Stack<Transform> todo = new Stack<Transform>( Roots() );
		while( todo.Count > 0 )
		{
			Transform t = todo.Pop();
			if( !t.gameObject.activeInHierarchy ) continue;
			if( ( PathOf( t ) ).EndsWith( "/" + path ) ) return t.gameObject;
			foreach( Transform child in t ) todo.Push( child );
		}
		return null;
	}

	static string PathOf( Transform t )
	{
		return t.parent == null ? t.name : PathOf( t.parent ) + "/" + t.name;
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
