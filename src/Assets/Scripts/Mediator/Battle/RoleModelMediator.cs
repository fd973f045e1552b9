/*
 * Drives a standalone model's Animator through an integer "Type" parameter and named triggers, and
 * swaps a weapon prefab under weapParent. The context-menu entries let these be tried in the
 * editor. animator is fetched in Start, so the animation calls need Start to have run.
 */
using RSG;
using System;
using UnityEngine;

public class RoleModelMediator : BaseMediator
{
    [SerializeField]
    Transform weapParent;
    Animator animator;

    [SerializeField]
    GameObject weapon;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();

    }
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
    /// <summary>
    /// The Type values set in this class are 0 revive, 1 run, 2 to 4 attacks one to three, 5
    /// victory, 6 defeated and 7 die.
    /// </summary>
    public void Run()
    {
        animator.SetInteger("Type", 1);
    }


    /// <summary>
    /// The argument is passed through unchanged as the trigger name.
    /// </summary>
    public void Trigget(string triget)
    {
        animator.SetTrigger(triget);
    }

    [ContextMenu("Attack1")]
    void attack1()
    {
        animator.SetInteger("Type", 2);
    }
    [ContextMenu("Attack2")]
    void attack2()
    {
        animator.SetInteger("Type", 3);
    }
    [ContextMenu("Attack3")]
    void attack3()
    {
        animator.SetInteger("Type", 4);
    }

    [ContextMenu("Victory")]
    void Victory()
    {
        animator.SetInteger("Type", 5);
    }

    [ContextMenu("Defeated")]
    void Defeated()
    {
        animator.SetInteger("Type", 6);
    }

    [ContextMenu("Die")]
    void Die()
    {
        animator.SetInteger("Type", 7);
    }

    [ContextMenu("Revive")]
    void Revive()
    {
        animator.SetInteger("Type", 0);
    }
    void DestroyWeapon()
    {
        if (weapon != null)
        {
            GameObject.Destroy(weapon);
            weapon = null;
        }
    }
    /// <summary>
    /// Removes the current weapon, then loads the named one.
    /// </summary>
    void DestroyAddWeapon(string name)
    {
        DestroyWeapon();
        AddWeapon(name);
    }

    void AddWeapon(string name)
    {
        // The path is built from the name, so "001" loads Prefabs/Weaps/001, which is instantiated
        // under weapParent at the local origin. If loading returns null, the method throws and no
        // weapon remains, because the old one was already destroyed.
        GameObject obj = app.assetSystem.LoadGameObject($"Prefabs/Weaps/{name}");
        if (obj != null)
        {
            obj = GameObject.Instantiate(obj, weapParent);
            weapon = obj;
            weapon.transform.localPosition = Vector3.zero;
            return;
        }
        throw new Exception($"weapon Prefabs/Weaps/{name} is not exits");
    }

    [ContextMenu("Add001")]
    void Add001()
    {
        DestroyAddWeapon("001");
    }

    [ContextMenu("Add002")]
    void Add002()
    {
        DestroyAddWeapon("002");
    }
}
