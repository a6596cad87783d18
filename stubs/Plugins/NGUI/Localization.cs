// Stand-in for NGUI's Localization (NGUI 3.0, with the game's additions Reload and SearchKeys).
// Holds KEY = value text merged from TextAssets: the downloaded localisation file
// (LocalizeManager feeds it through Load) and what the resources hold for a language (Reload).

using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class Localization
{
	static Localization mInstance;

	static public Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = new Localization();
			return mInstance;
		}
	}

	string mLanguage;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	List<string> mKeys = new List<string>();	// keys in the order they were first loaded

	/// <summary>
	/// Name of the language in use. As in NGUI, setting a new one loads the resource of that name
	/// (the texts shown before anything is downloaded); Reload reads it again.
	/// </summary>

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			if (!string.IsNullOrEmpty(value)) Load(Resources.Load(value) as TextAsset);
		}
	}

	/// <summary>
	/// Merges the asset's "KEY = value" lines into the loaded text: a key loaded again takes the new
	/// value. Lines without '=' and lines starting with "//" are skipped; "\n" in a value is a newline.
	/// </summary>

	public void Load (TextAsset asset)
	{
		if (asset == null || asset.text == null) return;

		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			if (line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq < 0) continue;
			string key = line.Substring(0, eq).Trim();
			if (key.Length == 0) continue;
			string val = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			if (!mDictionary.ContainsKey(key)) mKeys.Add(key);
			mDictionary[key] = val;
		}
	}

	/// <summary>
	/// The loaded text for the key, or the key itself when none is loaded.
	/// </summary>

	static public string Localize (string key)
	{
		string val;
		if (key != null && instance.mDictionary.TryGetValue(key, out val)) return val;
		return key;
	}

	/// <summary>
	/// Every loaded key that the regular expression matches, in load order.
	/// </summary>

	static public List<string> SearchKeys (string regex)
	{
		Regex re = new Regex(regex);
		return instance.mKeys.FindAll(k => re.IsMatch(k));
	}

	/// <summary>
	/// Makes lang the current language and merges what the resources hold for it, if anything.
	/// </summary>

	static public void Reload (string lang)
	{
		instance.currentLanguage = lang;
		if (string.IsNullOrEmpty(lang)) return;
		instance.Load(Resources.Load(lang) as TextAsset);
	}
}
