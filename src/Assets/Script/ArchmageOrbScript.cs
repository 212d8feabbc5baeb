/*
 * Attaches an orb effect to a creature and keeps it following a bone, switching between a default
 * bone and a weapon bone per animation. Awake indexes the hide and scale settings by animation
 * name, so duplicate names there throw. SetOwner attaches the effect and links it. After that,
 * OnPlayAnimation relinks the bone and starts or ends hide and scale behavior, which Update drives
 * each frame.
 */
namespace Assets.Script {

	using UnityEngine;
	using System.Linq;
	using System.Collections.Generic;
	using Assets.Script.Engine;
	using Assets.Script.Engine.Effect;

	public class ArchmageOrbScript : AbstractFollowBoneScript {
        public GameObject m_effect;
        public string m_followBoneName;
        public string m_weaponBoneName;
        public string[] m_animationsUsingWeaponBone;

        public HideAnimation[] m_hideAnimation;
        public OrbScale[] m_orbScales;

        public IEffectHandle m_effectHandle;
        readonly Dictionary<string, HideAnimation> m_hideInfos = new Dictionary<string, HideAnimation>();
        readonly Dictionary<string, OrbScale> m_orbScaleInfos  = new Dictionary<string, OrbScale> ();

        CreatureScript m_owner = null;
        bool m_linkedToDefaultBone;
        HideAnimation m_currentHideAnimation;
        OrbScale m_currentOrbScale;

        void Awake() {
            foreach (var hideAnimation in m_hideAnimation) {
                m_hideInfos.Add(hideAnimation.m_animationName, hideAnimation);
            }
            foreach (var orbScale in m_orbScales) {
                m_orbScaleInfos.Add(orbScale.m_animationName, orbScale);
            }
        }

        public override string FollowBoneName {
            // A null bone name is replaced by a fixed placeholder, so callers always get a
            // non-null name.
            get { return m_followBoneName == null ? "_NoFollowBone_" : m_followBoneName; }
        }

        public void SetOwner(CreatureScript owner) {
            m_owner = owner;
            // With no effect prefab or no owner, only m_owner is set, m_effectHandle stays null
            // and Update returns at once.
            if (m_effect == null) {
                return;
            }
            if (owner == null) {
                return;
            }
            var effectInfo = new EffectAttachInfo(m_effect);
	        effectInfo.Important = true;
            effectInfo.DontAvoidExploration = true;
            m_effectHandle = owner.AttachEffect( effectInfo );
			
			// Captured right after attaching and before Link, so these inherited fields hold the
			// effect's starting local transform.
			m_snapLocalPosition = m_effectHandle.EffectInstance.transform.localPosition;
			m_snapLocalRotation = m_effectHandle.EffectInstance.transform.localRotation;
			m_snapLocalScale = m_effectHandle.EffectInstance.transform.localScale;
			
			Link(m_followBoneName);
			m_linkedToDefaultBone = true;
			
            ArchmageOrbCollider collider = m_effectHandle.EffectInstance.GetComponent<ArchmageOrbCollider>();
            collider.SetOwner(owner);
        }

        public void Link(string boneName) {
            m_linked = true;
            // Searches the owner's hierarchy for the bone. If none is found, the orb follows the
            // owner's root transform instead.
            m_linkBone = Util.FindTransform(m_owner.Transform, boneName);
            if (m_linkBone == null ) {
                m_linkBone = m_owner.Transform;
            }
        }
		
		public void OnPlayAnimation(string animationName) {
            SetYOffset(0f);
            // Relinks only on a change: to the weapon bone when the animation is listed and the
            // orb is on the default bone, and back to the default bone otherwise. For example,
            // playing a listed animation twice links only once.
            if (m_animationsUsingWeaponBone.Contains(animationName)) {
				if (m_linkedToDefaultBone) {
                    Link(m_weaponBoneName);
					m_linkedToDefaultBone = false;
				}
			}
			else if (!m_linkedToDefaultBone) {
                Link(m_followBoneName);
                m_linkedToDefaultBone = true;
			}
            if (m_hideInfos.ContainsKey(animationName)) {
                m_currentHideAnimation = m_hideInfos[animationName];
                m_currentHideAnimation.OnPlayHideAnimation();
            }
            else {
                // Leaving a hide animation calls Hide(false) before the entry is cleared, so the
                // orb is un-hidden.
                if (m_currentHideAnimation != null) {
                    m_effectHandle.Hide(false);
                }
                m_currentHideAnimation = null;
            }
            if (m_orbScaleInfos.ContainsKey(animationName)) {
                m_currentOrbScale = m_orbScaleInfos[animationName];
                m_currentOrbScale.OnPlayOrbScaleAnimation();
            }
            else {
                // Leaving a scaled animation resets the scale to one, not to the snapshot scale.
                if (m_currentOrbScale != null) {
                    m_effectHandle.EffectInstance.transform.localScale = Vector3.one;
                }
                m_currentOrbScale = null;
            }
        }
		
		protected override void       TransformGameObject() { TransformGameObject(m_effectHandle.EffectInstance); }

        void Update() {
            if (m_effectHandle == null) {
                return;
            }
            if (m_currentHideAnimation != null) {
                m_currentHideAnimation.Update(m_effectHandle);
            }
            if (m_currentOrbScale != null) {
                m_currentOrbScale.Update(m_effectHandle);
            }
        }
	}
}
