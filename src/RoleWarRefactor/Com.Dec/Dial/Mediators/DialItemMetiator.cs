/*
 * Displays one prize slot of the dial from a LotteryConfig: the item icon at native size plus a
 * quantity label.
 */
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class DialItemMetiator : BaseMediator
{
    [SerializeField] private Image   itemIcon;
    [SerializeField] private Text   itemNum;

    public override IPromise DoInit()
    {
        return base.DoInit();
    }
    
    public void setData(LotteryConfig lotteryInfo)
    {
        ItemConfig itemConfig = app.configData.itemConfig[lotteryInfo.ItemId];//奖励数据
        // The icon is set only when a config is found, but the quantity label is updated either
        // way.
        if (itemConfig != null)
        {
            itemIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
            // SetNativeSize sizes the rect to the sprite, and resetting the scale keeps that size
            // from being multiplied by a prefab scale.
            itemIcon.SetNativeSize();
            itemIcon.transform.localScale = Vector3.one;
        }
        // A quantity of 1 or less shows nothing, so 1 gives an empty label and 5 gives "5".
        itemNum.text = lotteryInfo.ItemNum > 1 ? lotteryInfo.ItemNum.ToString() : "";
    }

    public override IPromise DoStart()
    {
        
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }
}
