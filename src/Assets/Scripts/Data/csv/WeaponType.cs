public enum WeaponType
{
    Sword,
    Axe,
    Dagger,
    Arch,
    Wand,
    Boss
}
