// Sign1ItemMediator and LevelRewardItemMediator pay out (int)Type 1, 2, 3, 6 (and 9, 10 in sign1):
// diamonds, coins, exp and chests must fall in those.
public enum ItemType
{
    Equip = 0,
    Diamond = 1,
    Coin = 2,
    Exp = 3,
    Merge_Lock = 4,
    Solid_Box = 5,
    Chest = 6,
    Weapon_Box = 7,
    Fragment = 8,
    Lottery_Card = 9,
    Skill_All_Card = 10,
    Boss_Ticket = 11
}
