/*
 * Renders one row of the rank reward list and lets the player claim that row's reward. setData
 * reads the row's config and compares the user's Dan with the config ID to choose the reached or
 * locked look. Within a reached row, the info's state flag separates claimed rows from claimable
 * ones. The click handler registered in DoInit sends GetDanRewardCmd only for a reached, unclaimed
 * row. When that command resolves, the handler opens a RewardSystem with the result and calls
 * setData again on the same info to redraw the row.
 */
using System.Security.Cryptography;
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class DanItemMediator : BaseMediator
{
    public Animation Effect; 
    public Image DanIcon;
    public Text DanName;
    public Text CurrentDan;
    public Image Star;
    public Image Circle;
    public GameObject Pro;
    public GameObject HightLight;
    public Image RewardIcon;
    public GameObject Finished;
    public GameObject Redpoint;
    public Text RewardName;
    public GameObject Cover;
    public Button BtnReward;
    /// <summary>
    /// OnRewardClick reads this field with no null check, so setData has to run before the button
    /// can be pressed.
    /// </summary>
    private DanRewardInfo danRewardInfo;
    
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnReward,OnRewardClick);
        return base.DoInit();
    }

    public void setData(DanRewardInfo data)
    {
        danRewardInfo = data;
        DanIcon.sprite = app.assetSystem.LoadDanIconAsset(danRewardInfo.config.Icon);
        DanName.text = danRewardInfo.config.Name;
        // Only index 0 of Items and Nums drives the row's reward icon and label.
        ItemConfig itemConfig = app.configData.itemConfig[danRewardInfo.config.Items[0]];//奖励数据
        RewardIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
        // A chest shows a fixed label, and any other item shows its count from Nums[0].
        if (itemConfig.Type == ItemType.Chest)
        {
            RewardName.text = "丰厚宝箱";
        }
        else
        {
            RewardName.text = danRewardInfo.config.Nums[0].ToString();
        }
        // A row counts as reached when the user's Dan is at or above its ID, so Dan 5 reaches IDs
        // 1 to 5. The state flag then switches between the claimable look (effect, highlight, red
        // point) and the claimed look (finished mark, cover).
        if (app.appData.userInfo.Dan >= danRewardInfo.config.ID)//达成
        {
            Circle.sprite = app.assetSystem.LoadDanRewardSpriteAsset("Dengjixuanfuditu");
            Star.sprite = app.assetSystem.LoadDanRewardSpriteAsset("Xinxin");
            Effect.gameObject.SetActive(!danRewardInfo.state);
            HightLight.SetActive(!danRewardInfo.state);
            Redpoint.SetActive(!danRewardInfo.state);
            Finished.SetActive(danRewardInfo.state);
            Cover.SetActive(danRewardInfo.state);
            // The row equal to the current Dan is enlarged and always plays its effect. This
            // overrides the state toggle above, so a claimed current row still animates.
            if (app.appData.userInfo.Dan == danRewardInfo.config.ID)
            {
                DanIcon.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                Effect.transform.localScale = new Vector3(2.4f,2.4f,1f);
                CurrentDan.text = "当前段位";
                Effect.gameObject.SetActive(true);
                Effect.Play();
            }
            else
            {
                // Scale, text and effect are reset because setData runs again on the same object
                // after a claim.
                DanIcon.transform.localScale = new Vector3(1f,1f,1f);
                Effect.transform.localScale = new Vector3(2f,2f,2f);
                CurrentDan.text = "";
                Effect.gameObject.SetActive(false);
            }
        }
        else
        {
            // Locked rows reset everything the reached branch may set, so a redrawn row keeps no
            // stale look.
            DanIcon.transform.localScale = new Vector3(1f,1f,1f);
            Effect.transform.localScale = new Vector3(2f,2f,2f);
            Circle.sprite = app.assetSystem.LoadDanRewardSpriteAsset("Dengjixuanfuditu2");
            Star.sprite = app.assetSystem.LoadDanRewardSpriteAsset("Xinxin_gray");
            Cover.SetActive(true);
            Pro.SetActive(false);
            Finished.SetActive(false);
            Redpoint.SetActive(false);
            HightLight.SetActive(false);
            CurrentDan.text = "";
            Effect.gameObject.SetActive(false);
        }

        // Only the row whose ID equals the list length hides Pro's parent. With IDs 1 to 10 in a
        // ten-entry list, only ID 10 does this.
        if (danRewardInfo.config.ID == app.appData.danRewardData.list.Count)
        {
            Pro.transform.parent.gameObject.SetActive(false);
        }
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

    private void OnRewardClick()
    {
        // Uses the same reached test as setData and refuses a row that is already claimed.
        if (!danRewardInfo.state && app.appData.userInfo.Dan>=danRewardInfo.config.ID)
        {
            new GetDanRewardCmd(app).Send(danRewardInfo).Then(v =>
            {
                // The promise value is cast to RewardData. setData then redraws from the same info
                // object, so the row shows whatever state the command left on it.
                stage.AddSystem(new RewardSystem(v as RewardData));
                setData(danRewardInfo); 
            });
        }
    }
}
