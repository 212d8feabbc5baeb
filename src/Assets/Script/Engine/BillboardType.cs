/*
 * Names three billboard types: Normal, Static and Imported.
 */
namespace Assets.Script.Engine
{
    public enum BillboardType
    {
        Normal,
        Static,
        Imported
    }
}
