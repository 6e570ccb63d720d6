/*
 * Serializable product setup for MFUnityIAP: the Google Play key plus one Item per product with
 * its type and store IDs.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace elteRo.InAppPurchase
{
	[System.Serializable]
	public class MFUnityIAPData
	{
		public class Item
		{
			public string productId;
			public ProductType type;
			public string appleId;
			public string googleId;
		}

		public string googlePlayPublicKey;
		public List<Item> items = new List<Item>();

		public void setItem(string productId, ProductType type, string appleId, string googleId)
		{
			// Setting the same productId twice keeps only the latest item.
			items.RemoveAll(i => i.productId == productId);
			items.Add(new Item { productId = productId, type = type, appleId = appleId, googleId = googleId });
		}
	}
}
