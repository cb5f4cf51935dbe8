// Stand-in for Utage's setting data and parameters (Utage not shipped): lines `Name,Type,Default`, Type Int|Bool|String|Float.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Utage
{
	// Built by the engine stand-in's AssetFactory from a .setting file.
	public class AdvSettingDataManager : Object
	{
		internal readonly string Text;

		public AdvSettingDataManager(string name, string text)
		{
			this.name = name;
			Text = text;
		}
	}

	public class AdvParamSettingData
	{
		public string Type { get; internal set; }
		public object Parameter { get; internal set; }

		/// <summary>
		/// Stores text converted to the parameter's type; false when it does not convert.
		/// </summary>
		internal bool TrySet(string text)
		{
			int i;
			float f;
			bool b;
			CultureInfo invariant = CultureInfo.InvariantCulture;
			text = text.Trim();
			object value =
				Type == "Int" ? (int.TryParse(text, NumberStyles.Integer, invariant, out i) ? i : null) :
				Type == "Float" ? (float.TryParse(text, NumberStyles.Float, invariant, out f) ? f : null) :
				Type == "Bool" ? (bool.TryParse(text, out b) ? b : null) :
				Type == "String" ? text : null;
			if (value == null)
				return false;
			Parameter = value;
			return true;
		}
	}

	public class AdvParamManager
	{
		Dictionary<string, AdvParamSettingData> table = new Dictionary<string, AdvParamSettingData>();

		internal void Reset(AdvSettingDataManager setting)
		{
			table.Clear();
			if (setting == null)
				return;
			foreach (string raw in setting.Text.Split('\n'))
			{
				string[] cells = raw.Trim().Split(new[] { ',' }, 3);
				if (cells.Length < 2 || cells[0] == "" || cells[0].StartsWith("//"))
					continue;
				var data = new AdvParamSettingData { Type = cells[1].Trim() };
				if (!data.TrySet(cells.Length > 2 ? cells[2] : ""))
					Debug.LogError("Utage setting " + setting.name + ": bad line " + raw);
				else
					table[cells[0].Trim()] = data;
			}
		}

		public bool TrySetParameter(string name, string value)
		{
			AdvParamSettingData data;
			return table.TryGetValue(name, out data) && value != null && data.TrySet(value);
		}

		/// <summary>
		/// Null when there is no such parameter.
		/// </summary>
		public AdvParamSettingData GetValue(string name)
		{
			AdvParamSettingData data;
			table.TryGetValue(name, out data);
			return data;
		}

		public bool TryGetValue(string name, out AdvParamSettingData data)
		{
			return table.TryGetValue(name, out data);
		}

		/// <summary>
		/// The @param command: `Name=Value`, where a number may also be `Other+N` or `Other-N`
		/// (e.g. Score=Score+10).
		/// </summary>
		internal void Assign(string expression)
		{
			int equals = expression.IndexOf('=');
			AdvParamSettingData data = equals > 0 ? GetValue(expression.Substring(0, equals).Trim()) : null;
			if (data == null)
			{
				Debug.LogError("Utage: @param " + expression + ": no such parameter");
				return;
			}
			string value = expression.Substring(equals + 1).Trim();
			Match sum = Regex.Match(value, @"^(\w+)\s*([-+])\s*([0-9.]+)$");
			AdvParamSettingData left;
			if (sum.Success && data.Type != "String" && TryGetValue(sum.Groups[1].Value, out left))
			{
				double term = double.Parse(sum.Groups[3].Value, CultureInfo.InvariantCulture);
				double result = System.Convert.ToDouble(left.Parameter) + (sum.Groups[2].Value == "+" ? term : -term);
				value = result.ToString(CultureInfo.InvariantCulture);
			}
			if (!data.TrySet(value))
				Debug.LogError("Utage: @param " + expression + ": not a " + data.Type);
		}
	}
}
