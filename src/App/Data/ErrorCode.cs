namespace App.Data
{
	/// <summary>
	/// Error codes of the game API; the server sends them as error_code. An asset load has its own
	/// AssetBundleLoader.ErrorCode.
	/// </summary>
	public enum ErrorCode
	{
		None = 0,
		NetworkError = 1,
		InvalidRequest = 2,
		DataLocked = 3,
		AssetBundleLoadError = 4,
		SessionError = 5,
		NotEnoughTicket = 6,
		ServerError = 7,
	}
}
