/*
 * Holds a battle entity's stat attributes, each a BaseFloatAttribute also registered in one shared
 * list, and combines base and rate pairs into final stats. The constructor creates all 22
 * attributes in a fixed order and seeds two starting skill values. The computed properties
 * multiply a base value by one plus its rate on every read. Four of them also write their result
 * into a public cache field as a side effect.
 */
using System.Collections.Generic;
using System;
[Serializable]
public class AttributeComponent:IComp
{
	// 生命
	public BaseFloatAttribute maxHp;
	// 生命加成
	public BaseFloatAttribute maxHpRate;
	// 戦力
	public BaseFloatAttribute attack;
	// 伤害
	public BaseFloatAttribute attackRate;
	// 攻速
	public BaseFloatAttribute attackSpeed;
	// 攻速加成
	public BaseFloatAttribute attackSpeedRate;
	// 暴击
	public BaseFloatAttribute critical;
	// 暴伤
	public BaseFloatAttribute criticalDamage;
	// 闪避
	public BaseFloatAttribute dodge;
	// 速度
	public BaseFloatAttribute moveSpeed;
	// 速度加成
	public BaseFloatAttribute moveSpeedRate;
	// 治愈
	public BaseFloatAttribute cure;
	// 吸血
	public BaseFloatAttribute lifeSteal;
	// 格挡
	public BaseFloatAttribute guard;
	// 冷却缩减
	public BaseFloatAttribute cdReduceRate;
	// 技能增伤
	public BaseFloatAttribute skillDamageAdd;
	// 技能减伤
	public BaseFloatAttribute skillDamageReduce;
	// 伤害增加
	public BaseFloatAttribute damageAdd;
	// 伤害减免
	public BaseFloatAttribute damageReduce;

	// 伤害反弹
	public BaseFloatAttribute thorns;

	// 转身速度
	public BaseFloatAttribute rotateSpeed;

	// 转身速度加成
	public BaseFloatAttribute rotateSpeedRate;

	/// <summary>
	/// These caches are refreshed only when the matching property getter runs, so reading them
	/// directly can give a stale value.
	/// </summary>
	public float _attackSpeedValue;
	public float _moveSpeedValue;
	public float _rotateSpeedValue;
	public float _maxHpValue;

	/// <summary>
	/// Excluded from serialization, so only the individual attribute fields are serialized.
	/// </summary>
	[NonSerialized]
	public List<BaseFloatAttribute> attributes = new List<BaseFloatAttribute>();

	public AttributeComponent()
	{
		// Registers attributes with icon ids 1 to 22 in ascending order. The attributes list
		// therefore follows this sequence, not the order in which the fields are declared.
		maxHp = AddAttribute("生命", 1, 1,true);
		maxHpRate = AddAttribute("生命", 2, 2,true);
		attack = AddAttribute("攻击", 3, 1,true);
		attackRate = AddAttribute("伤害", 4, 2,true);
		attackSpeed = AddAttribute("攻速", 5, 1, false);
		attackSpeedRate = AddAttribute("攻速", 6, 2,true);
		moveSpeed = AddAttribute("速度", 7, 1, false);
		moveSpeedRate = AddAttribute("速度", 8, 2,true);
		critical = AddAttribute("暴击", 9, 2,true);
		criticalDamage = AddAttribute("暴击伤害", 10, 2, false);
		dodge = AddAttribute("闪避", 11, 2,true);
		guard = AddAttribute("格挡", 12, 2,true);
		cure = AddAttribute("治愈", 13, 1,true);
		lifeSteal = AddAttribute("吸血", 14, 2,true);
		cdReduceRate = AddAttribute("技能冷却", 15, 2,true);
		skillDamageAdd = AddAttribute("技能伤害", 16, 2,true);
		skillDamageReduce = AddAttribute("技能伤害减免", 17, 2, false);
		damageAdd = AddAttribute("伤害增加", 18, 2,true);
		thorns = AddAttribute("伤害反弹", 19, 2, false);
		damageReduce = AddAttribute("伤害减免", 20, 2, false);
		rotateSpeed = AddAttribute("转身速度", 21, 1, false);
		rotateSpeedRate = AddAttribute("转身速度", 22, 2, false);
		// Sets the starting skillValue for critical damage and rotation speed; no other attribute
		// gets one here.
		criticalDamage.skillValue = 200;
		rotateSpeed.skillValue = 1f;
	}

    private BaseFloatAttribute AddAttribute(string name, int icon, int type,bool show)
	{
		BaseFloatAttribute attr = new BaseFloatAttribute(name, icon, type,show);
		attributes.Add(attr);
		return attr;
	}
	public float attackValue { get {
			// Example: attack 100 with attackRate 0.2 gives 120. No cache field is written for
			// this property.
			return attack.value * (1+ attackRate.value);
		}}

	// 攻速
	public float attackSpeedValue {
        get {
			// Writes the cache on every read. Example: attackSpeed 1 and attackSpeedRate 0.5 give
			// 1.5.
			_attackSpeedValue = attackSpeed.value*(1+ attackSpeedRate.value);
			return _attackSpeedValue;
        }
    }

	// 移速
	public float moveSpeedValue
	{
		get
		{
			_moveSpeedValue = moveSpeed.value * (1 + moveSpeedRate.value);
			return _moveSpeedValue;
		}
	}

	public float rotateSpeedValue { get {
			_rotateSpeedValue = rotateSpeed.value * (1 + rotateSpeedRate.value);
			return _rotateSpeedValue;
		} }

	public float maxHpValue {
        get {
			_maxHpValue = maxHp.value * (1 + maxHpRate.value);
			return _maxHpValue;
		}
	}
}
