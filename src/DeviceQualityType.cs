/// <summary>
/// Device tiers stored in PlayerPrefs "ApplyDevice"; InsDonDestroy.screenResolution reads the
/// values 0 to 4 (render scale, camera setting and anti-aliasing).
/// </summary>
public enum DeviceQualityType
{
    LOW_END = 0,
    HIGH_END = 1,
    MALI_450 = 2,
    GENESIS = 3,
    X_SERIES = 4
}
