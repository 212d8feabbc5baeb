using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// A window that the back key closes: while it is enabled it sits on DialogManager's stack, whose
/// newest entry the back key disposes through DisposeDialog. Its panel is put above the modals that
/// were open before it.
/// </summary>
public class ModalComponent : MonoBehaviour
{
	const int BaseDepth = 100;
	const int DepthStep = 10;

	Handle m_handle;
	int m_initialDepth;

	/// <summary>
	/// The depth of the panel on this object, 0 without one.
	/// </summary>
	public int Depth
	{
		get
		{
			UIPanel panel = GetComponent<UIPanel>();
			return panel != null ? panel.depth : 0;
		}
	}

	/// <summary>
	/// Moves this object's panel to that depth; the panels under it keep their offsets from it.
	/// </summary>
	public void SetDepthPanel(int depth)
	{
		int offset = depth - Depth;
		foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
		{
			panel.depth += offset;
		}
	}

	/// <summary>
	/// Puts the panel one step above the modals that are open.
	/// </summary>
	protected void InitDepth()
	{
		SetDepthPanel(BaseDepth + (DialogManager.GetCount() + 1) * DepthStep);
		m_initialDepth = Depth;
	}

	/// <summary>
	/// Puts the panel back at the depth InitDepth gave it, e.g. after a swap with another modal.
	/// </summary>
	public void ResetDepth()
	{
		SetDepthPanel(m_initialDepth);
	}

	protected virtual void Awake()
	{
		InitDepth();
	}

	protected virtual void OnEnable()
	{
		m_handle = new Handle();
		DialogManager.AddList(m_handle, this);
	}

	protected virtual void OnDisable()
	{
		DialogManager.RemoveList(m_handle);
		m_handle = null;
	}

	/// <summary>
	/// The back key's close.
	/// </summary>
	public virtual void DisposeDialog()
	{
		Dispose();
	}

	protected virtual void Dispose()
	{
		DisposeImplement();
	}

	protected virtual void DisposeImplement()
	{
		Destroy(gameObject);
	}
}
