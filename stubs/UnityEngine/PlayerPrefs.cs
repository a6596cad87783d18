// Stand-in for UnityEngine.PlayerPrefs: string values by key, kept in
// <data folder>/PlayerPrefs.json (see Application). Every change is written through.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string s_File;
		static Dictionary<string, JsonElement> s_Values;

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				string file = Path.Combine( Application.DataFolder, "PlayerPrefs.json" );
				if( s_Values == null || s_File != file )
				{
					s_File = file;
					s_Values = File.Exists( file )
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>( File.ReadAllText( file ) )
						: new Dictionary<string, JsonElement>();
				}
				return s_Values;
			}
		}

		/// <summary>Drops what is held in memory, so the file is read again (Engine.Reset).</summary>
		internal static void Forget() { s_Values = null; }

		static void Set( string key, object value )
		{
			Values[key] = JsonSerializer.SerializeToElement( value );
			// Unity writes preferences to disk only on Save or when the application quits; this
			// stub saves after every set.
			Save();
		}

		public static void SetString( string key, string value ) { Set( key, value ); }

		public static string GetString( string key ) { return GetString( key, "" ); }

		public static string GetString( string key, string defaultValue )
		{
			JsonElement e;
			return Values.TryGetValue( key, out e ) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static bool HasKey( string key ) { return Values.ContainsKey( key ); }

		public static void DeleteKey( string key )
		{
			if( Values.Remove( key ) ) Save();
		}

		public static void Save()
		{
			Dictionary<string, JsonElement> values = Values;
			Directory.CreateDirectory( Path.GetDirectoryName( s_File ) );
			File.WriteAllText( s_File, JsonSerializer.Serialize( values ) );
		}
	}
}
