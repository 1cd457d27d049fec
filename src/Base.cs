using UnityEngine;

/// <summary>
/// Only the declarations are shown here; nothing in these files reads these enums.
/// </summary>
public enum BRATALORAdType
{
    Banner,
    Full,
    Trigger,
}
public enum MyTransferType
{
    Forward,
    Left,
    Right,
    Back,
}
public enum PlatformType
{
    PC,
    Android,
    IOS,
    WP8,
    WIN8,
}
