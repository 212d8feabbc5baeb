/*
 * Three difficulty levels, Easy as 0 through Hard as 2.
 */
namespace Assets.Script.Engine
{
    public enum Difficult
    {
        Easy,
        Normal,
        Hard
    }
}
