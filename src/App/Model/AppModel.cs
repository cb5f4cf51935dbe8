namespace App.Model
{
	/// <summary>
	/// Base of the models read from the server (JSON) and saved on the device (XML). Both mappers
	/// create instances through the public parameterless constructor.
	/// </summary>
	public class AppModel
	{
		/// <summary>
		/// Flags arrive from the server as 0 and 1.
		/// </summary>
		public enum Bool
		{
			False = 0,
			True = 1,
		}

		public AppModel()
		{
		}
	}
}
