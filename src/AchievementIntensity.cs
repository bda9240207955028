/// <summary>
/// Four achievement intensity levels, ordered from Low (0) to VeryHigh (3).
/// </summary>
public enum AchievementIntensity
{
    Low = 0,
    Medium = 1,
    High = 2,
    VeryHigh = 3
}
