/*
 * Plays sound effects through AudioController, either at a fixed position or following a
 * transform. Each helper returns null, or does nothing, when the ID is empty or no AudioController
 * instance exists. The batch helpers apply the same rules to every entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Engine.Effect
{
    public static class EffectCreator
    {
        public static AudioObject CreateStandAloneAudio(string audioID, Vector3 pos, float volume = 1f)
        {
            if (string.IsNullOrEmpty(audioID))
                return null;

            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == false)
                return null;

            // Volume is 1 when this is called directly. CreateStandAloneAudios passes
            // Options.SfxVolume instead.
            var audioObject = AudioController.Play(audioID, pos, null, volume, 0f, 0f);
            return audioObject;
        }

        public static AudioObject CreateAttachedAudio(string audioID, Transform transform)
        {
            if (string.IsNullOrEmpty(audioID))
                return null;

            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist() == false)
                return null;

            // Attached sounds always use Options.SfxVolume and take no volume parameter.
            var audioObject = AudioController.Play(audioID, transform, Options.SfxVolume, 0f, 0f);
            return audioObject;
        }

        public static void CreateStandAloneAudios(ICollection<string> audioIDs, Vector3 pos)
        {
            if (audioIDs == null || audioIDs.Count == 0)
                return;

            // Empty IDs in the collection are skipped one by one by CreateStandAloneAudio rather
            // than stopping the loop.
            foreach (var audioID in audioIDs)
                CreateStandAloneAudio(audioID, pos, Options.SfxVolume);
        }

        public static void CreateAttachmentAudios(ICollection<string> audioIDs, Transform transform)
        {
            if (audioIDs == null || audioIDs.Count == 0)
                return;

            foreach (var audioID in audioIDs)
                CreateAttachedAudio(audioID, transform);
        }
    }
}
