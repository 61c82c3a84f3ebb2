/*
 * Reads and writes an object's public fields by name through reflection, which lets UI code
 * address config and database fields by name. Lookup failures are turned into a null or false
 * return instead of an exception.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Utils
{
	/// <summary>
	/// A missing field makes GetField return null. The call on it then throws, which is logged and
	/// turned into a null result.
	/// </summary>
	public static object GetModelValue(string FieldName, object obj) //object model是试体
	{
        try
        {
            //反射对象的类型
            Type Ts = obj.GetType();
            //获取通过反射类型获取的试体字段
			return Ts.GetField(FieldName).GetValue(obj);
		}
        catch(Exception ex)
        {
            Debug.Log("Error: " + ex.ToString());
			return null;
        }

	}
	
	public static bool SetModelValue(string FieldName, object Value, object obj)
	{
		try
		{
			//反射对象的类型
			Type Ts = obj.GetType();
			//指定类型的值
			object ModelValue = Convert.ChangeType(Value, Ts.GetField(FieldName).FieldType);
			Ts.GetField(FieldName).SetValue(obj, ModelValue);
			return true; //设置成功返回真
		}
		catch
		{
			return false; //设置失败返回假
		}
	}
	
	public static List<object> GetModelFeildsValue(object obj)
	{
		try
		{
			Type Ts = obj.GetType();
			List<object> objs = new List<object>();
			// GetFields() returns only public fields, in no guaranteed order.
			foreach(System.Reflection.FieldInfo fi in Ts.GetFields())
			{
				objs.Add(fi.GetValue(obj));	
			}
			return objs;
		}
		catch(Exception ex)
		{
			Debug.Log("Error: " + ex.ToString());
			return null;
		}
	}
}
