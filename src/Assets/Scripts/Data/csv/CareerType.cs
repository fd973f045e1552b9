// None = 0: GMConfig.AI_Career's start, where the GM panel's career button begins its cycle; RandomCareer (GMConfig.Clear)
// is below it, as BattleLoadingStage and BattleModelItemMediator treat only careerType > 0 as a chosen career.
// Warrior..Wizard = 1..3 follow the analytics ids (900004 + n, 900009 + (int)Career).
// The rank code keys dictionaries by every Enum.GetValues entry, so no two members share a value.
public enum CareerType
{
    RandomCareer = -1,
    None = 0,
    Warrior = 1,
    Archer = 2,
    Wizard = 3,
    Boss = 4
}
