/// <summary>
/// 技能指示: 玩家选定技能后通知指示层去定目标并释放
/// </summary>
public class IndicateComponent : IData, IComp
{
    public const string SHOW_INDICATE = "show-indicate";

    public void ShowIndicate(SkillInfo skill)
    {
        // The chosen skill travels as the event argument, so listeners get it without reading any
        // other state.
        changeProperty(SHOW_INDICATE, skill);
    }
}
