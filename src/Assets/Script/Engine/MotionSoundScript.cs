using System;
using System.Collections.Generic;
using Assets.Script.Engine.Effect;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The sounds that go with a creature's animations, played where the creature is at the
	/// creature's volume when their animation starts. Kept on a child object of the creature.
	/// </summary>
	public class MotionSoundScript : MonoBehaviour
	{
		[Serializable]
		public class MotionSound
		{
			public string m_animationName;
			public string m_audioID;
		}

		public MotionSound[] m_motionSounds = new MotionSound[0];

		private IMotionSoundOwner m_owner;
		private readonly List<AudioObject> m_playing = new List<AudioObject>();

		public void SetOwner(IMotionSoundOwner owner)
		{
			m_owner = owner;
		}

		public void OnAnimation(string animationName)
		{
			float volume = m_owner != null ? m_owner.AudioVolumeForCreature : 1f;
			foreach (MotionSound sound in m_motionSounds)
			{
				if (sound == null || sound.m_animationName != animationName || string.IsNullOrEmpty(sound.m_audioID))
					continue;
				AudioObject audio = EffectCreator.CreateStandAloneAudio(sound.m_audioID, transform.position, volume);
				if (audio != null)
					m_playing.Add(audio);
			}
		}

		public void Clear()
		{
			foreach (AudioObject audio in m_playing)
			{
				if (audio != null)
					audio.Stop(0f);
			}
			m_playing.Clear();
		}
	}
}
