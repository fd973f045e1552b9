/*
 * Displays one skill slot: assigning skillInfo stores the value and loads the skill's icon and
 * name from its skillConfig straight away.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleSkillItemMediator : BaseMediator
{
    public Image Icon;
    public Text SkillName;
    private SkillInfo _skillInfo;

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

    public SkillInfo skillInfo
    {
        get
        {
            return _skillInfo;
        }
        // Assigning is the only refresh, so the widgets do not follow later changes made to the
        // same SkillInfo object.
        set
        {
            _skillInfo = value;
            Icon.sprite = app.assetSystem.LoadSkillIconAsset(_skillInfo.skillConfig.Icon);
            SkillName.text = _skillInfo.skillConfig.Name;
        }
    }
}
