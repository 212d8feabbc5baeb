using System;
using UnityEngine;

/// <summary>
/// The slot of the material an option change needs: its icon, and whether it is set (a click on a
/// set slot reports it, to take it out).
/// </summary>
public class NeedMaterialSlot : MonoBehaviour
{
	public UITextureLoaderFromAssetBundle m_icon;
	public GameObject m_setMark;

	StackItemTableID m_id = StackItemTableID.Invalid;
	Action m_onClick;

	/// <summary>
	/// isEmpty shows the material the slot needs, dimmed; otherwise it is set.
	/// </summary>
	public void SetData(StackItemTableID id, bool isEmpty, Action onClick)
	{
		m_id = id;
		m_onClick = onClick;
		m_icon.SetTextureName(StackItemTable.GetInfo(id).IconID);
		m_icon.SwitcSethDarkImage(!isEmpty);
		m_setMark.SetActive(!isEmpty);
	}

	public void DataClear()
	{
		m_id = StackItemTableID.Invalid;
		m_icon.SetTextureName(string.Empty);
		m_setMark.SetActive(false);
	}

	public void OnButtonClick(GameObject target)
	{
		if (m_id != StackItemTableID.Invalid && m_onClick != null)
		{
			m_onClick();
		}
	}
}
