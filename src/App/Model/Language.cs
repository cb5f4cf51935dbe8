/*
 * Sent as its int value (Japanese 0, English 1) in login and registration.
 */
namespace App.Model
{
	public enum Language
	{
		Japanese,
		English,
	}
}
