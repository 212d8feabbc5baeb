/*
 * Shows one socket of a sealed book: the socket-type icon, plus either the equipped stone's name,
 * value and texture or the empty-slot text. SetData stores the socket index, the stone id and
 * three callbacks, then derives the display state. OnClickButton later reports the stored socket
 * index through those callbacks. SetEquipAnimation and OnClickButton read values kept by SetData,
 * so SetData must run first. Start hooks both animations so that starting one blocks the screen,
 * and finishing one clears the dimmer and raises m_onFinishedAnimationEvent.
 */
using UnityEngine;
using System;
using Assets.Script.Engine;

public class SealedBookSocketRenderer : MonoBehaviour
{
	/// <summary>
	/// SetData only ever picks Empty or Equip; EquipPossibility is reached only when a caller
	/// passes it to SetRendererState.
	/// </summary>
	public enum State 
	{
		Empty,
		EquipPossibility,
		Equip,
	}

	public UITextureLoaderFromAssetBundle m_socketTecture;
	public UISprite m_socketIconSprite;
	public UILabel m_nameLabel;
	public UILabel m_valueLabel;
	public GameObject m_equipPossibilityObject;
	public GameObject m_removeStoneObject;
	public GameObject m_changeSocketObject;
	public Animation m_rightEquipAnimation;
	public Animation m_equipAnimation;
	public Animation m_changeAnimation;
	public UIButton m_equipButton;	
	public UIButton m_removeOfChnageButton;	

	private int m_socketIndex;
	/// <summary>
	/// Holds the socket type index given to SetData. SetEquipAnimation converts it to a
	/// StackItemType for the match check.
	/// </summary>
	private int m_stackItemType;
	private StackItemTableID m_stackItemTableId;
	private State m_state;
	private Action<int> m_onChangeSocket;
	private Action<int> m_onEquipStone;
	private Action<int> m_onRemoveStone;
	
	/// <summary>
	/// Raised after either the equip or the change animation finishes, once the dimmer has been
	/// disabled.
	/// </summary>
	public Action m_onFinishedAnimationEvent;

	public State CurrentState { get { return m_state; } }

	void Start()
	{
		UIAnimationEventTrigger target = m_equipAnimation.GetComponent<UIAnimationEventTrigger>();
		if (target != null)
		{
			// The equip and change animations share the same start and finish handlers, so either
			// one blocks input while it plays.
			target.onStartedEvent += OnStartAnimation;
			target.onFinishedEvent += OnFinishAnimation;
		}

		UIAnimationEventTrigger target2 = m_changeAnimation.GetComponent<UIAnimationEventTrigger>();
		target2.onStartedEvent += OnStartAnimation;
		target2.onFinishedEvent += OnFinishAnimation;
	}

	private void OnStartAnimation(GameObject target)
	{
		Engine.Instance.UIContainer.BlockScreen(false, 2f);
	}

	private void OnFinishAnimation(GameObject target)
	{
		Engine.Instance.UIContainer.DisableDimmer();

		if (m_onFinishedAnimationEvent != null)
		{
			m_onFinishedAnimationEvent();
		}
	}

	public void SetData(int index, int socketTypeIndex, StackItemTableID equipedStacItemId, bool isMine, Action<int> onChange, Action<int> onEquip, Action<int> onRemove)
	{
		m_socketIndex = index;
		m_stackItemType = socketTypeIndex;
		
		m_onChangeSocket = onChange;
		m_onEquipStone = onEquip;
		m_onRemoveStone = onRemove;

		m_socketIconSprite.spriteName = UIDefines.GetSealStoneIcon(socketTypeIndex);

		m_stackItemTableId = equipedStacItemId;		
		// An Invalid id means no stone is equipped, giving Empty; any other id gives Equip.
		State state = m_stackItemTableId == StackItemTableID.Invalid ? State.Empty : State.Equip;
		
		SetRendererState(state);
		SetButtonSatate(isMine);
	}

