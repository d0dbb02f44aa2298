using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's own texts, from the table Resources/Localization (see CSVReader). A text missing in
/// a language falls back to English; a key missing from the table is returned as it is.
/// </summary>
public static class Localization {

	public const string DefaultLang = "en-US";

	static Dictionary<string, Dictionary<string, string>> texts;

	public static string GlobalStr (string key) {
		return GlobalStr (key, StateKeeper.Instance.lang);
	}

	public static string GlobalStr (string key, string lang) {
		if (texts == null) {
			TextAsset table = Resources.Load<TextAsset> ("Localization");
			texts = table == null ? new Dictionary<string, Dictionary<string, string>> () : CSVReader.ReadAndParse (table);
		}
		Dictionary<string, string> byLang;
		if (key == null || !texts.TryGetValue (key, out byLang)) {
			return key;
		}
		string text;
		if (byLang.TryGetValue (lang, out text) && !string.IsNullOrEmpty (text)) {
			return text;
		}
		return byLang.TryGetValue (DefaultLang, out text) ? text : key;
	}
}
