using UnityEngine;

/// <summary>
/// Ad, MyTransfer and BRATALORGamesInit read these enums.
/// </summary>
public enum BRATALORAdType
{
    Banner,
    Full,
    Trigger,
    Trigger_small,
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
