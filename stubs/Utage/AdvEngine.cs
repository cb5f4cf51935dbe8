// Stand-in for Utage's AdvEngine (Utage not shipped): a plain runner of the scenario text format in README, not the engine.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Utage
{
	public class AdvEngine : MonoBehaviour
	{
		// Scene wiring, both optional: where the shown page's speaker and text are written.
		public TextArea2D nameText;
		public TextArea2D messageText;

		class Line { public string command, arg, name; }

		AdvSystemSaveData systemSaveData;
		AdvSelectionManager selectionManager;
		AdvScenarioPlayer scenarioPlayer;

		// Every booted scenario's lines in boot order, each scenario closed by an "end" line.
		List<Line> lines = new List<Line>();
		Dictionary<string, int> labels = new Dictionary<string, int>();
		int pc, runId, bootFrames;

		public AdvParamManager Param { get; } = new AdvParamManager();
		public AdvConfig Config { get; } = new AdvConfig();
		public AdvPage Page { get; private set; } = new AdvPage();
		public AdvBacklogManager BacklogManager { get; } = new AdvBacklogManager();
		public AdvSystemSaveData SystemSaveData { get { return systemSaveData ?? (systemSaveData = new AdvSystemSaveData(Config)); } }
		public AdvSelectionManager SelectionManager { get { return selectionManager ?? (selectionManager = FindOrAdd<AdvSelectionManager>()); } }
		public AdvScenarioPlayer ScenarioPlayer { get { return scenarioPlayer ?? (scenarioPlayer = FindOrAdd<AdvScenarioPlayer>()); } }

		// True until a boot has settled, two frames after BootFromExportData.
		public bool IsWaitBootLoading { get; private set; } = true;
		public bool IsLoading { get { return IsWaitBootLoading; } }

		// For the host: a page is shown and waits for the player's tap (Next).
		public bool IsWaitPage { get; private set; }

		T FindOrAdd<T>() where T : Component { return GetComponentInChildren<T>() ?? FindObjectOfType<T>() ?? gameObject.AddComponent<T>(); }

		void Awake()
		{
			// Made now, so scripts that look them up with FindObjectOfType find them.
			selectionManager = FindOrAdd<AdvSelectionManager>();
			scenarioPlayer = FindOrAdd<AdvScenarioPlayer>();
			SystemSaveData.Read();
		}

		void Update()
		{
			if (bootFrames > 0 && --bootFrames == 0)
				IsWaitBootLoading = false;
		}

		public void BootFromExportData(AdvSettingDataManager setting, AdvScenarioDataExported[] scenarios, string resourceUrl)
		{
			Param.Reset(setting);
			lines.Clear();
			labels.Clear();
			foreach (AdvScenarioDataExported scenario in scenarios)
				Parse(scenario);
			EndScenario();
			Page = new AdvPage();
			BacklogManager.Backlogs.Clear();
			IsWaitBootLoading = true;
			bootFrames = 2;
		}

		void Parse(AdvScenarioDataExported scenario)
		{
			foreach (string raw in scenario.Text.Split('\n'))
			{
				string text = raw.Trim();
				if (text == "" || text.StartsWith("//"))
					continue;
				if (text.StartsWith("*"))
				{
					labels[text.Substring(1).Trim()] = lines.Count;
					continue;
				}
				if (text.StartsWith("@"))
				{
					string[] parts = text.Substring(1).Split(new[] { ' ', '\t' }, 2);
					lines.Add(new Line { command = parts[0], arg = parts.Length > 1 ? parts[1].Trim() : "" });
					continue;
				}
				int colon = text.IndexOf(':');
				string name = colon > 0 ? text.Substring(0, colon).Trim() : "";
				string body = colon > 0 ? text.Substring(colon + 1).Trim() : text;
				lines.Add(new Line { command = "page", name = name, arg = body.Replace("\\n", "\n") });
			}
			lines.Add(new Line { command = "end" });
		}

		public void StartGame() { Play(0); }

		public void StartGame(string label) { JumpScenario(label); }

		public void JumpScenario(string label)
		{
			int index;
			if (labels.TryGetValue(label, out index))
				Play(index);
			else
			{
				Debug.LogError("Utage: no scenario label " + label);
				EndScenario();
			}
		}

		// Whatever runs or waits is dropped.
		public void EndScenario()
		{
			runId++;
			IsWaitPage = false;
			SelectionManager.Selections.Clear();
		}

		// The player's tap: goes on from the shown page. Ignored while no page waits or while the
		// scene has switched story input off (AdvInputManager inactive).
		public bool Next()
		{
			if (!IsWaitPage || !InputEnabled)
				return false;
			IsWaitPage = false;
			Run(runId);
			return true;
		}

		// The player's choice, 0 for the first. The game switches the choices off together with
		// story input, so an inactive AdvInputManager blocks this too.
		public bool Select(int index)
		{
			List<AdvSelection> selections = SelectionManager.Selections;
			if (index < 0 || index >= selections.Count || !InputEnabled)
				return false;
			JumpScenario(selections[index].JumpLabel);
			return true;
		}

		static bool InputEnabled
		{
			get
			{
				AdvInputManager input = Host.Objects.Select(o => o.GetComponent<AdvInputManager>()).FirstOrDefault(c => c != null);
				return input == null || input.gameObject.activeInHierarchy;
			}
		}

		void Play(int index)
		{
			EndScenario();
			pc = index;
			Run(runId);
		}

		// Runs commands until a page or a choice waits or the scenario ends. A jump or end made by
		// a message receiver changes runId, and then that run goes on instead of this one.
		void Run(int id)
		{
			for (int steps = 0; steps < 100000; steps++)
			{
				Line line = lines[pc++];
				switch (line.command)
				{
				case "page":
					ShowPage(line);
					return;
				case "select":
					foreach (string option in Regex.Split(line.arg, @"\s+(?=[^\s|]+\|)"))
					{
						string[] parts = option.Split(new[] { '|' }, 2);
						SelectionManager.Selections.Add(new AdvSelection { JumpLabel = parts[0], Text = parts.Length > 1 ? Expand(parts[1]) : parts[0] });
					}
					return;
				case "end":
					EndScenario();
					return;
				case "jump":
					if (!labels.TryGetValue(line.arg, out pc))
					{
						JumpScenario(line.arg);
						return;
					}
					break;
				case "param":
					Param.Assign(line.arg);
					break;
				case "sendmessage":
					SendMessageCommand(line.arg);
					if (runId != id)
						return;
					break;
				default:
					Debug.LogError("Utage: unknown command @" + line.command);
					break;
				}
			}
			Debug.LogError("Utage: the scenario loops without a page");
			EndScenario();
		}

		void ShowPage(Line line)
		{
			Page.PageNo++;
			var backlog = new AdvBacklog { CharacterName = Expand(line.name), Text = Expand(line.arg) };
			BacklogManager.Backlogs.Add(backlog);
			if (nameText != null)
				nameText.text = backlog.CharacterName;
			if (messageText != null)
				messageText.text = backlog.Text;
			IsWaitPage = true;
		}

		void SendMessageCommand(string arg)
		{
			string[] parts = arg.Split(new[] { ' ', '\t' }, 2);
			GameObject target = ScenarioPlayer.SendMessageTarget;
			if (target == null)
			{
				Debug.LogWarning("Utage: no SendMessageTarget for @sendmessage " + arg);
				return;
			}
			var command = new AdvCommandSendMessage(parts[0], parts.Length > 1 ? parts[1].Trim() : "");
			target.SendMessage("OnDoCommand", command, SendMessageOptions.DontRequireReceiver);
		}

		// Utage's text tag <param=Name> shows a parameter, e.g. the heroine's name.
		string Expand(string text)
		{
			return Regex.Replace(text, @"<param=(\w+)>", m =>
			{
				AdvParamSettingData data;
				return Param.TryGetValue(m.Groups[1].Value, out data) ? System.Convert.ToString(data.Parameter, System.Globalization.CultureInfo.InvariantCulture) : m.Value;
			});
		}
	}
}
