/// <summary>
/// Holds texture folder path prefixes, each ending in a slash, as static fields; no instance is
/// needed to read them.
/// </summary>
public class FolderPath
{
    public FolderPath()
    {
    }


    public static string Ship = "Texture/ShipIcons/";
    public static string Equip = "Texture/ItemIcon/";
    public static string Chest = "Texture/ShopBoxIcon/";
    public static string Quaility = "Texture/QualityIcon/";
    public static string Skill = "Texture/SkillIcon/";
    public static string Attribute = "Texture/AttributrIcon_num/";


}
