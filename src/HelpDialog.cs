using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// The help pages of one subject (HelpType), opened at one page (SubHelpType); a page is the
/// texture named after its SubHelpType. The shop button shows only where the shop can be opened.
/// </summary>
public class HelpDialog : DialogComponent
{
	public UILabel m_titleLabel;
	public UITextureLoaderFromAssetBundle m_pageTexture;
	public UIButton m_prevButton;
	public UIButton m_nextButton;
	public UIButton m_shopButton;

	HelpType m_type;
	SubHelpType m_page;

	public void SetData(HelpType type, SubHelpType subType, bool isShopDialog)
	{
		m_type = type;
		m_shopButton.gameObject.SetActive(isShopDialog);
		ShowPage(subType);
	}

	void ShowPage(SubHelpType page)
	{
		m_page = page;
		m_titleLabel.text = m_type.ToString();
		m_pageTexture.SetTextureName(page.ToString());
		m_prevButton.isEnabled = IsPageOfType(page - 1);
		m_nextButton.isEnabled = IsPageOfType(page + 1);
	}

	/// <summary>
	/// The pages of a subject are the SubHelpTypes named after it ("Help_Guild" has "Help_Guild_1"...).
	/// </summary>
	bool IsPageOfType(SubHelpType page)
	{
		return System.Enum.IsDefined(typeof(SubHelpType), page) && page.ToString().StartsWith(m_type + "_");
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_prevButton.gameObject)
		{
			ShowPage(m_page - 1);
		}
		else if (target == m_nextButton.gameObject)
		{
			ShowPage(m_page + 1);
		}
		else if (target == m_shopButton.gameObject)
		{
			Engine.Instance.UIContainer.CreateShopDialog();
		}
		else
		{
			fadeOutEffect(0f);
		}
	}
}
