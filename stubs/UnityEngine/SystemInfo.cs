// Stand-in for the Unity engine: SystemInfo, about this machine.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		/// <summary>Megabytes of memory.</summary>
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}

		public static string deviceModel
		{
			get { return "PC"; }
		}
	}
}
