/// <summary>
/// Backed by byte: PUT is 0 and POP is 1.
/// </summary>
public enum SharedStorageType : byte
{
    PUT = 0,
    POP = 1
}
