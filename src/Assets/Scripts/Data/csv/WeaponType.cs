// No member is 0: WeaponSkinMediator keeps the shown type in a field that starts at default(WeaponType) and ignores
// a pick equal to it, so the sword list (the first hero's weapon) would never fill.
public enum WeaponType
{
    Sword = 1,
    Axe,
    Dagger,
    Arch,
    Wand,
    Boss
}
