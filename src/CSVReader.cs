/*
 * Splits the text into rows of fields with a quote-aware character scan, then files each row's
 * fields under the header's language names, keyed by the row's first field.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a localisation table: a header row "KEY,en-US,pt-BR,..." then one row per key. Fields may
/// be quoted to hold commas, line breaks and doubled quotes.
/// </summary>
public static class CSVReader {

	/// <summary>Returns texts[key][language].</summary>
	public static Dictionary<string, Dictionary<string, string>> ReadAndParse (TextAsset asset) {
		var texts = new Dictionary<string, Dictionary<string, string>> ();
		List<List<string>> rows = ReadRows (asset.text);
		if (rows.Count == 0) {
			return texts;
		}
		List<string> header = rows [0];
		for (int r = 1; r < rows.Count; r++) {
			List<string> row = rows [r];
			// Rows with an empty key, such as blank lines, are skipped; a repeated key replaces
			// the earlier row.
			if (row.Count == 0 || string.IsNullOrEmpty (row [0])) {
				continue;
			}
			var byLang = new Dictionary<string, string> ();
			// A short row leaves later languages out, and fields beyond the header are dropped.
			for (int c = 1; c < header.Count && c < row.Count; c++) {
				byLang [header [c]] = row [c];
			}
			texts [row [0]] = byLang;
		}
		return texts;
	}

	static List<List<string>> ReadRows (string text) {
		var rows = new List<List<string>> ();
		var row = new List<string> ();
		var field = new StringBuilder ();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++) {
			char c = text [i];
			if (quoted) {
				// Inside quotes, a doubled quote stands for one quote character.
				if (c == '"' && i + 1 < text.Length && text [i + 1] == '"') {
					field.Append ('"');
					i++;
				} else if (c == '"') {
					quoted = false;
				} else {
					field.Append (c);
				}
			} else if (c == '"') {
				quoted = true;
			} else if (c == ',') {
				row.Add (field.ToString ());
				field.Length = 0;
			} else if (c == '\n' || c == '\r') {
				// A \r\n pair ends one row, not two.
				if (c == '\r' && i + 1 < text.Length && text [i + 1] == '\n') {
					i++;
				}
				row.Add (field.ToString ());
				field.Length = 0;
				rows.Add (row);
				row = new List<string> ();
			} else {
				field.Append (c);
			}
		}
		// Keeps a last row that has no line break after it.
		if (field.Length > 0 || row.Count > 0) {
			row.Add (field.ToString ());
			rows.Add (row);
		}
		return rows;
	}
}
