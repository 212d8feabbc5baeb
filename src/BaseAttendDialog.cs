using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the attendance boards: the background picture and one renderer a day, laid out in the
/// grid; the derived board says which renderer a day gets.
/// </summary>
public abstract class BaseAttendDialog : DialogComponent
{
	[SerializeField]
	protected UITextureLoaderFromAssetBundle m_backGround;

	[SerializeField]
	protected UIGrid m_grid;

	/// <summary>
	/// The days on the board.
	/// </summary>
	[SerializeField]
	protected int m_rendererCount = 28;

	readonly List<AttendRenderer> m_renderers = new List<AttendRenderer>();

	public int RendererCount
	{
		get { return m_rendererCount; }
	}

	/// <summary>
	/// True once the background picture has been put on.
	/// </summary>
	public bool IsLoadedBackGround
	{
		get { return m_backGround.GetTexture().mainTexture != null; }
	}

	protected void SetBackGround(string textureName)
	{
		m_backGround.SetTextureName(textureName);
	}

	/// <summary>
	/// Makes the renderers of the days.
	/// </summary>
	protected void OnBuildIt()
	{
		for (int i = 0; i < m_rendererCount; i++)
		{
			AttendRenderer renderer = MakeInstance(i);
			renderer.transform.parent = m_grid.transform;
			renderer.transform.localScale = Vector3.one;
			renderer.name = "AttendRenderer" + i.ToString("00");
			m_renderers.Add(renderer);
		}
		m_grid.Reposition();
	}

	protected abstract AttendRenderer MakeInstance(int nIndex);

	/// <summary>
	/// The renderer of that day (0 based); null outside the board.
	/// </summary>
	protected AttendRenderer GetRenderer(int index)
	{
		return index >= 0 && index < m_renderers.Count ? m_renderers[index] : null;
	}
}
