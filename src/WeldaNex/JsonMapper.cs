/*
 * Routes JSON conversion through LitJson after the static constructor registers global converters:
 * floats are written as doubles, and JSON doubles and ints are read into float and long targets.
 */
using System;

namespace WeldaNex {
	public class JsonMapper {
		
		public JsonMapper ()
		{
		}
		
		static JsonMapper ()
		{
			LitJson.JsonMapper.RegisterExporter<float>((obj, writer) => {
				writer.Write(System.Convert.ToDouble(obj));
			});
			LitJson.JsonMapper.RegisterImporter<double, float>(input => {
				return System.Convert.ToSingle(input);
			});
			LitJson.JsonMapper.RegisterImporter<int, long>(input => {
				return System.Convert.ToInt64(input);
			});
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
