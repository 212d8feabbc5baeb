using System;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// One sealed book in the book list: its picture for its state (locked, open, stones set, unsealed)
/// and name; a click reports the book's table ID.
/// </summary>
public class SealedBookRenderer : MonoBehaviour
{
	public enum State
	{
		Lock,
		Unlock,
		Sealed,
		Unsealed,
	}

	public UITextureLoaderFromAssetBundle m_bookTexture;
	public UILabel m_nameLabel;
	public UILabel m_descLabel;
	public GameObject m_lockObject;

	int m_tableID;
	Action<int> m_onClick;

	public void SetData(SealedBookTableInfo info, State state, Action<int> onClick)
	{
		m_tableID = info.ID;
		m_onClick = onClick;
		m_nameLabel.text = info.Name;
		m_descLabel.text = info.MissionDesc;
		m_lockObject.SetActive(state == State.Lock);
		m_bookTexture.SetTextureName(state == State.Unsealed ? info.ImageUnseal : state == State.Sealed ? info.ImageEquip : info.ImageNormal);
	}

	public void OnButtonClick(GameObject target)
	{
		if (m_onClick != null)
		{
			m_onClick(m_tableID);
		}
	}
}
