/*
 * Data for one story still: ids, chapter, flags and change timestamps. Asset names come from
 * still_id, e.g. still_id 12 yields "still_12" and "voice_12".
 */
namespace App.Model
{
	public class ScenarioStill : AppModel
	{
		public ScenarioStill ()
		{
		}

		public int consume_ticket_save = 1;
		public int story_id;
		public int still_id;
		public string still_name;
		public int chapter;
		public Bool voice_flag;
		public Bool have_flag;

		public long last_changed_time_thumb;
		public long last_changed_time_original;
		public long last_changed_time_voice;

		public string StillAssetName
		{
			get
			{
				return string.Format(StillAssetNameFormat, still_id);
			}
		}

		public string VoiceAssetName
		{
			get
			{
				return string.Format(VoiceAssetNameFormat, still_id);
			}
		}

		public const string StillAssetNameFormat = "still_{0}";
		public const string VoiceAssetNameFormat = "voice_{0}";
	}
}
