/*
 * At Start, moves the scene object named "Skill Joystick" onto the centre of the first child of
 * this object's FairyGUI panel, shrinking the half-size offset on screens narrower or shorter than
 * 1080 pixels.
 */
using UnityEngine;
using FairyGUI;

public class JOYPos : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        SetSkillJoyPosition();
    }
    public void SetSkillJoyPosition()
    {
        GComponent _Panel = GetComponent<UIPanel>().ui;
        GameObject m_SkillJoy = GameObject.Find("Skill Joystick");
        GObject m_SkillPos = _Panel.GetChildAt(0);
        float setGrade;
        Vector2 grade = new Vector2(1, 1);
        if (Screen.height <= 1080)
        {
            grade.y = Screen.height / 1080f;
        }
        if (Screen.width <= 1080)
        {
            grade.x = Screen.width / 1080f;
        }
        // Example: a 720x1280 screen gives grade (0.667, 1), so setGrade is about 0.667.
        setGrade = grade.x * grade.y;
        Vector2 fromPos = m_SkillPos.LocalToGlobal(Vector2.zero);   // 更新后的GObject左下角位置
        fromPos.y = Screen.height - fromPos.y;
        Vector2 SkillGObjectMid = new Vector2(m_SkillPos.width / 2, -m_SkillPos.height / 2) * setGrade;     // 获取GObject的中心点
        m_SkillJoy.transform.position = fromPos + SkillGObjectMid;
    }
}
