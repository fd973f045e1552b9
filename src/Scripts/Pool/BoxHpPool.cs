/*
 * Keeps a reusable stock of box health bar objects built from one prefab. Init records the prefab
 * and parent and builds num items. Get hands out the oldest pooled item and builds a new one when
 * the pool is empty. Release puts an item back after moving it by a fixed offset and resetting
 * offsetY to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxHpPool
{

    static List<BoxHpItemMediator> pool = new List<BoxHpItemMediator>();
    static GameObject prefab;
    static Transform parent;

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
        BoxHpItemMediator item = instance.GetComponent<BoxHpItemMediator>();
        // If no object named Main Camera exists when an item is built, the .transform access
        // throws.
        item.worldCamera = GameObject.Find("Main Camera").transform;
        if (parent != null)
        {
            instance.SetParent(parent);
        }

        Release(item);
    }

    public static BoxHpItemMediator Get()
    {
        if (pool.Count <= 0)
        {
            CreateItem();
        }
        BoxHpItemMediator item = pool[0];
        pool.RemoveAt(0);
        return item;
    }

    public static void Release(BoxHpItemMediator item)
    {
        pool.Add(item);
        item.transform.Translate(-1000, 1000, 1000);
        item.offsetY = 1;
    }

    public static void Destroy()
    {
        // Empties only the list; the instances stay in the scene.
        pool.Clear();
    }

}
