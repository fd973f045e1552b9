/// <summary>
/// Battle model kinds; their numeric values follow declaration order, from Warrior 0 to Hight 5.
/// </summary>
public enum BattleModelType
{
    Warrior,
    Archer,
    Wizard,
    Primary,
    Middle,
    Hight
}
