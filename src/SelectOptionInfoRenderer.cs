/*
 * Shows the bonus for one prefix at one set count: the combine entry's option-table record is read
 * and formatted with the count, its GetDesc(1) text and its GetValue(1) text.
 */
using UnityEngine;
using Assets.Script.Engine.Option;

public class SelectOptionInfoRenderer : MonoBehaviour
{
	public UILabel m_descLabel;

	public void SetData(int prefixIdx, int setCount)
	{
		ItemPrefixCombineValue combineValue = ItemPrefixCombineTable.Get(prefixIdx, setCount);
		OptionTableInfo tableInfo = OptionTable.GetInfo(combineValue.m_optionTableID);

		m_descLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.ItemSetOptionBuff), setCount, 
			tableInfo.GetDesc(1), tableInfo.GetValue(1));
	}
}
