/// <summary>
/// Bullet tiers: three numbered levels followed by a super level.
/// </summary>
public enum BulletLevelType
{
    Level1,
    Level2,
    Level3,
    LevelSuper,
}
