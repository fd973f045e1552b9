/// <summary>
/// 技能4(绊索)追击: 与队友AI的 Game.NOD_Skill_Tread_Mate_Chase 相同
/// (ChaseBase.GetTarget 已按 PVP/Boss/队友 选目标)
/// </summary>
public class NOD_Skill_Tread_Chase : Game.NOD_Skill_Tread_Mate_Chase
{
    public NOD_Skill_Tread_Chase(string name) : base(name)
    {
    }
}
