// Stand-in for HOTween's property plugins (outside library, absent here): moves one field or property by reflection.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core {
	// Handles float, int (rounded), Vector3, Color and Quaternion (a Vector3 end value means Euler angles).
	public class PropPlugin {
		public readonly string propName;
		readonly object value;
		readonly bool relative;
		FieldInfo field;
		PropertyInfo prop;
		object start, end;
		bool euler;
		Vector3 eulerStart, eulerEnd;

		public PropPlugin(string propName, object value, bool relative) {
			this.propName = propName;
			this.value = value;
			this.relative = relative;
		}

		// Reads the start value; asOffset (shakes) treats the given value as an offset from it.
		public void Startup(object target, bool asOffset) {
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			Type t = target.GetType();
			prop = t.GetProperty(propName, flags);
			if (prop == null) field = t.GetField(propName, flags);
			if (prop == null && field == null)
				throw new ArgumentException("HOTween: " + t.Name + " has no field or property " + propName);
			start = prop != null ? prop.GetValue(target) : field.GetValue(target);
			bool add = relative || asOffset;
			if (start is Quaternion q) {
				if (value is Vector3 v) {
					euler = true;
					eulerStart = q.eulerAngles;
					eulerEnd = add ? eulerStart + v : v;
					if (!add) eulerStart = Nearest(eulerStart, eulerEnd);
				} else {
					end = add ? q * (Quaternion)value : (Quaternion)value;
				}
			} else if (start is float f) {
				end = Convert.ToSingle(value) + (add ? f : 0f);
			} else if (start is int i) {
				end = Convert.ToInt32(value) + (add ? i : 0);
			} else if (start is Vector3 sv) {
				end = add ? sv + (Vector3)value : (Vector3)value;
			} else if (start is Color c) {
				end = add ? c + (Color)value : (Color)value;
			} else {
				throw new ArgumentException("HOTween: cannot tween " + propName + " of type " + start?.GetType().Name);
			}
		}

		// f is the eased progress: 0 gives the start value, 1 the end value.
		public void Apply(object target, float f) {
			object v;
			if (euler) v = Quaternion.Euler(eulerStart + (eulerEnd - eulerStart) * f);
			else if (start is float a) v = a + ((float)end - a) * f;
			else if (start is int i) v = (int)Math.Round(i + ((int)end - i) * f);
			else if (start is Vector3 sv) v = sv + ((Vector3)end - sv) * f;
			else if (start is Color c) {
				Color e = (Color)end;
				v = new Color(c.r + (e.r - c.r) * f, c.g + (e.g - c.g) * f, c.b + (e.b - c.b) * f, c.a + (e.a - c.a) * f);
			} else v = Quaternion.Slerp((Quaternion)start, (Quaternion)end, f);
			if (prop != null) prop.SetValue(target, v);
			else field.SetValue(target, v);
		}

		// Shifts each start angle by whole turns so that it lies within 180 degrees of the end angle.
		static Vector3 Nearest(Vector3 s, Vector3 e) {
			return new Vector3(Near(s.x, e.x), Near(s.y, e.y), Near(s.z, e.z));
		}

		static float Near(float s, float e) {
			while (s - e > 180f) s -= 360f;
			while (e - s > 180f) s += 360f;
			return s;
		}
	}
}
