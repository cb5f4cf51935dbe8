// The player's hands and eyes: starts the stand-in server and a scene, runs typed commands and reads the
// screen back as text. The start (Program) and the tests use it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using Utage;
using App.Widget;

public class Player
{
	public StandIn.StandInServer Server;

	int outputShown, errorsShown;
	string worldFile;

	public Player(string saveFolder, string scene = "Title")
	{
		Server = new StandIn.StandInServer(0);
		worldFile = Path.Combine(saveFolder, "server.json");
		if (File.Exists(worldFile))
			Server.State = JsonSerializer.Deserialize<StandIn.ServerState>(File.ReadAllText(worldFile), WorldJson);
		Server.Start();
		BaseConfig.ApiServer = Server.ApiUrl;
		BaseConfig.AssetServer = Server.AssetUrl;
		Host.PrefsFolder = saveFolder;
		Host.SceneBuilder = Scenes.Build;
		Host.LevelNames = Scenes.Names;
		Host.LoadScene(scene);
		Host.RunUntilIdle();
		SaveWorld();
	}

	/// <summary>
	/// Runs one command, lets the game run until nothing is pending and returns the screen.
	/// </summary>
	public string Do(string command)
	{
		string[] words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "look";
		string name = words.Length > 1 ? words[1] : "";
		string rest = words.Length > 2 ? words[2] : "";
		string problem = null;
		var engine = UnityEngine.Object.FindObjectOfType<AdvEngine>();
		switch (verb)
		{
		case "click":
			var button = Buttons().FirstOrDefault(b => b.Key == name).Value;
			if (button == null)
				problem = "no button " + name;
			else
				button.Click();
			break;
		case "type":
			var input = Host.Find(name)?.GetComponent<UIInput>();
			if (input == null)
				problem = "no input field " + name;
			else
			{
				input.value = rest;
				input.Submit();
			}
			break;
		case "slide":
			var slider = Host.Find(name)?.GetComponent<UISlider>();
			float value;
			if (slider == null || !float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				problem = "no slider " + name + " or no value";
			else
				slider.value = value;
			break;
		case "next":
			if (engine == null || !engine.Next())
				problem = "no page waits for a tap";
			break;
		case "choose":
			int choice;
			if (engine == null || !int.TryParse(name, out choice) || !engine.Select(choice - 1))
				problem = "no such choice";
			break;
		case "wait":
			float seconds;
			if (float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				Host.Wait(seconds);
			else
				problem = "wait needs seconds";
			break;
		case "look":
			break;
		default:
			problem = "unknown command " + verb;
			break;
		}
		Host.RunUntilIdle();
		SaveWorld();
		return (problem == null ? "" : "(" + problem + ")\n") + Look();
	}

	/// <summary>
	/// The scene name, what happened outside the screen since the last look, the screen, the story's
	/// page and choices, and the open message box.
	/// </summary>
	public string Look()
	{
		var text = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
		for (; outputShown < Host.Output.Count; outputShown++)
			text.Append("out: " + Host.Output[outputShown] + "\n");
		// A script that fails every frame fails the same way: one line with a count.
		foreach (var same in Host.Errors.Skip(errorsShown).GroupBy(e => e.GetType().Name + " in " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ": " + e.Message))
			text.Append("error: " + same.Key + (same.Count() > 1 ? " (" + same.Count() + " times)" : "") + "\n");
		errorsShown = Host.Errors.Count;
		var names = Buttons().ToDictionary(b => b.Value, b => b.Key);
		var lines = new List<string>();
		int dialogsAt = -1;
		foreach (var g in InOrder())
		{
			if (g.GetComponent<MessageBox>() != null)
			{
				if (dialogsAt < 0)
					dialogsAt = lines.Count;
				lines.Add("-- " + g.name + " --");
			}
			Describe(g, lines, names);
		}
		var story = new List<string>();
		var engine = UnityEngine.Object.FindObjectOfType<AdvEngine>();
		if (engine != null && engine.IsWaitPage)
		{
			string speaker = Shown(engine.nameText) && engine.nameText.text != "" ? engine.nameText.text + ": " : "";
			story.Add("Page: " + speaker + (Shown(engine.messageText) ? engine.messageText.text : "(window hidden)"));
		}
		if (engine != null && engine.SelectionManager.IsWaitSelect)
			story.Add("Choices: " + string.Join("  ", engine.SelectionManager.Selections.Select((s, i) => (i + 1) + ") " + s.Text)));
		lines.InsertRange(dialogsAt < 0 ? lines.Count : dialogsAt, story);
		foreach (var line in lines)
			text.Append(line + "\n");
		return text.ToString();
	}

	public void Dispose()
	{
		Host.Reset();
		Server.Dispose();
	}

	// The stand-in server keeps its world in memory; the host keeps it beside the saved prefs, so a
	// second start meets the same server (session, tickets, stills, panels, gifts).
	static readonly JsonSerializerOptions WorldJson = new JsonSerializerOptions { IncludeFields = true, Converters = { new PlayCountsJson() } };

	void SaveWorld()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(worldFile));
		lock (Server.State)
			File.WriteAllText(worldFile, JsonSerializer.Serialize(Server.State, WorldJson));
	}

