/*
 * Keeps one list of health bar items built from a single prefab. Each new item gets the main
 * camera transform and is parented under the stored parent when one was given, then is released.
 * Get hands out the first item and creates one when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class HpPool
{
    private static List<HpItemMediator> pool = new List<HpItemMediator>();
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

    private static void CreateItem()
    {
        Transform obj = GameObject.Instantiate(prefab).transform;
        HpItemMediator mediator = obj.GetComponent<HpItemMediator>();
        // The camera is found by name again for every item created.
        mediator.worldCamera = GameObject.Find("Main Camera").transform;
        if (parent != null)
        {
            obj.SetParent(parent);
        }
        Release(mediator);
    }

    public static HpItemMediator Get()
    {
        if (pool.Count <= 0)
        {
            CreateItem();
        }
        HpItemMediator item = pool[0];
        item.gameObject.SetActive(true);
        pool.RemoveAt(0);
        return item;
    }

    public static void Release(HpItemMediator item)
    {
        pool.Add(item);
        // Release shifts the item by (-1000, 1000, 1000) from where it is, deactivates it and
        // resets offsetY to 1, so a reused item starts from that offset.
        item.transform.Translate(-1000, 1000, 1000);
        item.gameObject.SetActive(false);
        item.offsetY = 1;
    }

    public static void Destroy()
    {
        pool.Clear();
    }
}
