using UnityEngine;

/// <summary>
/// One entry of the shop cart, keyed by itemID (type, index and level).
/// </summary>
public class ItemBuy {
	public string		itemID;
	public ITEM_TYPES	itemType;
	public ITEM_INDEX	itemIndex;
	public int			itemLevel;
	public int			itemPrice;
}
