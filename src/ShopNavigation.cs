/*
 * Shows a collapsible menu for switching between the normal, guild and gacha shops. Init labels
 * and enables buttons in the order of m_types and starts with the list closed. OnButtonClick
 * either toggles the list (the current button) or handles a choice: picking normal or guild
 * reports it through OnSelectButton, and gacha opens its own dialog. It then starts OnAnimateMenu,
 * which plays the open or close animation and sets the final list and modal state one frame later.
 */
using UnityEngine;
using System;
using System.Collections;
using Assets.Script.Engine;

public class ShopNavigation : MonoBehaviour
{
	[Header("현재 버튼")]
	[SerializeField] private UIButton m_currentButton;
	[SerializeField] private UILabel m_currentButtonLabel;

	[SerializeField, Header("버튼 목록")] private UIButton[] m_buttons;
	/// <summary>
	/// Button and label arrays are indexed in step with m_types, so each needs at least three
	/// entries.
	/// </summary>
	[SerializeField] private UILabel[] m_buttonLabels;
	[SerializeField] private GameObject m_buttonContainer;
	[SerializeField] private GameObject m_decoContainer;

	[SerializeField] private Animator m_animator;
	[SerializeField] private UITweener m_tweenAlpha;

	[SerializeField] private GameObject m_modal;

	public Action<ShopType> OnSelectButton { get; set; }

	private ShopType m_currentType;
	private bool m_openMenu = false;
	/// <summary>
	/// Set during OnAnimateMenu so clicks are ignored until it finishes.
	/// </summary>
	private bool m_isAnimate = false;

	private ShopType[] m_types = new ShopType[]
	{
		ShopType.Normal,
		ShopType.Guild,
		ShopType.Gacha
	};

	public void Init(ShopType shopType)
	{
		m_currentType = shopType;

		// The guild button is enabled only when the player has joined a guild; the others are
		// always enabled.
		for (int ii = 0; ii < m_types.Length; ii++)
		{
			SetButtonImage(m_buttons[ii], m_types[ii]);
			SetButtonTitle(m_buttonLabels[ii], m_types[ii]);

			if (m_types[ii] == ShopType.Guild)
			{
				if (Engine.Instance.GuildManager.HasJoinedGuild() == false)
				{
					m_buttons[ii].isEnabled = false;
				}
				else
				{
					m_buttons[ii].isEnabled = true;
				}
			}
			else
			{
				m_buttons[ii].isEnabled = true;
			}
		}

		m_currentButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ShopMoveBtn);

		SetShopButtonListState(false);
		m_modal.SetActive(false);
	}

	public void OnButtonClick(GameObject button)
	{
		if (m_isAnimate == true) return;

		if (m_currentButton.gameObject == button)
		{
			// Clicking the current button only flips the menu open or closed.
			m_openMenu = !m_openMenu;
		}
		else
		{
			m_openMenu = false;

			for (int ii = 0; ii < m_buttons.Length; ii++)
			{
				if (m_buttons[ii].gameObject == button)
				{
					// 길드 가입 안했으면 길드 상점으로 이동못함
					if (m_types[ii] == ShopType.Guild && Engine.Instance.GuildManager.HasJoinedGuild() == false)
					{
						break;
					}
					else if (m_types[ii] == ShopType.Gacha)
					{
						Engine.Instance.UIContainer.CreateGachaMenuDialog(ShopType.Gacha, 0);
						break;
					}

					m_currentType = m_types[ii];

					if (OnSelectButton != null)
					{
						OnSelectButton(m_types[ii]);
					}

					break;
				}
			}
		}

		StartCoroutine("OnAnimateMenu");
	}

	/// <summary>
	/// Buttons and modal are switched on for both directions so the closing animation stays
	/// visible. After one frame they are left on only if the menu is open.
	/// </summary>
	private IEnumerator OnAnimateMenu()
	{
		m_isAnimate = true;

		SetShopButtonListState(true);

		m_modal.SetActive(true);

		if (m_openMenu)
		{
			m_animator.Play("ShopNaviAnimation");
			m_tweenAlpha.PlayForward();
		}
		else
		{
			m_animator.Play("ShopNaviAnimation_Back");
			m_tweenAlpha.PlayReverse();
		}

		yield return null;

		m_isAnimate = false;

		SetShopButtonListState(m_openMenu);

		m_modal.SetActive(m_openMenu);
	}

	/// <summary>
	/// Types without a case here leave an empty sprite name.
	/// </summary>
	private void SetButtonImage(UIButton button, ShopType type)
	{
		string buttonImage = string.Empty;

		switch (type)
		{
			case ShopType.Normal:
				buttonImage = "ShopIcon";
				break;
			case ShopType.Guild:
				buttonImage = "GuildShopIcon";
				break;
			case ShopType.Gacha:
			case ShopType.BlackMarket:
				buttonImage = "Partyicon_raid";
				break;
		}

		button.normalSprite = buttonImage;
	}

	/// <summary>
	/// BlackMarket has no case here, so it would get an empty title.
	/// </summary>
	private void SetButtonTitle(UILabel label, ShopType type)
	{
		string buttonTitle = string.Empty;
		switch (type)
		{
			case ShopType.Normal:
				buttonTitle = UIStringDatas.GetStringData(UIStringDatas.StringData.Shop);
				break;
			case ShopType.Guild:
				buttonTitle = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildShopTitleStr);
				break;
			case ShopType.Gacha:
				buttonTitle = UIStringDatas.GetStringData(UIStringDatas.StringData.Gacha);
				break;
		}

		label.text = buttonTitle;
	}

	/// <summary>
	/// Shows or hides every button. When the exploration-button setting is 0, the button at index 2
	/// stays active but its component is disabled and its three named children are hidden.
	/// </summary>
	private void SetShopButtonListState(bool state)
	{
		for(int ii = 0; ii < m_buttons.Length; ++ii)
		{
			m_buttons[ii].gameObject.SetActive(state);

			if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Shop_ExplorationButton).Value == 0)
			{
				if (ii == 2)
				{
					m_buttons[ii].enabled = false;
					m_buttons[ii].transform.FindChild("Sprite_Black").gameObject.SetActive(false);
					m_buttons[ii].transform.FindChild("TitleLabel").gameObject.SetActive(false);
					m_buttons[ii].transform.FindChild("Sprite").gameObject.SetActive(false);
				}
			}
		}
	}
}
