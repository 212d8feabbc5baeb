/*
 * Names billboard axis modes, pinned to world or local axes, with None last.
 */
namespace Assets.Script.Engine
{
    public enum BillboardAxis
    {
        LookAt,
        YPinned,
        LocalYPinned,
        XPinned,
        LocalXPinned,
        None
    }
}
