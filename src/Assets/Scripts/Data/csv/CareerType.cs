// RandomCareer = 0: GMConfig's default, and BattleLoadingStage treats careerType > 0 as a chosen career.
// Warrior..Wizard = 1..3 follow the analytics ids (900004 + n, 900009 + (int)Career).
// The rank code keys dictionaries by every Enum.GetValues entry, so no two members share a value.
public enum CareerType
{
    None = -1,
    RandomCareer = 0,
    Warrior = 1,
    Archer = 2,
    Wizard = 3,
    Boss = 4
}
