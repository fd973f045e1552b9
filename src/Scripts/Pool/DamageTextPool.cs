/*
 * Keeps a reusable stock of damage text objects built from one prefab under one parent. Get hands
 * out the oldest pooled item and builds a new one when the pool is empty. Release deactivates the
 * item and stores it. Get does not reactivate the item, so the caller must activate what it takes.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageTextPool
{
    private static List<DamageItemMediator> pool = new List<DamageItemMediator>();
    private static GameObject prefab;
    private static Transform parent;

    public static void Init(GameObject gameObject, Transform parentTrans, int num)
    {
        parent = parentTrans;
        prefab = gameObject;
        for (int i = 0; i < num; i++)
        {
            CreateItem();
        }
    }

    static void CreateItem()
    {
        Transform instance = GameObject.Instantiate(prefab).transform;
        DamageItemMediator item = instance.GetComponent<DamageItemMediator>();
        // If no object named Main Camera exists when an item is built, the .transform access
        // throws.
        item.worldCamera = GameObject.Find("Main Camera").transform;
        if (parent != null)
        {
            instance.SetParent(parent);
        }
        Release(item);
    }

    public static DamageItemMediator Get()
    {
        if (pool.Count <= 0)
        {
            CreateItem();
        }

        DamageItemMediator item = pool[0];
        pool.RemoveAt(0);        
        return item;
    }

    public static void Release(DamageItemMediator item)
    {
        item.gameObject.SetActive(false);
        pool.Add(item);
    }

    public static void Destroy()
    {
        // Empties only the list; the instances stay in the scene.
        pool.Clear();
    }

}
