/// <summary>
/// Building kinds: a normal building and two tree kinds, revive and normal.
/// </summary>
public enum BuildingType
{
    Building_Normal,
    Building_ReviveTree,
    Building_NormalTree,
}
