using UnityEngine;

/// <summary>
/// The "please wait" cover with a spinning circle and a message, shown while a request is out.
/// </summary>
public class LoadingWaitingDialog : DialogComponent
{
	public UILabel m_titleLabel;
	public GameObject m_loadingCircle;
	public GameObject m_loadingCircleType2;

	/// <summary>
	/// Shows the message with a spinning circle; useType2 picks the second circle (used for
	/// purchases).
	/// </summary>
	public void setData(string text, bool useType2)
	{
		m_titleLabel.text = text;
		m_loadingCircle.SetActive(!useType2);
		m_loadingCircleType2.SetActive(useType2);
	}

	/// <summary>
	/// Shows the message alone, without a circle.
	/// </summary>
	public void setDataWithoutAnimation(string text)
	{
		m_titleLabel.text = text;
		m_loadingCircle.SetActive(false);
		m_loadingCircleType2.SetActive(false);
	}

	/// <summary>
	/// Takes the cover away at once.
	/// </summary>
	public void TryKill()
	{
		Dispose();
	}
}
