/*
 * Shows one reward item of a rank entry: setData picks the item at the given index from the
 * entry's Items and Nums, then sets its icon and count. It covers the item with a mask when the
 * entry's state flag is set.
 */
using System.Security.Cryptography;
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class DanItemRewardMediator : BaseMediator
{
    public Image ItemIcon;
    public Text ItemNum;
    public GameObject ItemMask;
    public Sprite[] coinAndDiamonds = new Sprite[2];
    private DanRewardInfo itemData;

    private int rewardType;

    private int checkLength;
    private int index;

    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    public void setData(DanRewardInfo data, int index)
    {
        this.index = index;
        itemData = data;
        ItemMask.SetActive(data.state);
        // Items and Nums are read in parallel, so index must be valid for both lists.
        ItemConfig itemConfig = app.configData.itemConfig[data.config.Items[index]];
        ItemIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
        ItemNum.text = data.config.Nums[index] + "";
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
