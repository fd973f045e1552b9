/*
 * Pools warning items by name, with a prefab for each name and one shared parent. Each item is
 * created and released straight away, so it waits inactive under that parent. Get removes the
 * first item of the list, creating one from that name's prefab when the list is empty. It then
 * activates the item without reparenting it, so placement is left to the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class WarnPool
{
    private static Dictionary<string, List<WarnItemMediator>> pool = new Dictionary<string, List<WarnItemMediator>>();
    private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    private static Transform initParent;

    public static void Init(string name, GameObject gameObject, Transform parentTrans, int num)
    {
        prefabs[name] = gameObject;
        initParent = parentTrans;
        for (int i = 0; i < num; i++)
        {
            CreateItem(name, gameObject);
        }
    }

    private static void CreateItem(string name, GameObject gameObject)
    {
        Transform obj = MonoBehaviour.Instantiate(gameObject).transform;
        Release(name, obj.GetComponent<WarnItemMediator>());
    }

    public static WarnItemMediator Get(string name)
    {
        IfNullAddList(name);
        if (pool[name].Count <= 0)
        {
            // Needs an earlier Init for this name so that the prefab lookup finds an entry.
            CreateItem(name, prefabs[name]);
        }
        WarnItemMediator item = pool[name][0];
        pool[name].RemoveAt(0);
        item.gameObject.SetActive(true);
        return item;
    }

    public static void Release(string name, WarnItemMediator item)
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
            pool.Add(name, new List<WarnItemMediator>());
        }
    }

    public static void Destroy()
    {
        // Only the lists are emptied; prefabs and the parent remain.
        pool.Clear();
    }
}
