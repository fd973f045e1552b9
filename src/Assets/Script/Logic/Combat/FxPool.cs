/*
 * Pools effect items by name, with a prefab for each name and one shared parking parent. Init tops
 * a list up to the requested size rather than adding that many again. Get takes the first free
 * item and grows the list from the stored prefab when it is empty. Release deactivates an item and
 * reparents it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FxPool
{
    private static Dictionary<string, List<FxItemMediator>> pool = new Dictionary<string, List<FxItemMediator>>();
    private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    private static Transform initParent;

    public static void Init (string name, GameObject gameObject, Transform parentTrans, int num)
    {
        prefabs [name] = gameObject;
        initParent = parentTrans;
        if (pool.ContainsKey (name)) {
            // Existing items count toward the size: Init with 20 after 5 exist creates 15, and
            // with 20 or more already present the loop does nothing.
            num -= pool [name].Count;
        }
        for (int i = 0; i < num; i++) {
            CreateItem (name, gameObject);
        }
    }

    private static void CreateItem (string name, GameObject gameObject)
    {
        Transform obj = MonoBehaviour.Instantiate (gameObject).transform;
        if (!pool.ContainsKey (name)) {
            pool.Add (name, new List<FxItemMediator> ());
        }
        var mediator = obj.GetComponent <FxItemMediator> ();
        pool [name].Add (mediator);
        obj.transform.SetParent (initParent);
        // New items start at z -10000 and are initialized once here, not on each Get.
        obj.transform.position = new Vector3 (0, 0, -10000f);
        mediator.Init ();

    }

    public static FxItemMediator Get (string name)
    {
        IfNullAddList (name);
        if (pool [name].Count <= 0) {
            CreateItem (name, prefabs [name]);
        }
        FxItemMediator item = pool [name] [0];
        pool [name].RemoveAt (0);
        item.gameObject.SetActive (true);
        return item;
    }

    public static void Release (string name, FxItemMediator item)
    {
        IfNullAddList (name);
        pool [name].Add (item);
        item.transform.SetParent (initParent);
        item.gameObject.SetActive (false);
    }

    private static void IfNullAddList (string name)
    {
        if (!pool.ContainsKey (name)) {
            pool.Add (name, new List<FxItemMediator> ());
        }
    }

    public static void Destroy ()
    {
        // Only the lists are cleared; stored prefabs and the parent stay for later Init or Get
        // calls.
        pool.Clear ();
    }
}
