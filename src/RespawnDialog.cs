using System;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// The death prompt: who struck the last blow, and revive (for gems) or give up.
/// </summary>
public class RespawnDialog : DialogComponent
{
	public UILabel m_attackerLabel;
	public UILabel m_costLabel;
	public UIButton m_reviveButton;
	public UIButton m_giveUpButton;

	Action m_onConfirm;
	Action m_onCancel;

	public void SetData(CombatType combatType, Action confirmRevival, Action cancelRevival, string attackerinfo)
	{
		m_onConfirm = confirmRevival;
		m_onCancel = cancelRevival;
		m_attackerLabel.text = attackerinfo ?? string.Empty;
		m_costLabel.text = FormulaTable.Get(FormulaDataTitle.Revive_Using_Gem).Value.ToString();
	}

	public void OnButtonClick(GameObject target)
	{
		Action answer = target == m_reviveButton.gameObject ? m_onConfirm : m_onCancel;
		m_onConfirm = null;
		m_onCancel = null;
		if (answer != null)
		{
			answer();
		}
		fadeOutEffect(0f);
	}

	/// <summary>
	/// Takes the prompt away at once, answering nothing.
	/// </summary>
	public void ForceDestroy()
	{
		Dispose();
	}
}
