// PvP and its other names are one mode (the arena against AI); Boss is the boss mode.
public enum BattleType
{
    PvP = 0,
    PVP = PvP,
    Challenge = PvP,
    Star = PvP,
    TopCrystal = PvP,
    Multiplayer = PvP,
    MVP = PvP,
    Boss = 1
}
