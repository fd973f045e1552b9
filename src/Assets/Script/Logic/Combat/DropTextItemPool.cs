/*
 * Keeps inactive drop text items in named lists for reuse. Init stores one prefab and one parent,
 * then creates the requested number of items. Each new item receives the main camera transform,
 * which is looked up once and cached, and is then released into the pool. Get takes the first item
 * of a list and creates one from the stored prefab when the list is empty. Release deactivates an
 * item and moves it back under the stored parent.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DropTextItemPool
{
    private static Dictionary<string, List<DropTextItemMediator>> pool = new Dictionary<string, List<DropTextItemMediator>>();
    private static Transform mainCamera = null;
    private static GameObject prefab;
    private static Transform initParent;

    public static void Init (string name, GameObject gameObject, Transform parentTrans, int num)
    {
        prefab = gameObject;
        initParent = parentTrans;
        for (int i = 0; i < num; i++) {
            CreateItem (name, gameObject);
        }
    }

    private static void CreateItem (string name, GameObject gameObject)
    {
        Transform obj = MonoBehaviour.Instantiate (gameObject).transform;
        DropTextItemMediator mediator = obj.GetComponent <DropTextItemMediator> ();
        if (mainCamera == null) {
            mainCamera = GameObject.Find ("Main Camera").transform;
        }
        mediator.worldCamera = mainCamera;
        Release (name, obj.GetComponent <DropTextItemMediator> ());
    }

    public static DropTextItemMediator Get (string name)
    {
        IfNullAddList (name);
        if (pool [name].Count <= 0) {
            // CreateItem releases the new item into the list, so the read below finds it.
            CreateItem (name, prefab);
        }
        DropTextItemMediator item = pool [name] [0];
        pool [name].RemoveAt (0);
        item.gameObject.SetActive (true);
        return item;
    }

    public static void Release (string name, DropTextItemMediator item)
    {
        IfNullAddList (name);
        pool [name].Add (item);
        item.transform.SetParent (initParent);
        item.gameObject.SetActive (false);
    }

    private static void IfNullAddList (string name)
    {
        if (!pool.ContainsKey (name)) {
            pool.Add (name, new List<DropTextItemMediator> ());
        }
    }

    public static void Destroy ()
    {
        // The cached camera is cleared along with the lists, so the next item created looks it up
        // again.
        mainCamera = null;
        pool.Clear ();
    }
}
