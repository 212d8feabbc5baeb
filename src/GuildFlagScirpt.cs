using System;
using UnityEngine;

/// <summary>
/// The 3D guild flag: base, line, main mark and sub mark parts (GuildFlagBindScript's renderers)
/// tinted with the guild's colours, with the staff of the base type attached. OnUpdateChange runs
/// when a staff has been attached.
/// </summary>
public class GuildFlagScirpt : MonoBehaviour
{
	public GuildFlagBindScript m_bind;

	public event Action OnUpdateChange;

	private int m_flagKey = -1;
	private int m_mainMarkKey;
	private int m_subMarkKey;
	private GameObject m_staff;

	private static readonly int s_colorID = Shader.PropertyToID("_Color");
	private static readonly int s_mainMarkID = Shader.PropertyToID("_MainMarkIndex");
	private static readonly int s_subMarkID = Shader.PropertyToID("_SubMarkIndex");
	private static readonly int s_clipRectID = Shader.PropertyToID("_ClipRect");

	private GuildFlagBindScript Bind
	{
		get
		{
			if (m_bind == null)
				m_bind = GetComponentInChildren<GuildFlagBindScript>();
			return m_bind;
		}
	}

	/// <summary>Sets the base type and attaches its staff (the prefab named in the table, before the dot).</summary>
	public void SetFlagKey(int key)
	{
		if (m_flagKey == key)
			return;
		m_flagKey = key;
		GuildFlagInfo info = GuildFlagTable.GetGuildFlagInfo(key);
		if (info == null || string.IsNullOrEmpty(info.StaffFileName))
			return;
		if (m_staff != null)
			Destroy(m_staff);
		GameObject prefab = Resources.Load<GameObject>(info.StaffFileName.Split('.')[0]);
		if (prefab == null)
			return;
		m_staff = (GameObject)Instantiate(prefab);
		m_staff.transform.parent = transform;
		m_staff.transform.localPosition = Vector3.zero;
		m_staff.transform.localRotation = Quaternion.identity;
		m_staff.transform.localScale = Vector3.one;
		if (OnUpdateChange != null)
			OnUpdateChange();
	}

	public void SetFlagMainMarkKey(int key)
	{
		m_mainMarkKey = key;
		if (Bind != null)
			SetFloat(Bind.m_mainRenderer, s_mainMarkID, m_mainMarkKey);
	}

	public void SetFlagSubMarkKey(int key)
	{
		m_subMarkKey = key;
		if (Bind != null)
			SetFloat(Bind.m_subRenderer, s_subMarkID, m_subMarkKey);
	}

	public void SetFlagBaseColor(Color color)
	{
		if (Bind != null)
			SetColor(Bind.m_baseRenderer, color);
	}

	public void SetFlagLineColor(Color color)
	{
		if (Bind != null)
			SetColor(Bind.m_lineRenderer, color);
	}

	public void SetFlagMainMarkColor(Color color)
	{
		if (Bind != null)
			SetColor(Bind.m_mainRenderer, color);
	}

	public void SetFlagSubMarkColor(Color color)
	{
		if (Bind != null)
			SetColor(Bind.m_subRenderer, color);
	}

	/// <summary>
	/// Clips the flag to the widget's area as the camera sees it (viewport units); with no widget
	/// the whole view is allowed.
	/// </summary>
	public void setClipCoordFromWidget(Camera camera, UIWidget widget)
	{
		Vector4 rect = new Vector4(0f, 0f, 1f, 1f);
		if (camera != null && widget != null)
		{
			Vector3 scale = widget.transform.lossyScale;
			Vector3 half = new Vector3(widget.width * scale.x * 0.5f, widget.height * scale.y * 0.5f, 0f);
			Vector3 min = camera.WorldToViewportPoint(widget.transform.position - half);
			Vector3 max = camera.WorldToViewportPoint(widget.transform.position + half);
			rect = new Vector4(min.x, min.y, max.x, max.y);
		}
		if (Bind == null)
			return;
		foreach (Renderer r in new Renderer[] { Bind.m_baseRenderer, Bind.m_lineRenderer, Bind.m_mainRenderer, Bind.m_subRenderer })
		{
			if (r != null)
				r.material.SetVector(s_clipRectID, rect);
		}
	}

	private static void SetColor(Renderer renderer, Color color)
	{
		if (renderer != null)
			renderer.material.SetVector(s_colorID, new Vector4(color.r, color.g, color.b, color.a));
	}

	private static void SetFloat(Renderer renderer, int id, float value)
	{
		if (renderer != null)
			renderer.material.SetFloat(id, value);
	}
}
