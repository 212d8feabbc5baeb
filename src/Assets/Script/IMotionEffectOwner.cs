/*
 * Exposes an owner's root position and height, a check for a hide effect, and effect attachment
 * that returns a handle.
 */
using UnityEngine;
using Assets.Script.Engine.Effect;
using Assets.Script.Engine;

namespace Assets.Script
{
    public interface IMotionEffectOwner
    {
        Vector3 RootPosition { get; }

        float Height { get; }

        bool IsHide( CreatureHide effect );

        IEffectHandle AttachEffect( EffectAttachInfo attachInfo );
    }
}   //  namespace Assets.Script
