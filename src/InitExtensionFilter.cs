using System;
using System.Collections.Generic;

public static partial class InitExtension
{
	// A new list of the items that pass the filter (all of them when it is null).
	public static List<T> FilterList<T>(this ICollection<T> list, Func<T, bool> filter = null)
	{
		List<T> ret = new List<T>();

		if (list != null)
		{
			foreach (T value in list)
			{
				ret.Filter(value, filter);
			}
		}

		return ret;
	}
}