	public void SetRendererState(State state)
	{
		m_state = state;
		// The remove object and the change object are exclusive: remove shows only in Equip,
		// change in every other state. The texture shows only in Equip, and the possibility marker
		// only in EquipPossibility.
		m_removeStoneObject.SetActive(state == State.Equip);
		m_changeSocketObject.SetActive(state != State.Equip);
		m_socketTecture.gameObject.SetActive(state == State.Equip);
		m_equipPossibilityObject.SetActive(state == State.EquipPossibility);

		switch(state)
		{
			case State.Empty:
			case State.EquipPossibility:
				m_nameLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SealedBookEmptySlot);
				m_valueLabel.text = string.Empty;
				// The right-equip highlight is hidden whenever the slot shows as empty.
				m_rightEquipAnimation.gameObject.SetActive(false);
				break;
			case State.Equip:
				StackItemInfo itemInfo = StackItemTable.GetInfo(m_stackItemTableId);
				// If the table lookup fails, the state is still Equip but the labels and texture
				// keep whatever they showed before.
				if (itemInfo == null)
				{
					Util.DevLogFormat("Can't find StackItemTableInfo. tableID : {0}", m_stackItemTableId.RawValue);
					break;
				}

				m_nameLabel.text = Util.TrimAll(itemInfo.UniqueOption.GetDesc());
				m_valueLabel.text = Util.TrimAll(itemInfo.UniqueOption.GetValue());
				m_socketTecture.SetTextureName(itemInfo.IconID);
				break;
		}
	}

	private void SetButtonSatate(bool isMine)
	{		
		// For a socket that is not the player's, the equip button is disabled and the
		// remove/change button is hidden.
		m_equipButton.isEnabled = isMine;
		m_removeOfChnageButton.gameObject.SetActive(isMine);
	}

	public void SetEquipAnimation()
	{
		// Uses the id stored by the last SetData. If the lookup fails, neither animation plays.
		StackItemInfo itemInfo = StackItemTable.GetInfo(m_stackItemTableId);
		if (itemInfo == null)
		{
			Util.DevLogFormat("Can't find StackItemTableInfo. tableID : {0}", m_stackItemTableId.RawValue);
			return;
		}

		// When the socket's expected type equals the stone's type, the extra right-equip animation
		// also plays. The equip animation plays in either case.
		StackItemType type = UIUnitConverter.GetStackItemTypeBySocketIndex(m_stackItemType);
		if (type == itemInfo.StackItemType)
		{
			m_rightEquipAnimation.gameObject.SetActive(true);
			m_rightEquipAnimation.Play();
		}
		else
		{
			m_rightEquipAnimation.gameObject.SetActive(false);
		}

		m_equipAnimation.gameObject.SetActive(true);
		m_equipAnimation.Play();
	}

	public void SetChangeAnimation()
	{
		m_changeAnimation.gameObject.SetActive(true);
		m_changeAnimation.Play();
	}

	public void OnClickButton(GameObject target)
	{
		// One button serves two roles: in Equip it removes the stone, and in any other state it
		// changes the socket.
		if (target == m_removeOfChnageButton.gameObject)
		{
			if (m_state == State.Equip)
			{
				if (m_stackItemTableId == StackItemTableID.Invalid)
				{
					Util.DevLog("장착 중인 봉인석이 없음.");
					return;
				}

				if (m_onRemoveStone != null)
				{
					m_onRemoveStone(m_socketIndex);
				}
			}
			else
			{
				if (m_onChangeSocket != null)
				{
					m_onChangeSocket(m_socketIndex);
				}
			}			
		}
		else if (target == m_equipButton.gameObject)
		{
			// Equip clicks are ignored unless the state is EquipPossibility, which only an
			// external SetRendererState call can set.
			if (m_state != State.EquipPossibility)
			{
				return;
			}

			if (m_onEquipStone != null)
			{
				m_onEquipStone(m_socketIndex);
			}
		}
	}
}
