using System;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Base of the scene HUDs (village, camp, combat) that sit under the UI container: notices, the
/// virtual pad, the top goods bar and the pause menu.
/// </summary>
public class HUDScene : MonoBehaviour
{
	/// <summary>
	/// The index values that the Create...Dialog calls take.
	/// </summary>
	public static class DialogType
	{
		public const int OK = 0;
	}

	[SerializeField]
	protected MonoBehaviour m_joyStick;

	[SerializeField]
	SystemDialog m_systemDialogPrefab;

	[SerializeField]
	SystemSettingDialog m_systemSettingDialogPrefab;

	protected VillageTypeTopGoodsBar m_villageTypeTopGoodsBar;

	/// <summary>
	/// The village's UI logic; set by the village scene.
	/// </summary>
	public Assets.Script.VillageUI villageUI;

	/// <summary>
	/// True when the pause menu opens, false when it closes.
	/// </summary>
	public event Action<bool> OnPauseEvent;

	public event Action OnToggleBgmEvent;

	/// <summary>
	/// The pause menu's leave buttons and its settings button (the settings dialog by default), handed on to it.
	/// </summary>
	public Action OnGoToVillage;
	public Action OnEndGame;
	public Action<bool> OnSystemSettingEvent;

	public VillageTypeTopGoodsBar villageTypeTopGoodsBar
	{
		get { return m_villageTypeTopGoodsBar; }
	}

	public virtual bool IsPossibleButtonEvent
	{
		get { return true; }
	}

	public virtual void SetJoyStickEnabled(bool state)
	{
		if (m_joyStick != null)
		{
			m_joyStick.gameObject.SetActive(state);
		}
	}

	/// <summary>
	/// True hides the HUD (as the village's UIVisibleMode does), false shows it again.
	/// </summary>
	public virtual void SetVisibleUI(bool val)
	{
		TweenAlpha.Begin(gameObject, 0.2f, val ? 0f : 1f);
	}

	/// <summary>
	/// Shows a notice line. Type 0 queues it after the notices on screen; other types replace them.
	/// </summary>
	public void setNoticeLabel(int type, string message, Action onClose = null)
	{
		Engine.Instance.UIContainer.CreateNotice(type != 0, message, onClose);
	}

	/// <summary>
	/// Opens the pause menu: toVillage gives the battle layout (leave to the village), false the
	/// village layout. The game is paused until the menu closes.
	/// </summary>
	public void ShowSystemDialog(bool toVillage)
	{
		SystemDialog dialog = NGUITools.AddChild(Engine.Instance.UIContainer.gameObject, m_systemDialogPrefab.gameObject).GetComponent<SystemDialog>();
		dialog.isVillageState = !toVillage;
		dialog.OnToggleBGM = () =>
		{
			if (OnToggleBgmEvent != null)
			{
				OnToggleBgmEvent();
			}
		};
		dialog.OnGoToVillage = OnGoToVillage;
		dialog.OnEndGame = OnEndGame;
		dialog.OnSystemSettingEvent = OnSystemSettingEvent ?? ShowSystemSettingDialog;
		dialog.PuaseCancel = () => Pause(false);
		dialog.setData(toVillage);
		Pause(true);
	}

	/// <summary>
	/// Opens the settings over the pause menu; the settings find the village or camp they are in themselves.
	/// </summary>
	void ShowSystemSettingDialog(bool villageState)
	{
		NGUITools.AddChild(Engine.Instance.UIContainer.gameObject, m_systemSettingDialogPrefab.gameObject);
	}

	void Pause(bool paused)
	{
		if (OnPauseEvent != null)
		{
			OnPauseEvent(paused);
		}
	}
}
