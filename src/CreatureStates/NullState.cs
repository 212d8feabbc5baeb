/*
 * Placeholder creature state: lowest possible priority, never finishes, allows warping, and its
 * Start, Update and End do nothing.
 */
using System;
using Assets.Script;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using Assets.Script.Logic;
using ServerLibrary.Packets;
using UnityEngine;

namespace CreatureStates
{
    public class NullState : ICreatureState
    {
        /// <summary>
        /// No other int priority can be lower.
        /// </summary>
        public int Priority { get { return int.MinValue; } }
        public bool Finished { get { return false; } }
        public bool CanWarp { get { return true; } }
        public CreatureStateType Type { get { return CreatureStateType.Null; } }

        public void Start()
        {
        }
        public void Update()
        {
        }
        public void End()
        {
        }
    }
}
