using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>What the prefabs of area downloads and village channels hold beyond a blank placeholder.</summary>
		static void RegisterChannelPrefabs()
		{
			// The download manager: a row a content area (0: the base game) with its installed mark, download and delete buttons.
			StandInHost.RegisterPrefab("DivisionDownloadDialog", prefab =>
			{
				DivisionDownloadDialog dialog = prefab.GetComponent<DivisionDownloadDialog>();
				Items(dialog, "m_downloadButtons", 3);
				Items(dialog, "m_deleteButtons", 3);
				dialog.m_installedMarks = new GameObject[3];
				for (int area = 0; area < 3; area++)
				{
					dialog.m_installedMarks[area] = Child(prefab.transform, "m_installedMarks" + area);
					dialog.m_installedMarks[area].AddComponent<UILabel>().text = "Installed";
				}
				Child(prefab.transform, "m_closeButton").AddComponent<UIButton>();
			});
			// The world map choice is a panel of its own with its background's texture; its download manager button is its label's.
			StandInHost.RegisterPrefab("WorldMapChoiceDialog", prefab =>
			{
				prefab.AddComponent<UIPanel>();
				Icons(prefab.transform);
				WorldMapChoiceDialog dialog = prefab.GetComponent<WorldMapChoiceDialog>();
				Wire(((UILabel)Get(dialog, "m_downloadManagerLabel")).gameObject.AddComponent<UIButton>(), dialog, "DivisionDownload");
			});
			// The channel dialog's buttons send themselves to its OnClickEvent.
			StandInHost.RegisterPrefab("ChannelMoveDialog", prefab =>
			{
				ChannelMoveDialog dialog = prefab.GetComponent<ChannelMoveDialog>();
				Wire(dialog.m_confirmButton, dialog, "OnClickEvent");
				Wire(dialog.m_cancelButton, dialog, "OnClickEvent");
			});
			// The notice is a panel of its own (a confirm of a gem payment is raised above the others);
			// its buttons carry the tutorial guide's number and send themselves to the notice.
			StandInHost.RegisterPrefab("NormalDialog", prefab =>
			{
				prefab.AddComponent<UIPanel>();
				NormalDialog dialog = prefab.GetComponent<NormalDialog>();
				foreach (UIButton button in new[] { dialog.ConfirmButton, dialog.ConfirmAllButton, dialog.CancelButton })
				{
					button.gameObject.AddComponent<UIButtonIdentifier>();
					Wire(button, dialog, "onButtonClick");
				}
			});
		}

		/// <summary>A toggle that a tap switches, as a button (the toggle's own click turns it on; this one turns off what was on at the press).</summary>
		public class ToggleTap : MonoBehaviour
		{
			bool m_wasOn;

			public static void Add(UIToggle toggle)
			{
				toggle.gameObject.AddComponent<UIButton>();
				toggle.gameObject.AddComponent<ToggleTap>();
			}

			void OnPress(bool pressed)
			{
				if (pressed)
					m_wasOn = GetComponent<UIToggle>().value;
			}

			void OnClick()
			{
				GetComponent<UIToggle>().value = !m_wasOn;
			}
		}
	}
}
