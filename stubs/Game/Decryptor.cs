// Stand-in for the game's asset bundle decryptor: its key and algorithm are not in these sources and no cipher is written; the bytes pass through unchanged (DESIGN "Protected data").
namespace App.Data
{
	public class Decryptor
	{
		public static readonly Decryptor Instance = new Decryptor();

		public byte[] Decrypt(byte[] bytes)
		{
			return bytes;
		}
	}
}
