using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// What the prefabs of the attendance, name change and system menu dialogs hold beyond a blank.
		/// </summary>
		static void RegisterEventPrefabs()
		{
			// The attendance board: its pictures draw on textures; a tap anywhere steps it on.
			StandInHost.RegisterPrefab("AttendDialog", prefab =>
			{
				Icons(prefab.transform);
				Wire(prefab.AddComponent<UIButton>(), prefab.GetComponent<AttendDialog>(), "OnClickStep");
			});
		}
	}
}
