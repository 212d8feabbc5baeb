using System;
using Assets.Script.Engine;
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
		m_onUpdateSealedBookState = onUpdateSealedBookState;
		SealedBookInfo mine = Array.Find(Engine.Instance.PlayerInfo.SealedBookInfos, book => book.SealedBookID == sealedBookTableId);
		if (mine != null)
		{
			ShowSockets(mine, true);
			return;
		}
		// A book not opened yet: the table's sockets, empty.
		SealedBookTableInfo table = MissionTable.GetSealedBookTableInfo(sealedBookTableId);
		StackItemTableID[] stones = new StackItemTableID[table.SocketCount];
		for (int i = 0; i < stones.Length; i++)
		{
			stones[i] = StackItemTableID.Invalid;
		}
		ShowSockets(new SealedBookInfo { SealedBookID = sealedBookTableId, SealedBookSocketCount = table.SocketCount, SealedBookSocketType = table.SocketTypes, SealedBookStones = stones }, false);
	}

	public void SetData(SealedBookInfo sealedBookInfo)
	{
		ShowSockets(sealedBookInfo, false);
	}

	/// <summary>Each socket of the book with its type and the stone set in it; the player's own book's can be changed.</summary>
	void ShowSockets(SealedBookInfo sealedBookInfo, bool isMine)
	{
		SealedBookTableID = sealedBookInfo.SealedBookID;
		for (int i = 0; i < m_socketRenderers.Length; i++)
		{
			bool shown = i < sealedBookInfo.SealedBookSocketCount;
			m_socketRenderers[i].gameObject.SetActive(shown);
			if (shown)
			{
				m_socketRenderers[i].SetData(i, sealedBookInfo.SealedBookSocketType[i], sealedBookInfo.SealedBookStones[i], isMine, null, null, null);
			}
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
