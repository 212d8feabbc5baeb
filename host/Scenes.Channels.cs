using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>What the prefabs of area downloads and village channels hold beyond a blank placeholder.</summary>
		static void RegisterChannelPrefabs()
		{
			// The channel dialog's buttons send themselves to its OnClickEvent.
			StandInHost.RegisterPrefab("ChannelMoveDialog", prefab =>
			{
				ChannelMoveDialog dialog = prefab.GetComponent<ChannelMoveDialog>();
				WireTarget(dialog.m_confirmButton, dialog, "OnClickEvent");
				WireTarget(dialog.m_cancelButton, dialog, "OnClickEvent");
			});
			// The notice's buttons carry the tutorial guide's number and send themselves to the notice.
			StandInHost.RegisterPrefab("NormalDialog", prefab =>
			{
				NormalDialog dialog = prefab.GetComponent<NormalDialog>();
				foreach (UIButton button in new[] { dialog.ConfirmButton, dialog.ConfirmAllButton, dialog.CancelButton })
				{
					button.gameObject.AddComponent<UIButtonIdentifier>();
					WireTarget(button, dialog, "onButtonClick");
				}
			});
		}

		/// <summary>A prefab's wiring of a button whose click calls the target's method with the button's object.</summary>
		public class ButtonTargetMessage : MonoBehaviour
		{
			public MonoBehaviour target;
			public string method;

			void OnClick()
			{
				target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(GameObject) }, null).Invoke(target, new object[] { gameObject });
			}
		}

		static void WireTarget(UIButton button, MonoBehaviour target, string method)
		{
			ButtonTargetMessage message = button.gameObject.AddComponent<ButtonTargetMessage>();
			message.target = target;
			message.method = method;
		}
	}
}
