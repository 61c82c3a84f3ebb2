using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public static partial class InitExtension
{
	/// <summary>
	/// int로 강제형변환.
	/// </summary>
	/// <param name="obj">변환할 객체.</param>
	/// <returns></returns>
	public static int ToInt32(this object obj)
	{
		return Convert.ToInt32(obj);
	}

	/// <summary>
	/// DateTime으로 강제형변환.
	/// </summary>
	/// <param name="obj">변환할 객체.</param>
	/// <returns></returns>
	public static DateTime ToDateTime(this object obj)
	{
		return Convert.ToDateTime(obj);
	}

	/// <summary>
	/// 패딩된 초까지 나옴. 1.HH:MM:SS -> 예: 00:00:00.00:00:04.00:02:58.00:12:30.12:00:01.
	/// </summary>
	/// <param name="ts"></param>
	/// <returns></returns>
	public static string ToString2(this TimeSpan ts)
	{
		StringBuilder sb = new StringBuilder();
		
		if (ts.Ticks < 0)
		{
			sb.Append('-');
		}
		
		if (ts.Days != 0)
		{
			sb.Append(Math.Abs(ts.Days));
			sb.Append('.');
		}
		
		sb.Append(Math.Abs(ts.Hours).ToString("D2"));
		sb.Append(':');
		sb.Append(Math.Abs(ts.Minutes).ToString("D2"));
		sb.Append(':');
		sb.Append(Math.Abs(ts.Seconds).ToString("D2"));
		
		return sb.ToString();
	}

	/// <summary>
	/// 리스트에 아이템을 추가합니다. null 식으로 필터링도 가능.
	/// </summary>
	/// <param name="list">추가할 리스트.</param>
	/// <param name="value">추가할 아이템.</param>
	/// <param name="filter">필터.</param>
	public static void Filter<T>(this ICollection<T> list, T value, Func<T, bool> filter = null)
	{
		if (list != null)
		{
			if (filter == null)
			{
				list.Add(value);
			}
			else if (filter(value))
			{
				list.Add(value);
			}
		}
	}

	/// <summary>
	/// 리스트의 아이템을 랜덤순으로 리스트에 넣어 돌려줍니다. null 식으로 필터링도 가능.
	/// </summary>
	/// <param name="list">원본 리스트.</param>
	/// <param name="filter">필터.</param>
	/// <returns></returns>
	public static List<T> RandomList<T>(this ICollection<T> list, Func<T, bool> filter = null)
	{
		List<T> ret = new List<T>();
		
		if (list != null)
		{
			Random rand = new Random();
			List<T> _list = list.FilterList(filter);
			
			while (_list.Count > 0)
			{
				int index = rand.Next(0, _list.Count);
				
				ret.Add(_list[index]);
				_list.RemoveAt(index);
			}
		}
		
		return ret;
	}
}
