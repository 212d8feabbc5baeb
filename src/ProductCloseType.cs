/// <summary>
/// None at 0 is the default, and Hour is 1.
/// </summary>
public enum ProductCloseType
{
    None,
    Hour
}
