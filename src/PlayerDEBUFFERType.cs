/// <summary>
/// Enum whose single member is WINE, with nothing else declared.
/// </summary>
public enum PlayerDEBUFFERType
{
    WINE,

}
