using System;
using System.IO;
using System.Xml.Serialization;

namespace App.Model
{
	/// <summary>
	/// Saved state written as XML of the runtime type. Subclasses need a public parameterless
	/// constructor, and members typed with a base class list the derived ones with [XmlInclude].
	/// </summary>
	public class XmlSerializableModel
	{
		public string Serialize()
		{
			XmlSerializer serializer = new XmlSerializer(GetType());
			using (StringWriter writer = new StringWriter())
			{
				serializer.Serialize(writer, this);
				return writer.ToString();
			}
		}

		/// <summary>
		/// Returns null when the text is not a saved T. OnDeserialized runs on the loaded object
		/// before it is returned.
		/// </summary>
		public static T Deserialize<T>(string xml) where T : XmlSerializableModel
		{
			T model;
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				using (StringReader reader = new StringReader(xml))
				{
					model = (T)serializer.Deserialize(reader);
				}
			}
			catch (InvalidOperationException e)
			{
				Debug.LogError("XmlSerializableModel::Deserialize: " + e.Message);
				return null;
			}
			model.OnDeserialized();
			return model;
		}

		/// <summary>
		/// Restores what the XML does not hold, such as parent links.
		/// </summary>
		public virtual void OnDeserialized()
		{
		}
	}
}
