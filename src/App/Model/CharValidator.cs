using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace App.Model
{
	/// <summary>
	/// The allowed characters are those listed in the "chars" text resource; its line breaks only
	/// group the list.
	/// </summary>
	public class CharValidator : MonoBehaviour
	{
		private HashSet<char> allowedChars;

		private HashSet<char> AllowedChars
		{
			get
			{
				if (allowedChars == null)
				{
					allowedChars = new HashSet<char>(Resources.Load<TextAsset>("chars").text);
					allowedChars.Remove('\r');
					allowedChars.Remove('\n');
				}
				return allowedChars;
			}
		}

		/// <summary>
		/// True when every character of the text is allowed; an empty text passes.
		/// </summary>
		public bool Contains(string text)
		{
			return AllowedChars.IsSupersetOf(text);
		}

		/// <summary>
		/// Half-width (hankaku) means printable ASCII, 0x20 to 0x7e, or half-width katakana, U+FF61
		/// to U+FF9F.
		/// </summary>
		public bool ContainHankaku(string text)
		{
			return text.Any(c => (c >= 0x20 && c <= 0x7e) || (c >= 0xff61 && c <= 0xff9f));
		}
	}
}
