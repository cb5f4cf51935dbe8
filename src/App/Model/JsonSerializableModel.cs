namespace App.Model
{
	/// <summary>
	/// JSON of the public fields and readable properties, through WeldaNex.JsonMapper so floats and
	/// longs map as the server sends them. A broken text throws LitJson.JsonException.
	/// </summary>
	public static class JsonSerializableModel
	{
		public static string Serialize(object model)
		{
			return WeldaNex.JsonMapper.ToJson(model);
		}

		public static T Deserialize<T>(string json)
		{
			return WeldaNex.JsonMapper.ToObject<T>(json);
		}
	}
}
