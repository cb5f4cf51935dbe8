/*
 * Server metadata for one story; ChapterState reads total_chapter, scene_per_chapter and the
 * ending and epilogue scene counts from it to size each chapter.
 */
namespace App.Model
{
	public class StoryInfo : AppModel
	{
		public StoryInfo ()
		{
		}

		public enum SpecialFlag
		{
			False = 0,
			True = 1
		}

		public int story_id;
		public string story_name;
		public string description;
		public int consume_ticket;
		public long published_time;
		public SpecialFlag special_flag;
		public int happy_end_favorability;
		public int happy_end_assist_ticket;
		public int total_chapter;
		public int scene_per_chapter;
		public int normal_end_scene;
		public int happy_end_scene;
		public int epilogue_scene;
		public long last_changed_time_thumb;
		public long last_changed_time_description;
		public long last_changed_time_scenario;
		public long last_changed_time_ending;
		
		public bool IsSpecial
		{
			get
			{
				// Only the value 1 counts as special; 0 or any other stored number gives false.
				return (special_flag == SpecialFlag.True);
			}
		}
	}
}
