using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// A sealed book's sockets and the stones set in them: opened either to set stones in one of the
/// player's books (by table ID) or to show a book's state.
/// </summary>
public class SealedBookSocketDialog : DialogComponent
{
	public SealedBookSocketRenderer[] m_socketRenderers;

	Action m_onUpdateSealedBookState;

	public int SealedBookTableID { get; private set; }

	/// <summary>
	/// onUpdateSealedBookState runs when the dialog closes, so the book list shows the change.
	/// </summary>
	public void SetData(int sealedBookTableId, Action onUpdateSealedBookState)
	{
		SealedBookTableID = sealedBookTableId;
		m_onUpdateSealedBookState = onUpdateSealedBookState;
	}

	public void SetData(SealedBookInfo sealedBookInfo)
	{
		SealedBookTableID = sealedBookInfo.SealedBookID;
		for (int i = 0; i < m_socketRenderers.Length; i++)
		{
			m_socketRenderers[i].gameObject.SetActive(i < sealedBookInfo.SealedBookSocketCount);
		}
	}

	public void OnButtonClick(GameObject target)
	{
		if (m_onUpdateSealedBookState != null)
		{
			m_onUpdateSealedBookState();
		}
		fadeOutEffect(0f);
	}
}
