/*
 * Read-only view of an asset request: whether it is done, the asset and progress.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
    public interface IAssetRequest
    {
        bool IsDone { get; }

        Object Asset { get; }

        float Progress { get; }

    }  
}
