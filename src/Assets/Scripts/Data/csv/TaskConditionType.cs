// In the order of the analytics ids 16002..16010 (GetTaskRewardCmd).
public enum TaskConditionType
{
    Daily_Login,
    Daily_Battle_Win,
    Daily_Total_Kill,
    Daily_Combo_Kill,
    Daily_Use_Skill_Count,
    Daily_New_Merge,
    Daily_Merge_Count,
    Daily_Equip,
    Daily_Active
}
