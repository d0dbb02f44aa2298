using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A localisation table set in the inspector; without one, callers fall back to their own CSV.
/// </summary>
[System.Serializable]
public class L8nTextAsset {
	public TextAsset asset;

	public Dictionary<string, Dictionary<string, string>> GetParsedTexts () {
		return asset == null ? null : CSVReader.ReadAndParse (asset);
	}
}
