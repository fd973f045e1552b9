/*
 * Pools inactive drop items by name, each name tied to the prefab that Init registered for it. Get
 * takes the first stored item for that name, instantiates a new one from the prefab when none is
 * left, and activates it. Release stores the item back, reparents it under the parent from the
 * last Init, and deactivates it; that parent is shared by all names.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropItemPool
{

    static Dictionary<string, List<DropItemMediator>> pool = new Dictionary<string, List<DropItemMediator>>();
    static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    static Transform initParent;

    public static void Init(string name, GameObject gameObject, Transform parentTrans, int num)
    {
        prefabs[name] = gameObject;
        initParent = parentTrans;
        for (int i = 0; i < num; i++)
        {
            CreateItem(name, gameObject);
        }
    }

    static void CreateItem(string name, GameObject gameObject)
    {
        Transform instance = GameObject.Instantiate(gameObject).transform;
        // Only the instance's DropItemMediator component is pooled, so the prefab must carry one.
        Release(name, instance.GetComponent<DropItemMediator>());
    }

    public static DropItemMediator Get(string name)
    {
        IfNullAddList(name);
        if (pool[name].Count <= 0)
        {
            // Throws from the prefabs lookup when the list is empty and Init never registered the
            // name.
            CreateItem(name, prefabs[name]);
        }
        DropItemMediator item = pool[name][0];
        pool[name].RemoveAt(0);
        item.gameObject.SetActive(true);
        return item;
    }

    public static void Release(string name, DropItemMediator item)
    {
        IfNullAddList(name);
        pool[name].Add(item);
        item.transform.SetParent(initParent);
        item.gameObject.SetActive(false);
    }

    static void IfNullAddList(string name)
    {
        if (!pool.ContainsKey(name))
        {
            pool.Add(name, new List<DropItemMediator>());
        }
    }

    public static void Destroy()
    {
        pool.Clear();
    }

}
