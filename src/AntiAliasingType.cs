/// <summary>
/// Resolution steps stored in PlayerPrefs "Resolution"; InsDonDestroy.screenResolution reads the
/// values 0 to 3 as 640x360, 1024x576, 1280x720 and 2560x1440.
/// </summary>
public enum AntiAliasingType
{
    ANTI_ALIASINGE_OFF = 0,
    ANTI_ALIASINGE_MID = 1,
    ANTI_ALIASING_SAMPLE2 = 2,
    ANTI_ALIASING_SAMPLE8 = 3
}
