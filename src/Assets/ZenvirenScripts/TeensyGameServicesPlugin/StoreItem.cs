/*
 * Serializable store item: name, SKU, price as text, consumable flag.
 */
using UnityEngine;

[System.Serializable]
public class StoreItem {

	public string itemName;
	public string itemSKU;
	public string itemPrice;
	public bool isConsumeable;
}
