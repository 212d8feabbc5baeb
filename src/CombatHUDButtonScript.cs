using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The combat HUD's buttons (attack, action, guard, skills, potions, event, auto play...): it
/// reports presses and releases, and shows each button's state: shown, enabled, cool time, charges,
/// level lock, the effects. While not interactable the presses are ignored.
/// </summary>
public class CombatHUDButtonScript : MonoBehaviour
{
	/// <summary>
	/// What the action button does now.
	/// </summary>
	public enum ActionButtonState
	{
		Normal,
		Interaction,
	}

	/// <summary>
	/// One button and the marks on it.
	/// </summary>
	[Serializable]
	public class ButtonSlot
	{
		public CombatButtonType type;
		public UIButton button;
		public UISprite iconSprite;
		public UISprite coolTimeSprite;
		public UILabel coolTimeLabel;
		public GameObject lockObject;
		public UILabel lockLabel;
		public UILabel chargeLabel;
		public GameObject activatingEffect;
	}

	public ButtonSlot[] m_slots = new ButtonSlot[0];
	public GameObject m_potionButton;
	public GameObject m_potionEffect;
	public UILabel m_hpPotionCountLabel;
	public UILabel m_specialPotionCountLabel;
	public GameObject m_supportSkillButton;
	public GameObject m_eventButton;
	public UILabel m_eventCountLabel;
	public GameObject m_normalButtonEffect;
	public GameObject m_tagStrikeObject;
	public UIProgressBar m_centralProgressBar;
	public UIProgressBar m_groggySkillProgressBar;
	public GameObject m_autoCombatButton;
	public GameObject m_autoCombatOnMark;
	public GameObject m_autoMoveButton;
	public GameObject m_actionNormalIcon;
	public GameObject m_actionInteractionIcon;

	public Action<CombatButtonType> OnPress;
	public Action<CombatButtonType> OnRelease;
	/// <summary>A press of the potion button.</summary>
	public Action OnItem1;

	public bool IsInteractable { get; set; }

	Action m_eventButtonAction;

	public bool IsActivePotionButton
	{
		get { return m_potionButton.activeSelf; }
	}

	void Awake()
	{
		IsInteractable = true;
	}

	ButtonSlot Find(CombatButtonType type)
	{
		return Array.Find(m_slots, slot => slot.type == type);
	}

	/// <summary>
	/// NGUI press of a button: reported by its type.
	/// </summary>
	public void OnPressButton(GameObject target, bool pressed)
	{
		ButtonSlot slot = Array.Find(m_slots, s => s.button.gameObject == target);
		if (slot != null)
		{
			if (pressed)
			{
				ForceButtonPress(slot.type);
			}
			else
			{
				ForceButtonRelease(slot.type);
			}
		}
	}

	/// <summary>
	/// NGUI click of the potion button: reported while interactable.
	/// </summary>
	public void OnPotionButtonClick()
	{
		if (IsInteractable && OnItem1 != null)
		{
			OnItem1();
		}
	}

	public void ForceButtonPress(CombatButtonType type)
	{
		if (IsInteractable && OnPress != null)
		{
			OnPress(type);
		}
	}

	public void ForceButtonRelease(CombatButtonType type)
	{
		if (OnRelease != null)
		{
			OnRelease(type);
		}
	}

	/// <summary>
	/// A button's state: time is the cool time left as text (empty when ready), coolTimePercent
	/// the share left, and a button not levelLockFree shows the level it opens at.
	/// </summary>
	public void SetButtonStatus(CombatButtonType type, bool enabled, string time, float coolTimePercent, bool levelLockFree, int requiredLevel)
	{
		ButtonSlot slot = Find(type);
		if (slot == null)
		{
			return;
		}
		slot.button.isEnabled = enabled && levelLockFree;
		slot.coolTimeSprite.fillAmount = coolTimePercent;
		slot.coolTimeLabel.text = time;
		slot.lockObject.SetActive(!levelLockFree);
		slot.lockLabel.text = requiredLevel.ToString();
	}

	public void SetButtonActiveState(CombatButtonType type, bool visible)
	{
		ButtonSlot slot = Find(type);
		if (slot != null)
		{
			slot.button.gameObject.SetActive(visible);
		}
	}

	public void SetButtonEnable(CombatButtonType type, bool value)
	{
		ButtonSlot slot = Find(type);
		if (slot != null)
		{
			slot.button.isEnabled = value;
		}
	}

	public void SetAllButtonsActiveState(bool flag)
	{
		foreach (ButtonSlot slot in m_slots)
		{
			slot.button.gameObject.SetActive(flag);
		}
	}

	/// <summary>
	/// A press of the button that the tutorial guide points at moves the guide on.
	/// </summary>
	public void IdentifierOnEvent(CombatButtonType type)
	{
		ButtonSlot slot = Find(type);
		UIButtonIdentifier identifier = slot != null ? slot.button.GetComponent<UIButtonIdentifier>() : null;
		TutorialGuideManager guide = Engine.Instance.TutorialGuideManager;
		if (identifier != null && guide.TutorialStarted && guide.CheckButtonIdentifier(identifier.m_identifier))
		{
			guide.PlayNext();
		}
	}

	public void SetSkillChargeData(CombatButtonType type, int currentCount)
	{
		ButtonSlot slot = Find(type);
		if (slot != null)
		{
			slot.chargeLabel.text = currentCount.ToString();
		}
	}

