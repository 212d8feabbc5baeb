/*
 * Serializable camera animation clip paired with an interpolation time and a height offset.
 */
using System;
using UnityEngine;

namespace Assets.Script.Engine
{
    [Serializable]
    public class ResultCameraAnimation
    {
        public AnimationClip m_animationClip;
        public float m_interpolationTime;
        public float m_cameraHeightOffset;
    }
}
