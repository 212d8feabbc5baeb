using System;
using UnityEngine;
using ServerLibrary.Packets;

/// <summary>
/// One material stone in the item level-up dialog (owned list or work bench): icon, count labels
/// above and below, a minus mark and an overlay (lock, need-more, working). A click passes back
/// the renderer's index.
/// </summary>
public class ItemLevelupMaterialRenderer : MonoBehaviour
{
	public UITextureLoaderFromAssetBundle m_iconImage;
	public UISprite m_backGroundImage;
	public UILabel m_topLabel;
	public UILabel m_bottomLabel;
	public GameObject m_minusMark;
	public UIButton m_button;
	public GameObject m_lockOverlay;
	public GameObject m_needMoreOverlay;
	public GameObject m_workingOverlay;
	public UILabel m_overlayLabel;

	public Action<int> OnClickDelegate;

	private int m_index;

	/// <summary>Shows the stone (null leaves the slot empty) and remembers its index.</summary>
	public void SetData(StackInventoryItem item, int index)
	{
		m_index = index;
		if (item == null)
		{
			if (m_iconImage != null)
				m_iconImage.SetTextureName(string.Empty);
			SetBottomLabel(string.Empty);
			return;
		}
		if (m_iconImage != null)
			m_iconImage.SetTextureName(item.Info.IconID);
		if (m_backGroundImage != null)
			m_backGroundImage.spriteName = UIDefines.SlotBGSlotImageSelect(item.Info.Grade, ItemCategory.Equip);
	}

	public void SetTopLabel(string text)
	{
		if (m_topLabel != null)
			m_topLabel.text = text;
	}

	public void SetBottomLabel(string text)
	{
		if (m_bottomLabel != null)
			m_bottomLabel.text = text;
	}

	public void ShowMinusMark(bool show)
	{
		if (m_minusMark != null)
			m_minusMark.SetActive(show);
	}

	public void SetButtonEnabled(bool enabled)
	{
		if (m_button != null)
			m_button.isEnabled = enabled;
	}

	/// <summary>Shows the one overlay of the type with its message; None hides them all.</summary>
	public void SetOveray(LevelupRendererOverlayType type, string message)
	{
		if (m_lockOverlay != null)
			m_lockOverlay.SetActive(type == LevelupRendererOverlayType.Lock);
		if (m_needMoreOverlay != null)
			m_needMoreOverlay.SetActive(type == LevelupRendererOverlayType.NeedMore);
		if (m_workingOverlay != null)
			m_workingOverlay.SetActive(type == LevelupRendererOverlayType.Select);
		if (m_overlayLabel != null)
			m_overlayLabel.text = message;
	}

	void OnClick()
	{
		if (OnClickDelegate != null)
			OnClickDelegate(m_index);
	}
}
