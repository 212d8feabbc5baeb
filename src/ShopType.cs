/// <summary>
/// Backed by byte, shop kinds run from Normal at 0 to Gacha at 3.
/// </summary>
public enum ShopType : byte
{
    Normal,
    BlackMarket,
    Guild,
    Gacha,
}
