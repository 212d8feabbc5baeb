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
			// The rename scroll's dialog: a row a class, each a toggle button with its labels and marks.
			StandInHost.RegisterPrefab("NameChangeDialog", prefab =>
			{
				NameChangeDialog.Renderer[] rows = new NameChangeDialog.Renderer[3];
				for (int i = 0; i < rows.Length; i++)
				{
					GameObject row = Child(prefab.transform, "m_renderers" + i);
					rows[i].Name = Child(row.transform, "Name").AddComponent<UILabel>();
					rows[i].Level = Child(row.transform, "Level").AddComponent<UILabel>();
					rows[i].Icon = Child(row.transform, "Icon").AddComponent<UISprite>();
					rows[i].Button = row.AddComponent<UIButton>();
					row.AddComponent<UIToggle>();
					rows[i].LockIcon = Child(row.transform, "LockIcon");
					rows[i].ConnectionIcon = Child(row.transform, "ConnectionIcon");
					rows[i].SelectedObj = Child(row.transform, "SelectedObj");
				}
				Set(prefab.GetComponent<NameChangeDialog>(), "m_renderers", rows);
			});
		}
	}
}
