using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// One character of the proof tower's party: class icon, name and level of the player's character
/// of that class; an invalid class leaves it blank.
/// </summary>
public class ProofTowerCharacterInfo : MonoBehaviour
{
	public UISprite m_classIcon;
	public UILabel m_nameLabel;
	public UILabel m_levelLabel;

	public void SetClassID(int classID)
	{
		CreatureInfo info = classID == ClassID.Invalid.RawValue ? null : Engine.Instance.GetPlayerInfo(classID);
		m_classIcon.gameObject.SetActive(info != null);
		m_nameLabel.text = info != null ? info.CreatureName : string.Empty;
		m_levelLabel.text = info != null ? info.Level.RawValue.ToString() : string.Empty;
		if (info != null)
			m_classIcon.spriteName = UIDefines.ClassIDToSpriteName(classID);
	}
}
