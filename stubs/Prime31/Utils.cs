// Stand-in for Prime31's helpers: Utils, which logs objects.
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		/// <summary>Logs the object, each item of a list on a line of its own.</summary>
		public static void logObject(object obj)
		{
			IEnumerable list = obj as IEnumerable;
			if (list == null || obj is string)
			{
				Debug.Log(obj);
				return;
			}
			foreach (object item in list)
				Debug.Log(item);
		}
	}
}
