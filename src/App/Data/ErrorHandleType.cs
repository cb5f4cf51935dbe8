namespace App.Data
{
	/// <summary>
	/// How the player is let out of an error; the server sends it as error_type.
	/// </summary>
	public enum ErrorHandleType
	{
		Fatal = 0,
		Interruption = 1,
		Retryable = 2,
		QuitApplication = 3,
	}
}
