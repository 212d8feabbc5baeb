/*
 * Names the three axes, X, Y and Z, a collider can be oriented along.
 */
namespace Assets.Script.Engine
{
    public enum ColliderDirection
    {
        X,
        Y,
        Z
    }
}
