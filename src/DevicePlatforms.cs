/// <summary>
/// The platforms DeviceIdHelper tells apart; UnexpectedPlatform covers any other player.
/// </summary>
public enum DevicePlatforms
{
    Android,
    IOS,
    Mac,
    Windows,
    WindosServer,
    Editor,
    UnexpectedPlatform
}
