/*
 * Holds shop prices as public static fields and arrays, readable and writable without an instance.
 * getPrice maps an item type and index to one price. It reads the scalar weapon and shield prices
 * and the skin array, while the per-level price arrays are read by other code, if at all.
 */
using UnityEngine;

public class Inventory : MonoBehaviour {

    public static int weaponAPrice = 0;
    public static int[] weaponAPrices = new int[4] { 0, 3500, 6000, 0 };

    public static int weaponBPrice = 2000;
    public static int[] weaponBPrices = new int[4] { 3000, 5000, 8000, 0 };

    public static int weaponCPrice = 3000;
    public static int[] weaponCPrices = new int[4] { 4000, 5000, 6000, 0 };

    public static int[] armorPrices = new int[11] { 0, 1200, 2400, 3600, 4800, 6000, 7200, 8400, 9600, 10800, 0 };

    public static int shieldPrice = 1500;
    public static int[] shieldPrices = new int[11] { 0, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 0 };

    public static int[] skinPrices = new int[2] { 3000, 5000 };
    
    public static int getPrice(ITEM_TYPES itemType, ITEM_INDEX itemIndex)
    {
        switch(itemType)
        {
            case ITEM_TYPES.WEAPON:
                switch (itemIndex)
                {
                    case ITEM_INDEX.A:
                        return weaponAPrice;
                    case ITEM_INDEX.B:
                        return weaponBPrice;
                    case ITEM_INDEX.C:
                        return weaponCPrice;
                    // Weapon indices other than A, B and C fall back to 0, as does any item type
                    // with no case below.
                    default:
                        return 0;
                }

            // Armor always yields 0 from getPrice, whatever the index.
            case ITEM_TYPES.ARMOR:
                switch(itemIndex)
                {
                    default:
                        return 0;
                }

            // Every shield index returns the same shieldPrice, 1500 unless other code reassigns
            // the public field.
            case ITEM_TYPES.SHIELD:
                switch (itemIndex)
                {
                    default:
                        return shieldPrice;
                }

            // Skin A and B map to skinPrices[0] and [1], so B gives 5000. Any other skin index
            // gives 0.
            case ITEM_TYPES.SKIN:
                switch (itemIndex)
                {
                    case ITEM_INDEX.A:
                        return skinPrices[0];
                    case ITEM_INDEX.B:
                        return skinPrices[1];
                    default:
                        return 0;
                }

            default:
                return 0;
        }
    }

	void Start () {
	
	}
}
