// Stand-in for the game's asset server (not rebuilt): builds each bundle from placeholder files (a blank
// 1x1 PNG, a short silent WAV, short scenarios in the Utage stand-in's text format), nested as
// AssetBundleDecoder expects: outer zip -> one .bytes entry (the middle zip, "encrypted" = unchanged) ->
// one .bytes entry (the final zip). A zip's first entry is its main asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace StandIn
{
	public static class AssetBundles
	{
		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==");

		// path relative to the asset root, e.g. "scenario/1" or "still_thumb/3"; null when there is no such bundle.
		public static byte[] Get(ServerState state, string path)
		{
			string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			int id;
			if (parts.Length < 2 || !int.TryParse(parts[1], out id)) {
				return null;
			}
			var files = new List<(string name, byte[] bytes)>();
			StoryRecord story = state.Story(id);
			switch (parts[0]) {
			case "scenario":
				if (story == null) return null;
				AddScenarios(files, story);
				break;
			case "still":
			case "still_thumb":
				var still = state.Stills.Find(s => s.still_id == id);
				if (still == null) return null;
				files.Add(("still_" + id + ".png", BlankPng));
				if (parts[0] == "still" && still.voice_flag == 1) {
					files.Add(("voice_" + id + ".wav", SilentWav()));
				}
				break;
			case "panel":
			case "panel_thumb":
				if (!state.Panels.Exists(p => p.pannel_id == id)) return null;
				files.Add(("panel_" + id + ".png", BlankPng));
				break;
			case "storyline":
				if (story == null) return null;
				files.Add(("storyline_" + id + ".png", BlankPng));
				break;
			case "endroll":
				if (story == null) return null;
				for (int i = 1; i <= 8; i++) {
					files.Add(("photo" + i + ".png", BlankPng));
				}
				break;
			default:
				return null;
			}
			byte[] middle = Zip(new List<(string, byte[])> { ("bundle.bytes", Zip(files)) });
			return Zip(new List<(string, byte[])> { ("bundle.bytes", middle) });
		}

		static byte[] Zip(List<(string name, byte[] bytes)> files)
		{
			var stream = new MemoryStream();
			using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true)) {
				foreach (var file in files) {
					using (var entry = zip.CreateEntry(file.name).Open()) {
						entry.Write(file.bytes, 0, file.bytes.Length);
					}
				}
			}
			return stream.ToArray();
		}

		// 0.1 s of 8 kHz 8-bit mono silence.
		static byte[] SilentWav()
		{
			int samples = 800;
			var stream = new MemoryStream();
			var w = new BinaryWriter(stream);
			w.Write(Encoding.ASCII.GetBytes("RIFF"));
			w.Write(36 + samples);
			w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			w.Write(16);
			w.Write((short)1); // PCM
			w.Write((short)1); // mono
			w.Write(8000);     // sample rate
			w.Write(8000);     // byte rate
			w.Write((short)1); // block align
			w.Write((short)8); // bits
			w.Write(Encoding.ASCII.GetBytes("data"));
			w.Write(samples);
			for (int i = 0; i < samples; i++) {
				w.Write((byte)128);
			}
			return stream.ToArray();
		}

		// Names and labels as SceneState builds them: setting "story{N}_setting Setting", start scenario
		// "story{N}_0", a scenario a chapter "story{N}_{chapter}{ending}" with labels "c{chapter}s{scene}{e}"
		// (ending ""/"happy"/"normal", e ""/"h"/"n"), and the epilogue "story{N}_ep" with labels "eps{scene}".
		// Every chapter gets all three endings: the suffix follows the story's LastClearStatus.
		static void AddScenarios(List<(string, byte[])> files, StoryRecord story)
		{
			int n = story.story_id;
			files.Add(("story" + n + "_setting Setting.setting", Utf8(
				"Score,Int,0\nChoice,String,\nNameOff,Bool,false\nGUIOff,Bool,false\nHeroineFirstName,String,\nHeroineLastName,String,\n")));
			files.Add(("story" + n + "_0.scenario", Utf8("*start\n@param GUIOff=false\n")));
			string[] endings = { "", "happy", "normal" };
			for (int chapter = 1; chapter <= story.total_chapter; chapter++) {
				foreach (string ending in endings) {
					// As ChapterState.TotalScenesCount: the last chapter of a non-special story has the ending's count.
					int scenes = story.scene_per_chapter;
					if (chapter == story.total_chapter && story.special_flag == 0 && ending != "") {
						scenes = ending == "happy" ? story.happy_end_scene : story.normal_end_scene;
					}
					var text = new StringBuilder();
					for (int scene = 1; scene <= scenes; scene++) {
						string title = story.story_name + ", chapter " + chapter + ", scene " + scene;
						if (ending != "" && chapter == story.total_chapter && scene == scenes) {
							title += " (" + ending + " end)";
						}
						text.Append(Scene("c" + chapter + "s" + scene + (ending == "" ? "" : ending.Substring(0, 1)), title));
					}
					files.Add(("story" + n + "_" + chapter + ending + ".scenario", Utf8(text.ToString())));
				}
			}
			var epilogue = new StringBuilder();
			for (int scene = 1; scene <= story.epilogue_scene; scene++) {
				epilogue.Append(Scene("eps" + scene, story.story_name + ", epilogue, scene " + scene));
			}
			files.Add(("story" + n + "_ep.scenario", Utf8(epilogue.ToString())));
		}

		// Pages (one without the name, one without the GUI), a choice that sets Score and Choice (the strings GameState.LastChoiceResult knows),
		// a closing page, then the message AdvStoryController.OnDoCommand ends a scene with.
		static string Scene(string label, string title)
		{
			return "*" + label + "\n"
				+ title + "\n"
				+ "@param NameOff=true\nAoi: (a voice from somewhere) Good morning.\n@param NameOff=false\n"
				+ "@param GUIOff=true\nThe sky over the station.\n@param GUIOff=false\n"
				+ "Aoi: You came! I was waiting for you.\n"
				+ "Aoi: Where shall we go today?\n"
				+ "@select " + label + "_a|Park " + label + "_b|Station\n"
				+ "*" + label + "_a\n@param Score=1\n@param Choice=Best Choice\n@jump " + label + "_end\n"
				+ "*" + label + "_b\n@param Score=0\n@param Choice=Good Choice\n"
				+ "*" + label + "_end\n"
				+ "Aoi: That was fun. See you tomorrow.\n"
				+ "@sendmessage GoToClearScene\n";
		}

		static byte[] Utf8(string text)
		{
			return new UTF8Encoding(false).GetBytes(text);
		}
	}
}
