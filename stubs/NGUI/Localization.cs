// Stand-in for the UI plug-in's Localization (key = value text per language, loaded from Resources).
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization mInstance;

	// Created on first use when there is none.
	public static Localization instance
	{
		get { if (mInstance == null) mInstance = new Localization(); return mInstance; }
	}

	string mLanguage;
	Dictionary<string, string> mValues = new Dictionary<string, string>();

	// Setting it loads the TextAsset named after the language (Resources/LANGUAGE.txt).
	// Read before any was set, it loads English.
	public string currentLanguage
	{
		get { if (mLanguage == null) currentLanguage = "English"; return mLanguage; }
		set
		{
			mLanguage = value;
			mValues.Clear();
			TextAsset asset = Resources.Load(value) as TextAsset;
			if (asset == null) { Debug.LogWarning("Localization: no text for language " + value); return; }
			foreach (string raw in asset.text.Split('\n'))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.Length == 0 || line.StartsWith("//") || eq < 0) continue;
				mValues[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
	}

	// The text for the key in the current language, or the key itself when there is none.
	public string Get(string key)
	{
		string value;
		return key != null && mValues.TryGetValue(key, out value) ? value : key;
	}

	internal static void ResetStatics()
	{
		mInstance = null;
	}
}
