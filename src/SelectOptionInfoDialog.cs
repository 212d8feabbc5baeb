/*
 * Lists what one option prefix grants at each set count, with a title naming the prefix, and
 * closes on its close button.
 */
using UnityEngine;
using Assets.Script.Engine;

public class SelectOptionInfoDialog : DialogComponent
{
	public SelectOptionInfoRenderer m_selectOptionInfoRendererPrefab;

	public UILabel m_titleLabel;
	public UIGrid m_uiGrid;

	public void SetData(DynamicOptionPrefixType prefixType)
	{
		int prefixTypeIndex = (int)prefixType;
		ItemPrefixCombineValue combineValue = ItemPrefixCombineTable.Get(prefixTypeIndex, 2);

		// The title uses the prefix text from the combine entry at set count 2, matching the name
		// shown in the option list.
		m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SelectOptionInfoTitle, combineValue.m_prefixTypeText);

		// Builds five rows, for set counts 2 through 6, each filled by SelectOptionInfoRenderer
		// for this prefix.
		for (int i = 2; i < 7; ++i)
		{
			SelectOptionInfoRenderer renderer = (SelectOptionInfoRenderer)Instantiate(m_selectOptionInfoRendererPrefab);
			renderer.transform.parent = m_uiGrid.transform;
			renderer.transform.localPosition = Vector3.zero;
			renderer.transform.localScale = Vector3.one;

			renderer.SetData(prefixTypeIndex, i);
		}

		m_uiGrid.Reposition();
	}

	public void OnClickCloseButton()
	{
		fadeOutEffect(0);
	}
}
