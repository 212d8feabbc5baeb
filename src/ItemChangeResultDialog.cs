using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// An item before and after a change; type picks which change it was (one title panel each).
/// </summary>
public class ItemChangeResultDialog : DialogComponent
{
	public InventoryRenderer m_oldRenderer;
	public InventoryRenderer m_newRenderer;
	public GameObject[] m_typeTitles;

	public void SetData(int type, InventoryItem oldItem, InventoryItem newItem)
	{
		gameObject.SetActive(true);
		for (int i = 0; i < m_typeTitles.Length; i++)
		{
			m_typeTitles[i].SetActive(i == type);
		}
		m_oldRenderer.setData(oldItem, null);
		m_newRenderer.setData(newItem, null);
	}

	public void OnButtonClick(GameObject target)
	{
		gameObject.SetActive(false);
	}
}
