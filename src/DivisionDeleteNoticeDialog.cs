using UnityEngine;

/// <summary>
/// Tells that a part is being removed; closed by its owner when that ends.
/// </summary>
public class DivisionDeleteNoticeDialog : DialogComponent
{
	public UILabel m_descLabel;

	public void SetData(string desc)
	{
		m_descLabel.text = desc;
	}

	public void Close()
	{
		fadeOutEffect(0f);
	}
}
