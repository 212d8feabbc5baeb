/*
 * Shows a table of a kingdom stone's levels and the option effect at each level. Start fills the
 * fixed localized titles. SetData labels row i as level i+1 and looks up that level's option
 * description and value.
 */
using UnityEngine;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;

public class KingdomStoneGradeDialog : DialogComponent {

	public UILabel m_titleLabel;

	public UIButton m_confirmButton;
	public UIButton m_closeButton;

	public UILabel m_comfirmButtonLabel;

	public UILabel[] m_subTitleLabel;
	public UILabel[] m_kingdomStoneGradeLabel;
	public UILabel[] m_optionValue;

	protected override void Start ()
	{
		base.Start ();
		m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.KingdomStoneGradeTable);
		m_subTitleLabel[0].text = UIStringDatas.GetStringData (UIStringDatas.StringData.KingdomStone2);
		m_subTitleLabel [1].text = UIStringDatas.GetStringData (UIStringDatas.StringData.Effect);
		m_comfirmButtonLabel.text = UIStringDatas.GetStringData (UIStringDatas.StringData.Confirm);
	}

	public void SetData(KingdomStoneTableInfo info)
	{
		for (int i = 0; i < m_kingdomStoneGradeLabel.Length; i++) 
		{
			// Rows are 1-based: index 0 reads "Name Lv.1", and index 2 reads "Name Lv.3".
			m_kingdomStoneGradeLabel[i].text = info.Name + " Lv." + (i + 1);
		}
		for (int i = 0; i<m_optionValue.Length; i++) 
		{
			// Row i maps to ItemLevel(i+1), for example index 4 becomes level 5.
			sbyte level = (sbyte)(i+1);
			OptionTableInfo optionTable = OptionTable.GetInfo(info.GetOption(new ItemLevel(level)));
			// Shows "Empty" when OptionTable has no entry for the level's option.
			m_optionValue[i].text = optionTable != null ? (optionTable.GetDesc(1, false) + " " + optionTable.GetValue(1, false)): "Empty";
		}
	}

	public void OnButtonClick()
	{
		fadeOutEffect(0);
	}
}
