using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// What the prefabs of the attendance, name change, tutorial and system menu dialogs hold beyond a blank.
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
			// A tutorial step: a tap on it goes on.
			StandInHost.RegisterPrefab("TutorialDialog", prefab => prefab.AddComponent<UIButton>());
			// The system menu: its buttons and the settings' toggles tell their click to the dialog.
			StandInHost.RegisterPrefab("SystemDialog", prefab =>
			{
				SystemDialog menu = prefab.GetComponent<SystemDialog>();
				foreach (UIButton button in new[] { menu._Button0, menu._Button1, menu._Button2, menu._Button3, menu._Button4 })
					Wire(button, menu, "onMouseClick");
				menu._NormalDialog = Prefab<NormalDialog>().gameObject;
			});
			StandInHost.RegisterPrefab("SystemSettingDialog", prefab =>
			{
				SystemSettingDialog settings = prefab.GetComponent<SystemSettingDialog>();
				foreach (string field in new[] { "m_onLabels", "m_offLabels" })
					Items(settings, field, 6);
				foreach (string field in new[] { "m_highLabels", "m_middleLabels", "m_lowLabels" })
					Items(settings, field, 3);
				foreach (string field in new[] { "m_onToggles", "m_offToggles" })
					Set(settings, field, Toggles(prefab.transform, field, 6));
				foreach (string field in new[] { "m_highToggles", "m_middleToggles", "m_lowToggles" })
					Set(settings, field, Toggles(prefab.transform, field, 3));
				Items(settings, "m_androidButtons", 3);
				Items(settings, "m_iosButtons", 3);
				foreach (UIButton button in (UIButton[])Get(settings, "m_androidButtons"))
					button.transform.SetParent(((GameObject)Get(settings, "m_aosMode")).transform, false);
				foreach (UIButton button in (UIButton[])Get(settings, "m_iosButtons"))
					button.transform.SetParent(((GameObject)Get(settings, "m_iosMode")).transform, false);
				Set(settings, "m_tabObjects", new[] { Child(prefab.transform, "m_tabObjects0"), Child(prefab.transform, "m_tabObjects1"), Child(prefab.transform, "m_tabObjects2") });
				Child(prefab.transform, "m_closeButton").AddComponent<UIButton>();
				foreach (UIButton button in prefab.GetComponentsInChildren<UIButton>(true))
				{
					if (button.GetComponent<ToggleButtonRenderer>() == null && button.GetComponentInParent<TabContainer>() == null)
						Wire(button, settings, "OnButtonClick");
				}
			});
		}

		/// <summary>The settings' on/off choices: a toggle is a button telling the dialog of itself, with its selected mark.</summary>
		static ToggleButtonRenderer[] Toggles(Transform parent, string field, int count)
		{
			ToggleButtonRenderer[] toggles = new ToggleButtonRenderer[count];
			for (int i = 0; i < count; i++)
			{
				toggles[i] = (ToggleButtonRenderer)Add(typeof(ToggleButtonRenderer), parent, field + i, MaxDepth);
				toggles[i].m_selectedSprite = toggles[i].gameObject.AddComponent<UISprite>();
				toggles[i].m_button = toggles[i].gameObject.AddComponent<UIButton>();
				Wire(toggles[i].m_button, toggles[i], "StateChange");
			}
			return toggles;
		}
	}
}
