/*
 * Holds one row of the accumulated-extinct table: its accumulated number, purchase type and a
 * value, all set by the constructor.
 */
using ServerLibrary.Packets;

public class AccumulatedExtinctInfo
{
    public int AccumulatedNum;
    public ProductType PurchaseType;
    public int Vlaue;

    public AccumulatedExtinctInfo(int accumulatedNum, ProductType purchaseType, int value)
    {
        AccumulatedNum = accumulatedNum;
        PurchaseType = purchaseType;
        Vlaue = value;
    }
}
