/// <summary>
/// String keys for sounds, grouped into background music, battle win and lose cues, and UI and
/// gameplay sound effects.
/// </summary>
public class SoundDefine
{
    public const string Music_Bg = "BGM";
    public const string Battle_Bg = "battle";

    public const string Battle_Win = "win";
    public const string Battle_Lose = "fail";

    public const string SFX_UI_Click = "click";
    public const string SFX_BoxHit = "box_hit";
    public const string SFX_Dead = "death";
    public const string SFX_Level_Up = "levelup";
    public const string SFX_Merge = "merge";
    public const string SFX_Reward = "reward";
    public const string SFX_Kill = "kill";

}
