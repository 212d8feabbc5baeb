using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// The HUD of the camp (forge) scene.
/// </summary>
public class CampFireHUDScene : HUDScene
{
	[SerializeField]
	CommonMenuBar m_commonMenuBar;

	[SerializeField]
	GameObject m_mailNewBadge;

	/// <summary>The menu bar's town button; the camp logic sets it before Start.</summary>
	public System.Action OnTownEnter;

	void Start()
	{
		m_commonMenuBar.OnTownEnterDelegate = OnTownEnter;
		m_commonMenuBar.Initialize();
	}

	public void InvalidateCommonMenuButtons()
	{
		if (m_commonMenuBar != null)
		{
			m_commonMenuBar.OnMissionsUpdated();
		}
	}

	/// <summary>
	/// Shows the mail badge while mail is waiting.
	/// </summary>
	public void SetMailNewBadge()
	{
		m_mailNewBadge.SetActive(Engine.Instance.MailBoxManager.GetTotalMailCount() > 0);
	}
}
