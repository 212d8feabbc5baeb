/*
 * Groggy kinds with explicit values 0 to 3.
 */
namespace Assets.Script.Engine
{
    public enum GroggyType
    {
        None = 0,
        GroggyDown = 1,
        Groggy = 2,
        GroggyRidable = 3
    }
}
