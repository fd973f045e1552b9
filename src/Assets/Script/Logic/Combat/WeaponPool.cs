/*
 * Pools weapon models by name as bare transforms, with a prefab for each name and one shared
 * parking parent. Creation goes through Release, so new items begin inactive in the pool. Get
 * moves the first item under the caller's parent and activates it, building a new one from the
 * stored prefab when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponPool
{
    private static Dictionary<string, List<Transform>> pool = new Dictionary<string, List<Transform>>();
    private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    private static Transform initParent;

    public static void Init(string name, GameObject gameObject, Transform parentTrans, int num)
    {
        // A later Init for the same name replaces its prefab and adds num more items rather than
        // topping up.
        prefabs[name] = gameObject;
        initParent = parentTrans;
        for (int i = 0; i < num; i++)
        {
            CreateItem(name, gameObject);
        }
    }

    private static void CreateItem(string name, GameObject prefab)
    {
        Transform trans = GameObject.Instantiate(prefab).transform;
        Release(name, trans);
    }

    public static Transform Get(string name, Transform parent)
    {
        IfNullAddList(name);
        if (pool[name].Count <= 0)
        {
            CreateItem(name, prefabs[name]);
        }
        Transform item = pool[name][0];
        pool[name].RemoveAt(0);
        // item is already a Transform, so item.transform refers to the same object.
        item.transform.SetParent(parent);
        item.gameObject.SetActive(true);
        return item;
    }

    public static void Release(string name, Transform item)
    {
        IfNullAddList(name);
        pool[name].Add(item);
        item.transform.SetParent(initParent);
        item.gameObject.SetActive(false);
    }

    private static void IfNullAddList(string name)
    {
        if (!pool.ContainsKey(name))
        {
            pool.Add(name, new List<Transform>());
        }
    }

    public static void Destroy()
    {
        pool.Clear();
    }
}
