/*
 * View for one reward icon. SetData chooses a display by item id. Ids found in roleConfig show a
 * role icon with no count. Other ids use itemConfig: equipment shows a quality frame and level,
 * fragments show a quality frame, a count and the fragment marker, and other items show a count on
 * the plain background. isShowQualityBg switches between the plain background and the quality
 * frame.
 */
using System;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class RewardItemMediator : BaseMediator
{
    [SerializeField] private Image ImgBg;
    [SerializeField] private Image ImgIcon;
    [SerializeField] private Text TextNum;
    [SerializeField] private Image QualityBg;
    [SerializeField] private Image ImgQuality;
    [SerializeField] private Text lvTxt;
    [SerializeField] private GameObject Fragment;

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
    public void SetData(RewardInfo value)
    {
        // Role ids are checked first, so an id present in both tables is shown as a role.
        if (app.configData.roleConfig.ContainsKey(value.ItemId))
        {
            var roleConfig = app.configData.roleConfig[value.ItemId];
            ImgIcon.sprite = app.assetSystem.LoadRoleIconAsset(roleConfig.Icon);
            TextNum.text = "";
            isShowQualityBg(false);
        }
        else
        {
            isShowQualityBg(false);
            var config = app.configData.itemConfig[value.ItemId];
            ImgIcon.sprite = app.assetSystem. LoadItemIconAsset(config.Icon);
            TextNum.text = BigNumUtils.ToString(value.Count, 2);
            if (config.Type == ItemType.Equip)
            {
                // Equipment takes its quality from the reward entry itself, while fragments below
                // take it from the item config.
                QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(value.Quality);
                ImgQuality.sprite= app.assetSystem.LoadItemQualityAsset(value.Quality);
                isShowQualityBg(true);
                TextNum.text = "";
                // A level of 0 or less leaves the level text empty.
                if (value.Level>0)
                {
                    lvTxt.text = value.Level + "级";
                }
                else
                {
                    lvTxt.text = "";
                }
            }
            else if (config.Type==ItemType.Fragment)
            {
                QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(config.Quality);
                ImgQuality.sprite = app.assetSystem.LoadItemQualityAsset(config.Quality);
                isShowQualityBg(true);
            }
            else
            {
                // Sets a quality sprite that stays hidden, because isShowQualityBg(false) already
                // ran for this branch.
                ImgQuality.sprite = app.assetSystem.LoadItemQualityAsset(1);
            }
            Fragment.SetActive(config.Type == ItemType.Fragment);
        }
        // Resizes the icon to its sprite's own pixel size, so the icon art sets the on-screen
        // size.
        ImgIcon.SetNativeSize();
    }

    private void isShowQualityBg(bool isShow)
    {
        QualityBg.gameObject.SetActive(isShow);
        ImgQuality.gameObject.SetActive(isShow);
        ImgBg.gameObject.SetActive(!isShow);
    }
}
