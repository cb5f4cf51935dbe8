/*
 * Fills a label with one backlog entry: the speaker's name on its own line when present, then the
 * text as NGUI markup.
 */
using UnityEngine;
using Utage;

namespace App.Widget
{
	public class BacklogItemView : MonoBehaviour
	{
		public UILabel logLabel;

		public void Initialize(AdvBacklog backlog)
		{
			var dataBody = (!string.IsNullOrEmpty(backlog.CharacterName) ? backlog.CharacterName + "\n" : string.Empty) + backlog.Text;
			var body = new TextData(dataBody);
			logLabel.text = body.ToNguiText();
		}
	}
}
