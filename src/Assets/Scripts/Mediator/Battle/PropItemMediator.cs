/*
 * Shows one pickup spawn point and applies its skills on contact. Setting prop subscribes to the
 * spawn point's spawn-item event. That event, like DoStart, selects one of three buff visuals by
 * the prop's config ID and shows it. When a collider tagged Player or Enemy touches the pickup,
 * each of the prop's skills is queued as an instant order and the visuals are hidden. The spawn
 * timer is then reset and committed.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropItemMediator : BaseMediator
{
    BattleData battleData;
    public List<GameObject> buffs;
    GameObject currentBuff;
    PropSpawn _prop;

    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)stageData;

        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        OnSpawnChange(null);

        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        _prop.unregist("spawn-item", OnSpawnChange);
        return base.DoStop();
    }

    public PropSpawn prop
    {
        set
        {
            _prop = value;
            _prop.regist("spawn-item", OnSpawnChange);
        }
    }

    private void OnSpawnChange(object[] obj)
    {
        // Config IDs 8, 9 and 10 select buffs[0], buffs[1] and buffs[2], so the inspector list
        // must hold the visuals in that order.
        switch (_prop.propInfo.config.ID)
        {
            case 8:
                currentBuff = buffs[0];
                break;
            case 9:
                currentBuff = buffs[1];
                break;
            case 10:
                currentBuff = buffs[2];
                break;
        }
        currentBuff.SetActive(true);
        gameObject.SetActive(true);
    }

    void OnCollisionEnter(Collision other)
    {
        if (_prop == null)
        {
            return;
        }

        string tag = other.collider.tag;


        if (tag == "Player"||tag=="Enemy")
        {
            SkillComponent skillComponent = _prop.propInfo.GetComponent<SkillComponent>();
            for (int i = 0; i < skillComponent.skills.Count; i++)
            {
                // The touching object must carry a RoleItemMediator, whose role supplies the
                // order.
                AddOrder(other.gameObject.GetComponent<RoleItemMediator>().roleEntity, skillComponent.skills[i]);

            }
            currentBuff.SetActive(false);
            gameObject.SetActive(false);
            // Timer is set back to the spawn config's SpawnTime and committed. The item stays
            // hidden until the next spawn-item event shows it.
            _prop.Timer = _prop.spawnConfig.SpawnTime;
            _prop.commit();
            return;
        }
        
    }

    void AddOrder(BattleEntity target, SkillInfo skill)
    {
        // The order is fetched with GetOrder and cleared before the skill is set, then queued on
        // battleData.playerInfo.
        var order = target.GetOrder<InstantOrder>();
        order.clear();
        order.skill = skill;
        battleData.playerInfo.AddAction(order);
    }

    PreCastOrder CreatePreCastAction(SkillInfo skill)
    {
        var preCastAction = battleData.playerInfo.GetOrder<PreCastOrder>();

        InitPreCastActionData(skill, preCastAction);
        return preCastAction;
    }

    static void InitPreCastActionData(SkillInfo skill, PreCastOrder preCastAction)
    {
        preCastAction.clear();
        preCastAction.skill = skill;
        preCastAction.duration = skill.skillConfig.PreCastTime;
    }
}
