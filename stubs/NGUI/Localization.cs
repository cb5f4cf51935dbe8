// Stand-in for NGUI's Localization (NGUI not shipped): the CSV key table from Resources "Localization", one column a language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static TextAsset loaded;
	static string[] languages;
	static Dictionary<string, string[]> table;

	/// <summary>
	/// Kept in PlayerPrefs "Language" as NGUI does, so a chosen language lasts to the next start.
	/// </summary>
	public static string language
	{
		get { return PlayerPrefs.GetString("Language", "Japanese"); }
		set { PlayerPrefs.SetString("Language", value); }
	}

	/// <summary>
	/// A key not in the table, or a table that cannot be loaded, gives the key itself. An unknown
	/// language reads the first language column.
	/// </summary>
	public static string Get(string key)
	{
		string[] values;
		if (key == null || !Load() || !table.TryGetValue(key, out values))
			return key;
		int column = System.Array.IndexOf(languages, language);
		if (column < 0)
			column = 0;
		return column < values.Length ? values[column] : key;
	}

	static bool Load()
	{
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
			return false;
		if (asset == loaded)
			return true;
		loaded = asset;
		List<List<string>> rows = ReadCsv(asset.text);
		languages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		table = new Dictionary<string, string[]>();
		for (int i = 1; i < rows.Count; i++)
		{
			List<string> row = rows[i];
			if (row.Count > 1 && row[0] != "")
				table[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
		}
		return true;
	}

	/// <summary>
	/// CSV as NGUI's ByteReader reads it: a quoted value may hold commas, line breaks and doubled
	/// quotes, and the two characters \n stand for a line break.
	/// </summary>
	static List<List<string>> ReadCsv(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var value = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"')
					value.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					value.Append(text[++i]);
				else
					quoted = false;
			}
			else if (c == '"')
				quoted = true;
			else if (c == ',' || c == '\n')
			{
				row.Add(value.ToString().Replace("\\n", "\n"));
				value.Clear();
				if (c == '\n')
				{
					rows.Add(row);
					row = new List<string>();
				}
			}
			else if (c != '\r')
				value.Append(c);
		}
		row.Add(value.ToString().Replace("\\n", "\n"));
		rows.Add(row);
		return rows;
	}
}
