/*
 * Adds a Find extension to any sequence that returns the first item equal to a given object by
 * Equals, or default when none matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Collections.Generic
{
	public static class ListExtenction
	{
		public static T Find<T>(this IEnumerable<T> _list, object toFind) 
		{
			foreach (T item in _list)
			{
	            if (item.Equals(toFind))
	                return item;
	        }
	        return default(T);
		} 
	}   
}
