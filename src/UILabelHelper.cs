using UnityEngine;

/// <summary>
/// A label whose text is a format (e.g. "{0}/{1}") filled with values.
/// </summary>
public class UILabelHelper : MonoBehaviour
{
	public UILabel m_label;
	public string m_format = "{0}/{1}";

	public void SetFormat(params string[] values)
	{
		m_label.text = string.Format(m_format, values);
	}
}
