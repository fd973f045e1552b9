/*
 * Formats one attribute row as "name:  value". Type -1 clears the text, and crit damage shows
 * value×100 as a one-decimal percent (0.5 gives "50.0%"). Other fractional values show one
 * decimal, and whole values print plainly.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrialAttrItemMediator : BaseMediator
{
    [SerializeField]
    private Text attrTxt;
    public void SetAttribute(int type, string name, float value)
    {
        if (type == -1)
        {
            attrTxt.text = "";
        }
        else
        {
            if (type == (int)AttributeType.CRIT_DAMAGE)
            {
                attrTxt.text = name + ":  " + (value * 100).ToString("#0.0") + "%";
            }
            else
            {
                // A negative fractional value has a negative remainder, so it takes the plain
                // branch.
                if (value % 1 > 0)
                {
                    attrTxt.text = name + ":  " + value.ToString("#0.0");
                }
                else
                {
                    attrTxt.text = name + ":  " + value;
                }
            }
        }
    }

    public override RSG.IPromise DoInit()
    {
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }


}
