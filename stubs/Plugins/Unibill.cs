// Stand-in for the Unibill store plugin. It answers every purchase unpaid (onPurchaseFailed);
// only a test's own call can make it pay.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id;
	public string name;
	public string localizedPriceString;
}

public static class Unibiller
{
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<UnibillState> onBillerReady;

	// Set by tests only: the store then completes purchases.
	internal static bool pays;

	static readonly Dictionary<string, string> prices = new Dictionary<string, string>
	{
		{ "weapon", "$1.99" }, { "grenade", "$0.99" }, { "life", "$1.99" }, { "armor", "$0.99" }
	};
	static Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
	static Dictionary<PurchasableItem, int> purchases = new Dictionary<PurchasableItem, int>();

	public static void Initialise()
	{
		Debug.Log("[Unibill stand-in] initialise");
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		PurchasableItem item;
		if (!items.TryGetValue(id, out item))
		{
			string key = id.Substring(id.LastIndexOf('.') + 1);
			item = items[id] = new PurchasableItem { Id = id, name = key, localizedPriceString = prices.ContainsKey(key) ? prices[key] : "" };
		}
		return item;
	}

	public static void initiatePurchase(PurchasableItem item)
	{
		Debug.Log("[Unibill stand-in] purchase " + item.Id);
		if (!pays)
		{
			if (onPurchaseFailed != null) onPurchaseFailed(item);
			return;
		}
		purchases[item] = GetPurchaseCount(item) + 1;
		if (onPurchaseComplete != null) onPurchaseComplete(item);
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return purchases.TryGetValue(item, out count) ? count : 0;
	}
}
