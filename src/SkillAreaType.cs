/// <summary>
/// SkillAreaType: 技能的预警类型，每种技能都有自己的预警类型，以DisplayCastArea这一层区分
/// Circle-圆形
/// Option-fbx模型
/// ClickHead-鼠标点击的位置出现预警
/// </summary>
public enum SkillAreaType
{
    /// <summary>
    /// Combined names pair a circle with a second indicator shape.
    /// </summary>
    Circle,
    Circle_Arrow,
    Circle_Sector,
    Circle_Circle,
    Arrow,
    Sector,
    Circle_Strip,
    Strip,
    None,
    ClickHead
}
