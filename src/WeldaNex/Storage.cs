using System.Text;

namespace WeldaNex
{
	/// <summary>
	/// A store of byte entries under one root key name; each subclass decides where the bytes live.
	/// Text entries are kept as UTF-8.
	/// </summary>
	public abstract class Storage
	{
		protected readonly string rootKeyName;

		protected Storage(string rootKeyName_)
		{
			rootKeyName = rootKeyName_;
		}

		public abstract bool Write(string key, byte[] bytes);

		/// <summary>
		/// Null when there is no entry for the key.
		/// </summary>
		public abstract byte[] ReadBytes(string key);

		public abstract void Delete(string key);

		/// <summary>
		/// Removes every entry under the root key name.
		/// </summary>
		public abstract void Clear();

		public void WriteString(string key, string text)
		{
			Write(key, Encoding.UTF8.GetBytes(text));
		}

		public string ReadString(string key)
		{
			byte[] bytes = ReadBytes(key);
			if (bytes == null)
			{
				return null;
			}
			return Encoding.UTF8.GetString(bytes);
		}
	}
}
