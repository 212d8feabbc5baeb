using System;
using UnityEngine;

/// <summary>
/// A prompt with a text field: the entered text goes to OnSubmit on confirm, and the dialog closes
/// unless doNotCloseAfterSubmit. An optional cost is shown on the confirm button.
/// </summary>
public class NormalInputDialog : DialogComponent
{
	public UILabel m_titleLabel;
	public UILabel m_mainDescLabel;
	public UILabel m_subDescLabel;
	public UILabel m_confirmLabel;
	public UISprite m_costSprite;
	public UILabel m_costLabel;
	public UIButton m_confirmButton;
	public UIButton m_cancelButton;
	public UIInput input;

	public Action<DialogComponent, string> OnSubmit;

	public bool doNotCloseAfterSubmit;

	/// <summary>
	/// Null descriptions hide their labels; a cost shows only with a purchase type.
	/// </summary>
	public void SetData(string title, string mainDesc, string subDesc, string inputDefaultTxt, int inputMaxLimit, string confirmTxt, PurchaseType purchaseType = PurchaseType.None, string purchaseCost = null)
	{
		m_titleLabel.text = title;
		SetLabel(m_mainDescLabel, mainDesc);
		SetLabel(m_subDescLabel, subDesc);
		m_confirmLabel.text = confirmTxt;
		input.defaultText = inputDefaultTxt;
		input.characterLimit = inputMaxLimit;
		input.value = string.Empty;

		bool hasCost = purchaseType != PurchaseType.None && purchaseCost != null;
		m_costSprite.gameObject.SetActive(hasCost);
		m_costLabel.gameObject.SetActive(hasCost);
		if (hasCost)
		{
			m_costSprite.spriteName = purchaseType == PurchaseType.Gem ? "GemIcon" : "GoldIcon";
			m_costLabel.text = purchaseCost;
		}
	}

	static void SetLabel(UILabel label, string text)
	{
		label.gameObject.SetActive(text != null);
		if (text != null)
		{
			label.text = text;
		}
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_confirmButton.gameObject)
		{
			if (OnSubmit != null)
			{
				OnSubmit(this, input.value);
			}
			if (!doNotCloseAfterSubmit)
			{
				fadeOutEffect(0f);
			}
		}
		else if (target == m_cancelButton.gameObject)
		{
			fadeOutEffect(0f);
		}
	}
}
