using System;
using UnityEngine;

/// <summary>
/// The title panel of the start scene: the version, the "touch the screen" prompt and the
/// knightage (account name) creation dialog.
/// </summary>
public class StartScene : MonoBehaviour
{
	[SerializeField]
	UILabel m_versionLabel;

	[SerializeField]
	GameObject m_touchObject;

	[SerializeField]
	KnightageCreateDialog m_knightageCreateDialogPrefab;

	public event Action OnTouchScreen;

	/// <summary>
	/// Gets the name confirmed in the knightage creation dialog.
	/// </summary>
	public Action<string> OnPushCreateKnightageConfirmButton;

	KnightageCreateDialog m_knightageCreateDialog;

	public void SetVersionLabel(int version)
	{
		m_versionLabel.text = version.ToString();
	}

	public void ShowTouch()
	{
		m_touchObject.SetActive(true);
	}

	/// <summary>
	/// NGUI click on the screen while the prompt is shown.
	/// </summary>
	public void OnClickTouchScreen()
	{
		if (!m_touchObject.activeSelf)
		{
			return;
		}
		m_touchObject.SetActive(false);
		if (OnTouchScreen != null)
		{
			OnTouchScreen();
		}
	}

	/// <summary>
	/// Opens the knightage creation dialog, once.
	/// </summary>
	public void CreateKnightageCreateDialog()
	{
		if (m_knightageCreateDialog == null)
		{
			m_knightageCreateDialog = NGUITools.AddChild(gameObject, m_knightageCreateDialogPrefab.gameObject).GetComponent<KnightageCreateDialog>();
			m_knightageCreateDialog.OnPushConfirm = name =>
			{
				if (OnPushCreateKnightageConfirmButton != null)
				{
					OnPushCreateKnightageConfirmButton(name);
				}
			};
		}
	}
}
