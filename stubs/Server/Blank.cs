// Stand-in for the game's servers: fills what a packet leaves unset before it is sent (null
// strings become empty, null arrays empty, null objects new), as a real server's packets
// arrive complete.
using System;
using System.Reflection;

namespace StandInServer
{
	public static class Blank
	{
		public static T Fill<T>(T value)
		{
			return (T)Fill(value, value != null ? value.GetType() : typeof(T), 0);
		}

		static object Fill(object value, Type type, int depth)
		{
			if (type == typeof(string))
				return value ?? string.Empty;
			if (type.IsArray)
			{
				Array array = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
				for (int i = 0; i < array.Length; i++)
					array.SetValue(Fill(array.GetValue(i), type.GetElementType(), depth + 1), i);
				return array;
			}
			if (type.IsPrimitive || type.IsEnum || type.IsInterface || type.IsAbstract || depth > 10)
				return value;
			if (value == null)
			{
				if (!type.IsValueType && type.GetConstructor(Type.EmptyTypes) == null)
					return null;
				value = Activator.CreateInstance(type);
			}
			foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				field.SetValue(value, Fill(field.GetValue(value), field.FieldType, depth + 1));
			return value;
		}
	}
}