	public void SetSkillActivating(CombatButtonType type, bool enabled)
	{
		ButtonSlot slot = Find(type);
		if (slot != null)
		{
			slot.activatingEffect.SetActive(enabled);
		}
	}

	/// <summary>
	/// The icons of the class's attack and skills ("Icon_{class}_{button}").
	/// </summary>
	public void SetIconImage(int classID)
	{
		foreach (ButtonSlot slot in m_slots)
		{
			slot.iconSprite.spriteName = "Icon_" + classID + "_" + slot.type;
		}
	}

	/// <summary>
	/// The skill icons of the player's class.
	/// </summary>
	public void SetSkillIconTexture()
	{
		SetIconImage(Engine.Instance.Player.ClassID);
	}

	/// <summary>
	/// Every button follows IsInteractable.
	/// </summary>
	public void UpdateButtonState()
	{
		foreach (ButtonSlot slot in m_slots)
		{
			slot.button.isEnabled = IsInteractable && !slot.lockObject.activeSelf;
		}
	}

	public void SetActivePotionButtonState()
	{
		m_potionButton.SetActive(true);
		SetHpPotionData();
		SetSpecialPotionData();
	}

	public void SetActivePotionEffect(bool active)
	{
		m_potionEffect.SetActive(active);
	}

	/// <summary>
	/// The low-health effect on the potion button.
	/// </summary>
	public void CreatePotionEffect()
	{
		m_potionEffect.SetActive(m_potionButton.activeSelf);
	}

	public void DestroyPotionEffect()
	{
		m_potionEffect.SetActive(false);
	}

	/// <summary>
	/// The potions left in the HP slot (the worn potion's stack).
	/// </summary>
	public void SetHpPotionData()
	{
		StackInventoryItem potion = Engine.Instance.InventoryManager.GetStackInventoryItem(Engine.Instance.InventoryManager.EquipPotionItem);
		m_hpPotionCountLabel.text = (potion != null ? potion.Count : 0).ToString();
	}

	/// <summary>
	/// The special potions carried (the buff stacks).
	/// </summary>
	public void SetSpecialPotionData()
	{
		m_specialPotionCountLabel.text = CountStacks(StackItemCategory.Buff).ToString();
	}

	static int CountStacks(StackItemCategory category)
	{
		int count = 0;
		foreach (var stack in Engine.Instance.InventoryManager.ExtractStackItems(category))
		{
			count += stack.Count;
		}
		return count;
	}

	/// <summary>
	/// The support skill button shows when the player has a tag partner.
	/// </summary>
	public void SetSupportSkillButtonState()
	{
		m_supportSkillButton.SetActive(Engine.Instance.GetPlayerInfo(Engine.Instance.BattleTagSubClassId) != null);
	}

	public void SetSupportSkillIcon()
	{
		ButtonSlot slot = Find(CombatButtonType.SupportSkill);
		if (slot != null)
		{
			slot.iconSprite.spriteName = "Icon_" + Engine.Instance.BattleTagSubClassId + "_" + CombatButtonType.SupportSkill;
		}
	}

	/// <summary>
	/// Shows the event button (its action runs on a press) with the launches left.
	/// </summary>
	public void SetEventButtonState(bool state, Action eventButtonAction, float coolTime = 0f, int launchCount = 0)
	{
		m_eventButton.SetActive(state);
		m_eventButtonAction = eventButtonAction;
		m_eventCountLabel.text = launchCount.ToString();
		SetButtonStatus(CombatButtonType.Event, state, coolTime > 0f ? ((int)coolTime).ToString() : string.Empty, 0f, true, 0);
	}

	/// <summary>
	/// Runs the event button's action, as a press would.
	/// </summary>
	public void EventButtonController()
	{
		if (m_eventButton.activeSelf && m_eventButtonAction != null)
		{
			m_eventButtonAction();
		}
	}

	public void SetNormalButtonEffectState(bool val)
	{
		m_normalButtonEffect.SetActive(val);
	}

	public void ShowTagStrikeState(bool state)
	{
		m_tagStrikeObject.SetActive(state);
	}

	public void CentrallProgressBarSet(bool visible, float value)
	{
		m_centralProgressBar.gameObject.SetActive(visible);
		m_centralProgressBar.value = value;
	}

	public void SetTargetGroggySkillProgress(bool visible, float rate)
	{
		m_groggySkillProgressBar.gameObject.SetActive(visible);
		m_groggySkillProgressBar.value = rate;
	}

	public void SetActiveAutoCombatButton(bool isActive)
	{
		m_autoCombatButton.SetActive(isActive);
	}

	/// <summary>
	/// The auto button shows again, with the auto play state.
	/// </summary>
	public void ActivateAutoButtonState()
	{
		m_autoCombatButton.SetActive(true);
		OnAutoPlayButtonStatus();
	}

	public void OnAutoPlayButtonStatus()
	{
		m_autoCombatOnMark.SetActive(Engine.Instance.IsAutoPlay);
	}

	public void SetActiveAutoMoveButton(bool val)
	{
		m_autoMoveButton.SetActive(val);
	}

	/// <summary>
	/// In the village battle zone there is no auto play and no potion.
	/// </summary>
	public void SetVillageModeState()
	{
		m_autoCombatButton.SetActive(false);
		m_autoMoveButton.SetActive(false);
		m_potionButton.SetActive(false);
	}

	public void ActionButtonStateChange(ActionButtonState state)
	{
		m_actionNormalIcon.SetActive(state == ActionButtonState.Normal);
		m_actionInteractionIcon.SetActive(state == ActionButtonState.Interaction);
	}
}
