/*
 * Shows a floating "+amount" label formatted by BigNumUtils to two places, restarts the "tips"
 * animation from its start, and hides the object after 1.5 seconds. DoStop cancels the pending
 * hide so it cannot run after the mediator stops.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class MoneyTipMediator : BaseMediator
{
    public Text count;
    public Animator anim;
    public void SetData(string num)
    {
        count.text = "+" + BigNumUtils.ToString(num,2);
        anim.Play("tips",0,0);
        Invoke("hideTips",1.5f);
    }

    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    void hideTips()
    {
        gameObject.SetActive(false);
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        CancelInvoke();
        return base.DoStop();
    }
}
