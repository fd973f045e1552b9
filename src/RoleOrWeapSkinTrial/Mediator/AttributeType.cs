// BaseFloatAttribute.type 2 is a rate shown as a percentage (EquipAttrItemMediator: case 2).
public enum AttributeType
{
    CRIT_DAMAGE = 2
}
