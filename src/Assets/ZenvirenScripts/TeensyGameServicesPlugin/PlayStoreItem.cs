/*
 * Holds a store item ID and consumable flag, given directly or parsed from "id|flag" text.
 */
using System;


[System.Serializable]
public class PlayStoreItem{

	public string ItemID;
	public bool isConsumeable;



	public PlayStoreItem(string itemid, bool isconsumeable)
	{
		ItemID = itemid;
		isConsumeable = isconsumeable;

	}

	public PlayStoreItem(string itemdata)
	{
		string[] arraydata = itemdata.Split('|');

		ItemID = arraydata[0];

		// Any flag but "0" means consumable.
		if(arraydata[1] == "0")
		{
			isConsumeable = false;
		}
		else
		{
			isConsumeable = true;
		}
	}


}
