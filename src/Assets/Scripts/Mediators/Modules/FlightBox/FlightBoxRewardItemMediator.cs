/*
 * Holds the UI references of one reward slot and has no behaviour of its own;
 * FlightBoxRewardMediator fills or hides these fields for each rolled reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlightBoxRewardItemMediator : BaseMediator
{
    [SerializeField] public Image ImgBg;
    [SerializeField] public Image ImgIcon;
    [SerializeField] public Text TextNum;
    [SerializeField] public Image QualityBg;
    [SerializeField] public Image ImgQuality;
    [SerializeField] public Text lvTxt;
    [SerializeField] public GameObject rare;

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
