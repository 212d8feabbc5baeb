using Assets.Script.Engine;
using UnityEngine;

/// <summary>Counts the frames of each second of combat and shows the rate on the combat HUD.</summary>
public class FpsManager
{
	private readonly CombatHUDScene m_hud;
	private readonly CameraScript m_camera;
	private int m_frames;
	private float m_elapsed;

	public FpsManager(CombatHUDScene hud, CameraScript camera)
	{
		m_hud = hud;
		m_camera = camera;
	}

	/// <summary>Once a frame.</summary>
	public void Update()
	{
		++m_frames;
		m_elapsed += Time.unscaledDeltaTime;
		if (m_elapsed >= 1f)
		{
			m_hud.SetFpsData(Mathf.RoundToInt(m_frames / m_elapsed) + " fps");
			m_frames = 0;
			m_elapsed = 0f;
		}
	}
}
