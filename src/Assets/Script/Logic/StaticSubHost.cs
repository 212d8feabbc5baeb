/*
 * Extension methods on ISubHost that turn a bool into its SubHostState and report host status only
 * when the engine is host and the sub-host state is ON.
 */
using UnityEngine;

namespace Assets.Script.Logic
{
    public static class StaticSubHost
    {
        public static void SetSubHost(this ISubHost self, bool subHost)
        {
            self.SubHostState = subHost ? ESubHostState.ON : ESubHostState.OFF;
        }

        public static bool IsHost(this ISubHost self)
        {
            return Engine.Engine.Instance.IsHost && self.SubHostState == ESubHostState.ON;
        }
    }
}
