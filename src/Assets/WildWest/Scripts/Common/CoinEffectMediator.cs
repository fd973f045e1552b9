/*
 * Plays a burst of pooled coin objects that fly from a given point to endPos. DoInit creates ten
 * items under endPos and subscribes to the "show-coin-effect" event on userInfo; DoStop
 * unsubscribes. Each event moves COUNT items from pool to used, placing them at the position
 * passed as the first event argument with a random heading and speed. Update steers each used item
 * toward endPos, speeding it up, and sends it back to the pool once it crosses endPos vertically.
 * Items are never destroyed; the pool grows only when it runs empty.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;

public class CoinEffectMediator : BaseMediator
{
	public RectTransform endPos;

	public GameObject CoinPrefab;

	public List<CoinItemMediator> pool = new List<CoinItemMediator>();

	public List<CoinItemMediator> used = new List<CoinItemMediator>();
	
	//播放金币数量
	private int COUNT = 10;

	public override IPromise DoInit()
	{
		for (int i = 0; i < 10; i++)
		{
			CreateItem();
		}

		app.appData.userInfo.regist("show-coin-effect", OnShowCoinEffect);

		return base.DoInit();
	}

	public override IPromise DoStart()
	{
		return base.DoStart();
	}

	public override IPromise DoStop()
	{
		app.appData.userInfo.unregist("show-coin-effect", OnShowCoinEffect);

		return base.DoStop();
	}

	private CoinItemMediator CreateItem()
	{
		CoinItemMediator item = Instantiate(CoinPrefab).GetComponent<CoinItemMediator>();

		item.transform.SetParent(endPos);

		// New items are parked far away in local space, so idle ones stay out of view without
		// being deactivated.
		item.transform.localPosition = new Vector3(-1000, 0, -1000);

		pool.Add(item);

		return item;
	}

	private void OnShowCoinEffect(object[] obj)
	{
		for (int i = 0; i < COUNT; i++)
		{
			if (pool.Count == 0)
			{
				CreateItem();
			}

			CoinItemMediator item = pool[0];

			// obj[0] must be a boxed Vector3 world position; the unboxing cast throws for any
			// other type.
			item.startPos = (Vector3) obj[0];

			item.speed = 50 + 50 * Utils.CountRoundRandom(0, 1);

			// Rotating Vector3.up about the z axis gives a random unit heading in the screen
			// plane.
			item.direction = Quaternion.AngleAxis(Utils.CountRoundRandom(0, 360), Vector3.forward) * Vector3.up;

			pool.RemoveAt(0);

			item.transform.position = item.startPos;

			used.Add(item);
		}
	}

	private void ReleaseItem(CoinItemMediator item)
	{
		pool.Add(item);

		used.Remove(item);

		item.transform.localPosition = new Vector3(-1000, -1000, -1000);

	}

	private void Update()
	{
		if (used.Count > 0)
		{
			// Walking backward lets ReleaseItem remove the current item from used without skipping
			// the next one.
			for (int i = used.Count - 1; i >= 0; i--)
			{
				CoinItemMediator item = used[i];

				item.transform.position += item.direction * (item.speed) * Time.deltaTime;

				Vector3 newDir = (endPos.position - item.transform.position).normalized;

				// The heading turns toward the target by at most 3 units per second, so coins
				// curve in instead of snapping. Speed meanwhile grows by 2000 per second.
				item.direction = Vector3.MoveTowards(item.direction, newDir, 3 * Time.deltaTime);

				item.speed = item.speed + 2000 * Time.deltaTime;

				// The release test depends on which side the target is on. If endPos is above the
				// start point, the item is released once it reaches endPos's y or goes past it;
				// otherwise, once it drops to that y or below. Only y is compared.
				if (endPos.position.y > item.startPos.y)
				{
					if (item.transform.position.y >= endPos.position.y)
					{
						ReleaseItem(item);
					}
				}
				else
				{
					if (item.transform.position.y <= endPos.position.y)
					{
						ReleaseItem(item);
					}
				}
			}
		}
	}
}
