// Stand-in for Unity's SystemInfo (engine absent here): a device id made once per data folder and kept there.
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string s_dir, s_id;

		public static string deviceUniqueIdentifier
		{
			get
			{
				string dir = Application.persistentDataPath;
				if (s_id != null && s_dir == dir) return s_id;
				string file = Path.Combine(dir, "device-id.txt");
				string id = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
				if (id.Length == 0) { id = Guid.NewGuid().ToString("N"); File.WriteAllText(file, id); }
				s_dir = dir; s_id = id;
				return id;
			}
		}
	}
}
