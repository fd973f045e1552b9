/*
 * Per-slot data, carrying the slot's position in MergeData.slots, a timer and the item it holds.
 * The item setter raises WEAP_CHANGE on every assignment, including null. The other methods store
 * nothing and only raise view events that SlotMediator listens for.
 */
using System.Numerics;

public class SlotInfo : IData
{
    public const string WEAP_CHANGE = "Weap-change";
    public const string ADD_MONEY = "add-money";
    public const string SELECTED = "selected";
    public const string HIGHT_LIGHT = "high-light";
    public const string SHOW = "show";
    public const string LOCK_CHANGE = "lock-change";

    public int index;

    public int time;

    private PropItemInfo _propItemInfo;

    public PropItemInfo propItemInfo
    {
        get => _propItemInfo;
        set
        {
            _propItemInfo = value;
            // No equality check here, so reassigning the same item still makes SlotMediator
            // redraw.
            changeProperty(WEAP_CHANGE, value);
        }
    }

    public void HighLight(bool value)
    {
        changeProperty(HIGHT_LIGHT, value);
    }

    public void Selected(bool value)
    {
        changeProperty(SELECTED, value);
    }

    public void ShowInCome(BigInteger gold)
    {
        changeProperty(ADD_MONEY, gold);
    }

    /// <summary>
    /// Hide and Show only toggle the icon in SlotMediator; MergeEffectMediator follows each with
    /// commit().
    /// </summary>
    public void Hide()
    {
        changeProperty(SHOW, false);
    }

    public void Show()
    {
        changeProperty(SHOW, true);
    }
}
