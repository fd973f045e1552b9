/*
 * Formats one equipment attribute into its label as the name, a colon and the value. Type -1
 * blanks the label instead.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RSG;
using Rebirth.Sound;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;

public class EquipAttrItemMediator : BaseMediator
{
    [SerializeField]
    private Text num;
    public void SetAttribute(int type, string name, float value)
    {
        switch (type)
        {
            // -1 ignores name and value and leaves an empty label.
            case -1:
                num.text = "";
                break;
            default:
                // Fractional values get one decimal, so 1.5 gives "1.5" and 4 gives "4".
                if (value % 1 > 0)
                    num.text = name + ":  " + value.ToString("#0.0");
                else
                    num.text = name + ":  " + value;
                break;
            case (int)AttributeType.CRIT_DAMAGE:
                // Critical damage is held as a fraction: 0.25 prints as "25.0%".
                num.text = name + ":  " + (value*100).ToString("#0.0")+"%";
                break;
        }
    }
    
    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    public override IPromise DoStart()
    {

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
