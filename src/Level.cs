/// <summary>
/// Three sequential levels, Level1 to Level3, with underlying values 0 to 2.
/// </summary>
public enum Level
{
    Level1,
    Level2,
    Level3,
}
