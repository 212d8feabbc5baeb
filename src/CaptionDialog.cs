/*
 * Shows the caption when type is true; when it is false the dialog closes and the text is left
 * unchanged.
 */
using UnityEngine;

public class CaptionDialog : DialogComponent
{
	public UILabel m_captionLabel;

	public void SetData(bool type, string datas)
	{
		if (!type)
		{
			DestroyDialog();
		}
		else
		{
			m_captionLabel.text = datas;
		}
	}

	private void DestroyDialog()
	{
		fadeOutEffect(0f);
	}
}
