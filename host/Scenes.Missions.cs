using UnityEngine;

namespace Host
{
	/// <summary>
	/// What the prefabs of the missions, skills, kingdom stones, treasure chests, pets, dispatch and
	/// auction dialogs hold beyond a blank placeholder: their lists' row prefabs and scroll views,
	/// and the rows' buttons wired as the prefabs wire them.
	/// </summary>
	public static partial class Scenes
	{
		static void RegisterMissionPrefabs()
		{
			StandInHost.RegisterPrefab("MissionTimeLimitDialog", prefab =>
			{
				MissionTimeLimitDialog dialog = prefab.GetComponent<MissionTimeLimitDialog>();
				dialog._scrollViewPanel.gameObject.AddComponent<UIScrollView>();
				dialog.MissionListRenderer = RowPrefab(dialog.MissionListRenderer);
			});
			StandInHost.RegisterPrefab("MissionListRenderer", prefab =>
			{
				MissionListRenderer row = prefab.GetComponent<MissionListRenderer>();
				Child(row.m_rewardItemContainer2.transform, "IconImage").AddComponent<UITextureLoaderFromAssetBundle>();
				Icons(prefab.transform);
				Wire(row.m_receiveButton, row, "RewardRecieveButtonClick");
			});
		}

		/// <summary>A list's row is a prefab of its own, not a child of the dialog: the blank child goes.</summary>
		static T RowPrefab<T>(T child) where T : Component
		{
			Object.DestroyImmediate(child.gameObject);
			return Prefab<T>();
		}
	}
}
