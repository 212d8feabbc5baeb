using System;
using UnityEngine;

using Assets.Script.Engine;


namespace Assets.Script
{
    /// <summary>
    /// 이벤트 데이터들 클래스
    /// </summary>
    [Serializable]
    public struct DummyTarget
    { 
        /// <summary>
        /// The Serializable attribute lets Unity serialize both references; renaming a field
        /// changes the serialized name.
        /// </summary>
        public CreatureScript   m_monster;
        public DummyTargetScript m_dummy;
    }


    /// <summary>
    /// 구조 타입
    /// </summary>
    public enum RescueMode
    {
        /// <summary>
        /// Escape is 0 and Escort is 1.
        /// </summary>
        Escape = 0,
        Escort,
    }
}   //  namespace Assets.Script