	// Play counts are keyed by (story, chapter, scene), which JSON keys cannot hold: rows of four numbers.
	class PlayCountsJson : JsonConverter<Dictionary<(int, int, int), int>>
	{
		public override Dictionary<(int, int, int), int> Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
		{
			return JsonSerializer.Deserialize<int[][]>(ref reader, options).ToDictionary(r => (r[0], r[1], r[2]), r => r[3]);
		}

		public override void Write(Utf8JsonWriter writer, Dictionary<(int, int, int), int> counts, JsonSerializerOptions options)
		{
			JsonSerializer.Serialize(writer, counts.Select(c => new[] { c.Key.Item1, c.Key.Item2, c.Key.Item3, c.Value }), options);
		}
	}

	static bool Shown(TextArea2D area)
	{
		return area != null && area.gameObject.activeInHierarchy;
	}

	// Message boxes come after the rest of the screen, as they lie on top of it.
	static IEnumerable<GameObject> InOrder()
	{
		var dialogs = new List<GameObject>();
		var all = new List<GameObject>();
		foreach (var root in Host.Objects.Where(g => g.transform.parent == null && g.activeSelf))
			Walk(root, all, dialogs);
		foreach (var dialog in dialogs)
			Walk(dialog, all, null);
		return all;
	}

	static void Walk(GameObject g, List<GameObject> all, List<GameObject> dialogs)
	{
		if (dialogs != null && g.GetComponent<MessageBox>() != null)
		{
			dialogs.Add(g);
			return;
		}
		all.Add(g);
		for (int i = 0; i < g.transform.childCount; i++)
		{
			var child = g.transform.GetChild(i).gameObject;
			if (child.activeSelf)
				Walk(child, all, dialogs);
		}
	}

	// Shown buttons by name; a name seen again gets #2, #3 (rows of a list).
	static List<KeyValuePair<string, UIButton>> Buttons()
	{
		var seen = new Dictionary<string, int>();
		var list = new List<KeyValuePair<string, UIButton>>();
		foreach (var g in InOrder())
		{
			var button = g.GetComponent<UIButton>();
			if (button == null || !button.isEnabled)
				continue;
			int n;
			seen.TryGetValue(g.name, out n);
			seen[g.name] = ++n;
			list.Add(new KeyValuePair<string, UIButton>(n == 1 ? g.name : g.name + "#" + n, button));
		}
		return list;
	}

	static void Describe(GameObject g, List<string> lines, Dictionary<UIButton, string> names)
	{
		var input = g.GetComponent<UIInput>();
		var label = g.GetComponent<UILabel>();
		var slider = g.GetComponent<UISlider>();
		var toggle = g.GetComponent<UIToggle>();
		var texture = g.GetComponent<UITexture>();
		var mesh = g.GetComponent<MeshRenderer>();
		var lwf = g.GetComponent<LWFSampleObject>();
		var sprite = g.GetComponent<UISprite>();
		var button = g.GetComponent<UIButton>();
		if (input != null)
			lines.Add(g.name + " = " + input.value);
		else if (label != null && label.text != "")
			lines.Add(g.name + ": " + label.text.Replace("\n", " / "));
		if (slider != null)
			lines.Add(g.name + " = " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
		if (texture != null && texture.enabled && texture.mainTexture != null)
			lines.Add(g.name + ": image " + texture.mainTexture.name);
		if (mesh != null && mesh.material.mainTexture != null)
			lines.Add(g.name + ": image " + mesh.material.mainTexture.name);
		if (lwf != null && lwf.Textures.Count > 0)
			lines.Add(g.name + ": " + lwf.Textures.Count + " photos");
		if (sprite != null && sprite.enabled)
			Inline(lines, "(" + g.name + ")");
		if (button != null && names.ContainsKey(button))
			Inline(lines, "[" + names[button] + (toggle != null && toggle.value ? " (on)" : "") + "]");
	}

	// Buttons and marks that follow one another share a line.
	static void Inline(List<string> lines, string item)
	{
		int last = lines.Count - 1;
		if (last >= 0 && lines[last].Length > 0 && lines[last][0] == item[0])
			lines[last] += " " + item;
		else
			lines.Add(item);
	}
}
