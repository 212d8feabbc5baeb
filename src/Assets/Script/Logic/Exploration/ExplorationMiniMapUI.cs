using UnityEngine;

namespace Assets.Script.Logic.Exploration
{
	/// <summary>The mini map of an exploration map; it fades with the rest of the HUD.</summary>
	public class ExplorationMiniMapUI : MonoBehaviour
	{
		public UIPanel m_panel;

		public void SetUIPanelAlpha(bool visible)
		{
			if (m_panel != null)
				m_panel.alpha = visible ? 1f : 0.005f;
		}
	}
}
