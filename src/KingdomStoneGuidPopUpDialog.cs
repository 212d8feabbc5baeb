/*
 * Guide popup that fills its title and warning text with localized strings on Start and fades out
 * when OnClickClose runs.
 */
using UnityEngine;

public class KingdomStoneGuidPopUpDialog : DialogComponent {

	public UILabel m_titleLabel;
	public UILabel m_noticeLabel;

	protected override void Start ()
	{
		base.Start ();
		m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.KingdomStoneGuideTitle);
		m_noticeLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.KingdomStoneWarnningDesc);
	}
	public void OnClickClose()
	{
		fadeOutEffect(0);
	}
}
