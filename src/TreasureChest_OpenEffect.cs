using System;
using UnityEngine;

/// <summary>
/// The effect of a treasure chest opening, showing the chest; finish runs when it ends.
/// </summary>
public class TreasureChest_OpenEffect : MonoBehaviour
{
	public UISprite m_chestSprite;
	public float m_effectTime = 1.5f;

	Action m_onFinish;

	public void Init(TreasureBox_RewardInfo tableInfo, Action onFinish)
	{
		m_chestSprite.spriteName = tableInfo.Icon_Name;
		m_onFinish = onFinish;
		Invoke("Finish", m_effectTime);
	}

	void Finish()
	{
		if (m_onFinish != null)
		{
			m_onFinish();
		}
		Destroy(gameObject);
	}
}
