namespace App.Model
{
	/// <summary>
	/// Its message is shown to the player as it is, so it is already localized.
	/// </summary>
	public class ValidationException : System.Exception
	{
		public ValidationException(string message) : base(message)
		{
		}
	}
}
