/*
 * Fills one reward slot on the results screen with an item icon, quality background and formatted
 * count. With a dan reward attached, the slot shows which dan unlocks it, moves on to the next
 * dan's reward once the current one is reached, or hides itself at the last dan.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;

public class BattleResultRewardMediator : BaseMediator
{
    //视频标签
    public Image NewAd;
    [Tooltip("物品底图")]
    public Image ImgBg;
    [Tooltip("物品图片")]
    public Image ImgIcon;
    [Tooltip("物品名称")]
    public Text ItemName;
    [Tooltip("物品数量")]
    public Text TextNum;
    public GameObject ItemMask;

    public override IPromise DoInit()
    {
        return base.DoInit();
    }


    /// <summary>
    /// Without dan reward info, index is used as the item id itself, e.g. the coin slot passes 666;
    /// with it, index picks an entry in the dan's item list. A quality of 0 leaves the background
    /// sprite as it is.
    /// </summary>
    public void setData(ItemType type, DanRewardInfo danRewardInfo, BigInteger rewardNum, int index, int quality, bool isAd = false, bool rewarded = false)
    {
        if (danRewardInfo != null)
        {
            if (!danRewardInfo.state)
            {
                ItemName.text = "段位达到" + danRewardInfo.config.Name + "领取";
            }
            else
            {
                ItemMask.SetActive(false);
                // With a higher dan in the list, the slot switches to the reward for dan ID Dan +
                // 1, so the item shown below comes from that next dan.
                if (app.appData.danRewardData.list.Count > app.appData.userInfo.Dan)
                {
                    danRewardInfo = app.appData.danRewardData.list.Find(reward => reward.config.ID == app.appData.userInfo.Dan + 1);
                    ItemName.text = "段位达到" + danRewardInfo.config.Name + "领取";
                    ItemName.gameObject.SetActive(true);
                    ItemMask.SetActive(true);
                }
                else
                {
                    // At the last dan there is nothing left to show, so the whole slot is hidden.
                    gameObject.SetActive(false);
                }
            }
        }

        var itemId = danRewardInfo != null ? danRewardInfo.config.Items[index] : index;
        NewAd.gameObject.SetActive(isAd);
        ItemConfig item = app.configData.itemConfig[itemId];
        if (quality != 0)
        {
            ImgBg.sprite = app.assetSystem.LoadItemQualityBgAsset(quality);
        }
        ImgIcon.sprite = app.assetSystem.LoadItemIconAsset(item.Icon);
        TextNum.text = BigNumUtils.ToString(rewardNum, 2);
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
