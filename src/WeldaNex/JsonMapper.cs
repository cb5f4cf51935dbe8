using System;

namespace WeldaNex {
	public class JsonMapper {
		
		public JsonMapper ()
		{
		}
		
		/// <summary>
		/// Runs before the first ToObject or ToJson call, so LitJson writes floats as doubles and
		/// reads JSON doubles into float fields and ints into long fields.
		/// </summary>
		static JsonMapper ()
		{
			LitJson.JsonMapper.RegisterExporter<float>(new LitJson.ExporterFunc<float>((float obj, LitJson.JsonWriter writer) => {
				writer.Write(System.Convert.ToDouble(obj));
			}
));
			LitJson.JsonMapper.RegisterImporter<double, float>(new LitJson.ImporterFunc<double, float>((double input) => {
				return System.Convert.ToSingle(input);
			}
));
			LitJson.JsonMapper.RegisterImporter<int, long>(new LitJson.ImporterFunc<int, long>((int input) => {
				return System.Convert.ToInt64(input);
			}
));
		}
		
		public static T ToObject<T>(string json)
		{
			return LitJson.JsonMapper.ToObject<T>(json);
		}
		
		public static string ToJson(object obj)
		{
			return LitJson.JsonMapper.ToJson(obj);
		}
	}
}
