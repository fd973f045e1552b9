/*
 * Pools inactive GameObjects by name, each name tied to the prefab that Init registered for it.
 * Get takes the first stored instance for that name, instantiates a new one from the prefab when
 * none is left, and activates it. Release stores the instance back, reparents it under the parent
 * from the last Init, and deactivates it. A later Init for another name replaces that shared
 * parent for all names.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxPool
{

    static Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();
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
        GameObject instance = GameObject.Instantiate(gameObject);
        Release(name, instance);
    }

    public static GameObject Get(string name)
    {
        IfNullAddList(name);
        if (pool[name].Count <= 0)
        {
            // When a name's list is empty and Init never registered that name, the prefabs lookup
            // throws.
            CreateItem(name, prefabs[name]);
        }
        GameObject item = pool[name][0];
        pool[name].RemoveAt(0);
        item.gameObject.SetActive(true);
        return item;
    }

    public static void Release(string name, GameObject item)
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
            pool.Add(name, new List<GameObject>());
        }
    }

    public static void Destroy()
    {
        // Clears the stored instances but keeps the registered prefabs.
        pool.Clear();
    }

}
