using UnityEngine;

/// <summary>
/// What a scene puts into a player class's creature instead of the defaults: the asset names
/// of its animator, motion effects and sounds, skills, summons, orb and camera attachment.
/// Empty names keep the default.
/// </summary>
public class CreatureContentsReplacement : MonoBehaviour
{
	public string m_animatorControllerPrefabName;
	public string m_motionEffectPrefabName;
	public string m_motionSoundPrefabName;
	public string m_skillPrefabName;
	public string m_giveBirthPrefabName;
	public string m_archmageOrbPrefabName;
	public string m_cameraAttachmentPrefabName;
}
