/*
 * Checks a first and last name against required, length and character rules for the current
 * session language, and throws a ValidationException with a localized message for the first rule
 * that fails. UserName holds the two parts. For non-English input the validator relies on a
 * CharValidator component on the same GameObject.
 */
using UnityEngine;

namespace App.Model
{
	[System.Serializable]
	public class UserName
	{
		public string FirstName;
		public string LastName;
		
		public UserName ()
		{
		}
		
		public UserName (string first, string last)
		{
			this.FirstName = first;
			this.LastName = last;
		}
		
		/// <summary>
		/// Throws NullReferenceException if either part is null.
		/// </summary>
		public void Trim()
		{
			FirstName = FirstName.Trim();
			LastName = LastName.Trim();
		}
	}
	
	[RequireComponent(typeof(CharValidator))]
	public class UserNameValidator : MonoBehaviour
	{
		[SerializeField]
		private CharValidator validator;
		
		/// <summary>
		/// Looks the component up the first time it is needed and caches it; RequireComponent makes
		/// sure one is attached.
		/// </summary>
		private CharValidator Validator {
			get{ return validator ?? (validator = GetComponent<CharValidator>());}
		}
		
		/// <summary>
		/// Each rule runs on both parts before the next rule, so a missing name is reported before
		/// a long one; the required check also keeps the later checks from reading a null string.
		/// </summary>
		public void Validate(UserName userName) 
		{
			ValidateMinChars(userName.FirstName);
			ValidateMinChars(userName.LastName);
			
			ValidateCharsLimit(userName.FirstName);
			ValidateCharsLimit(userName.LastName);
			
			ValidateCharacters(userName.FirstName);
			ValidateCharacters(userName.LastName);
		}

		public void ValidateMinChars(string text)
		{
			if (string.IsNullOrEmpty(text)) {
				throw new App.Model.ValidationException(Localization.Get("validation_error_required"));
			}
		}
		
		public void ValidateCharsLimit(string text)
		{
			int limit = UserNameCharsLimit;
			// A name exactly at the limit passes.
			if (text.Length > limit) {
				throw new App.Model.ValidationException(Localization.Get("validation_error_char_limit"));
			}
		}
		
		public void ValidateCharacters(string text)
		{
			// English accepts only printable ASCII, 0x20 (space) through 0x7E; an empty string
			// passes this loop.
			if (Session.CurrentLanguage == Language.English) 
			{
				foreach (var c in text) 
				{
					if (c < 0x20 || c > 0x7e) {
						throw new App.Model.ValidationException(string.Format(Localization.Get("validation_error_invalid_char")));
					} 
				}
			}
			else
			{
				// Other languages must pass the CharValidator set check and then the hankaku
				// check.
				if (!Validator.Contains(text)) {
					throw new App.Model.ValidationException(string.Format(Localization.Get("validation_error_invalid_char")));
				}
				
				if (!IsZenkaku(text)) {
					throw new App.Model.ValidationException(string.Format(Localization.Get("validation_error_not_zenkaku")));
				}
			}
		}
		
		public bool IsZenkaku(string str)
		{
			return !Validator.ContainHankaku(str);
		}
		
		public static int UserNameCharsLimit
		{
			get {
				if (Session.CurrentLanguage == Language.English) {
					return AppConfig.UserNameCharsLimitEnglish;
				}
				return AppConfig.UserNameCharsLimitJapanease;
			}
		}
	}
}
