/*
 * Plays the merge animation between two slot views and decides how the merge is applied. SetData
 * hides both slot icons and starts the first animation. A normal merge is sent as MergeCmd
 * immediately, but merging an item already at MergeLevel is deferred. OnAnimationComplete then
 * shows the target again and, in that level-up case, empties the source slot and opens
 * NewWeaponRewardSystem. The frame handler removes this view once the dragon animation hits its
 * "end" frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DragonBones;
using RSG;

public class MergeEffectMediator : BaseMediator
{
    public GameObject mergeNode;
    public Image source;
    public Image target;
    public Image result;
    public Animation mergeAnim;
    public GameObject mergeDragonNode;
    public UnityArmatureComponent mergeDragon;

    private SlotMediator sourceSlot;
    private SlotMediator targetSlot;

    private bool levelUp = false;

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
        Destroy(gameObject);
        return base.DoStop();
    }

    public void SetData(SlotMediator sourceSlot, SlotMediator targetSlot)
    {
        this.sourceSlot = sourceSlot;
        this.targetSlot = targetSlot;
        // Icons are captured before the slots are hidden so the effect shows the two items being
        // merged.
        source.overrideSprite = app.assetSystem.LoadItemIconAsset(sourceSlot.slotInfo.propItemInfo.config.Icon);
        target.overrideSprite = app.assetSystem.LoadItemIconAsset(targetSlot.slotInfo.propItemInfo.config.Icon);
        sourceSlot.slotInfo.Hide();
        sourceSlot.slotInfo.commit();
        targetSlot.slotInfo.Hide();
        targetSlot.slotInfo.commit();
        // Example: with MergeLevel 5 a source id of 10005 is a level-up merge; no MergeCmd is
        // sent, and NewWeaponRewardMediator later raises the target's id by one.
        if (sourceSlot.slotInfo.propItemInfo.PropId-10000 == app.appData.mergeData.MergeLevel)
        {
            levelUp = true;
        }
        else
        {
            new MergeCmd(app).Send(sourceSlot.slotInfo.index, targetSlot.slotInfo.index);
        }

        // Places the effect 4 units below the target slot.
        transform.localPosition = targetSlot.transform.localPosition - Vector3.up * 4;
        mergeNode.SetActive(true);
        mergeAnim.Play();
    }

    public void OnAnimationComplete()
    {
        targetSlot.slotInfo.Show();
        targetSlot.slotInfo.commit();

        result.sprite = app.assetSystem.LoadItemIconAsset(targetSlot.slotInfo.propItemInfo.config.Icon);

        mergeDragon.AddDBEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);
        mergeDragon.animation.GotoAndPlayByTime("shang", 0, 1);
        mergeDragonNode.SetActive(true);
        // isInNewWeaponShow keeps a second reward popup from opening; NewWeaponRewardMediator
        // clears it in UpWeaponGrade.
        if (levelUp&&!app.appData.mergeData.isInNewWeaponShow)
        {
            sourceSlot.slotInfo.propItemInfo = null;
            sourceSlot.slotInfo.commit();
            // If the target already sits above MergeLevel, the case is only logged and the popup
            // is skipped, with the source slot already emptied.
            if (targetSlot.slotInfo.propItemInfo.PropId - 10000 > app.appData.mergeData.MergeLevel)
            {
                AppLog.Log?.Invoke("====== 合成新武器异常 ======"+" 武器id:"+targetSlot.slotInfo.propItemInfo.PropId);
                return;
            }
            stage.AddSystem(new NewWeaponRewardSystem(targetSlot.slotInfo));
            app.appData.mergeData.isInNewWeaponShow = true;
            app.appData.mergeData.ShowNewWeapon(targetSlot.slotInfo.propItemInfo.config);
            app.appData.mergeData.commit();
        }
    }

    /// <summary>
    /// Reacts only to the "end" frame event, rewinding the dragon, detaching itself and removing
    /// this mediator from its system.
    /// </summary>
    private void OnAnimationEventHandler(string type, EventObject obj)
    {
        if (obj.name == "end")
        {
            mergeDragon.animation.GotoAndStopByTime("shang", 0);
            mergeDragon.RemoveDBEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);
            mergeNode.SetActive(false);
            mergeDragonNode.SetActive(false);
            system.RemoveBean(this);
        }
    }
}
