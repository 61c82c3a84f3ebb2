// Stand-in for ExitGames.Client.Photon's Hashtable and Protocol (outside library, absent here): property table and big-endian int packing.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; TryGetValue(key, out v); return v; }
			set { base[key] = value; }
		}
	}

	public static class Protocol
	{
		public static void Serialize(int value, byte[] target, ref int targetOffset)
		{
			for (int shift = 24; shift >= 0; shift -= 8)
				target[targetOffset++] = (byte)(value >> shift);
		}

		public static void Deserialize(out int value, byte[] source, ref int offset)
		{
			value = 0;
			for (int i = 0; i < 4; i++)
				value = (value << 8) | source[offset++];
		}
	}
}
