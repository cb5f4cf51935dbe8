// Stand-in for Utage's smaller engine parts (Utage not shipped): scenario data, player, input, choices, page, backlog, config and message command.
using System.Collections.Generic;
using UnityEngine;

namespace Utage
{
	// Built by the engine stand-in's AssetFactory from a .scenario file.
	public class AdvScenarioDataExported : Object
	{
		internal readonly string Text;

		public AdvScenarioDataExported(string name, string text)
		{
			this.name = name;
			Text = text;
		}
	}

	public class AdvScenarioPlayer : MonoBehaviour
	{
		// Scene wiring: receives OnDoCommand(AdvCommandSendMessage) from @sendmessage.
		public GameObject SendMessageTarget;

		// Scenario text needs no loading here.
		public bool IsWaitLoading { get { return false; } }
	}

	public class AdvCommandSendMessage
	{
		public string Name { get; private set; }
		public string Arg2 { get; private set; }

		internal AdvCommandSendMessage(string name, string arg2)
		{
			Name = name;
			Arg2 = arg2;
		}
	}

	// Takes story taps in Utage; here the engine only checks whether it is active.
	public class AdvInputManager : MonoBehaviour { }

	public class AdvUiSelectionManager : MonoBehaviour { }

	public class AdvSelection
	{
		public string Text;
		public string JumpLabel;
	}

	public class AdvSelectionManager : MonoBehaviour
	{
		public List<AdvSelection> Selections = new List<AdvSelection>();

		public bool IsWaitSelect { get { return Selections.Count > 0; } }
	}

	public class AdvPage
	{
		public int PageNo { get; internal set; }
	}

	public class AdvBacklog
	{
		public string CharacterName { get; internal set; }
		public string Text { get; internal set; }
	}

	public class AdvBacklogManager
	{
		public List<AdvBacklog> Backlogs { get; } = new List<AdvBacklog>();
	}

	public class AdvConfig
	{
		public float BgmVolume = 1f;
		public float SeVolume = 1f;
	}

	// Utage's system save: here only the config volumes, kept in PlayerPrefs.
	public class AdvSystemSaveData
	{
		AdvConfig config;

		internal AdvSystemSaveData(AdvConfig config) { this.config = config; }

		internal void Read()
		{
			config.BgmVolume = PlayerPrefs.GetFloat("Utage.BgmVolume", config.BgmVolume);
			config.SeVolume = PlayerPrefs.GetFloat("Utage.SeVolume", config.SeVolume);
		}

		public void Write()
		{
			PlayerPrefs.SetFloat("Utage.BgmVolume", config.BgmVolume);
			PlayerPrefs.SetFloat("Utage.SeVolume", config.SeVolume);
			PlayerPrefs.Save();
		}
	}
}
