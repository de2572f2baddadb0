using UnityEngine;
using UnityEngine.UI;

//panel shown on the upgrade screen. this class controlls the functionality of items upgrades for the player
public class PanelItem : MonoBehaviour {

	/// <summary>
	/// Together with itemIndex, this picks which PlayerManager level getters and Inventory price
	/// table the panel reads.
	/// </summary>
	public ITEM_TYPES	itemType;
	public ITEM_INDEX	itemIndex;

	public GameObject	buttonBuy;
	public Text			textButtonBuy;

	public GameObject	buttonUpgrade;
	public Text			textButtonUpgrade;

	public GameObject 	textItemLevel;

	public GameObject	buttonLevelUp;
	public GameObject	buttonLevelDown;

	public int 	itemPrice;
	public int	upgradePrice;
	
	private bool						isBought;
	/// <summary>
	/// The -1 defaults hold until resetView reads the real values from PlayerManager.
	/// </summary>
	private int							maxLevel 			= -1;
	private int							currentItemLevel 	= -1;
	private int[]						prices;
	/// <summary>
	/// This is an offset added to the stored level: 1 means the next level, 2 the one after.
	/// resetPanel puts it back to 1.
	/// </summary>
	private int							playerUpgradeIndex;
	
	public UIManager	uiManager;
	private int			nextLevel;
	private int			nextLevelClamp;
	public bool			upgradable	= true;

	void Awake () {
		uiManager = GameObject.Find ("UIManager").GetComponent<UIManager>();
	}

	void Start () {
		resetView(true);
	}

	//setup the panelItem for the given item.
	public void resetView(bool incLevels) {

		//if there is no more upgrade for this panel unable the buttons
		if(upgradable) {
			buttonLevelUp.SetActive(true);
			buttonLevelDown.SetActive(true);
		} else {
			buttonLevelUp.SetActive(false);
			buttonLevelDown.SetActive(false);
		}
	
		string upgradeLabel	= string.Empty;
		
		switch(itemType) {

			//check what item is visible and get item properties - if it is bought
			case(ITEM_TYPES.ARMOR):													//item is ARMOR
				currentItemLevel 	= PlayerManager.GetArmorLvl();					//get current item level
				maxLevel			= PlayerManager.GetArmorMaxUpgradeLevel();		//get max item level
				prices				= Inventory.armorPrices;						//get item prices of this item
				isBought			= (currentItemLevel	== 0)? false : true;		//update isBought

				Debug.Log (currentItemLevel);
				//update visual stuff
				if(incLevels) {
					addUpgradeLevelVisual();
				} else {
					if(isBought) {
						if(upgradable) {
							textButtonUpgrade.text	= setUpgradeText();
						}
					}
				}
				break;
			
			case(ITEM_TYPES.SHIELD):												//item is SHIELD
				currentItemLevel 	= PlayerManager.GetShieldLvl();					//get current item level
				Debug.Log (currentItemLevel);
				maxLevel			= PlayerManager.GetShieldMaxUpgradeLevel();		//get max item level	
				prices				= Inventory.shieldPrices;						//get item prices of this item
				isBought			= (currentItemLevel	== 0)? false : true;		//update isBought
				
				//update visual stuff
				if(incLevels) {
					addUpgradeLevelVisual();
				} else {
					if(isBought) {
						if(upgradable) {
							textButtonUpgrade.text	= setUpgradeText();
						}
					}
				}
				break;
			
			case(ITEM_TYPES.WEAPON):												//item is WEAPON
				switch(itemIndex) {

					case(ITEM_INDEX.A):												//weapon type is A
						currentItemLevel 	= PlayerManager.GetWeaponALvl();							//get current item level
						maxLevel			= PlayerManager.GetWeaponAMaxUpgradeLevel();				//get max item level
						prices				= Inventory.weaponAPrices;							//get item prices of this item
						isBought			= (currentItemLevel	== 0)? false : true;					//update isBought

						//update visual stuff
						if(incLevels) {
							addUpgradeLevelVisual();
						}
						if(isBought) {
							if(upgradable) {
								textButtonUpgrade.text	= setUpgradeText();
							}
						}
						break;
						
					case(ITEM_INDEX.B):												//weapon type is B
						currentItemLevel 	= PlayerManager.GetWeaponBLvl();							//get current item level
						maxLevel			= PlayerManager.GetWeaponBMaxUpgradeLevel();				//get max item level
						prices				= Inventory.weaponBPrices;							//get item prices of this item
						isBought			= (currentItemLevel	== 0)? false : true;					//update isBought

						//update visual stuff
						if(incLevels) {
							addUpgradeLevelVisual();
						}
						if(isBought) {
							if(upgradable) {
								textButtonUpgrade.text	= setUpgradeText();
							}
						}
						break;
						
					case(ITEM_INDEX.C):												//weapon type is C
						currentItemLevel 	= PlayerManager.GetWeaponCLvl();							//get current item level
						maxLevel			= PlayerManager.GetWeaponCMaxUpgradeLevel();					//get max item level
						prices				= Inventory.weaponCPrices;							//get item prices of this item
						isBought			= (currentItemLevel	== 0)? false : true;					//update isBought

						//update visual stuff
						if(incLevels) {
							addUpgradeLevelVisual();
						}
						if(isBought) {
							if(upgradable) {
								textButtonUpgrade.text	= setUpgradeText();
							}
						}
						break;
				}
				break;
			
			case(ITEM_TYPES.SKIN):															//item is SKIN
				// Skins have no levels. Any non-zero flag in the skin array at this index counts
				// as bought.
				isBought 	= (PlayerManager.GetSkin()[(int)itemIndex] == 0)? false : true;	//update isBought

				upgradeLabel			= "BOUGHT";												//update buy Button text	
				textButtonUpgrade.text 	= upgradeLabel;		
				textButtonUpgrade.fontSize = 20;
				break;
		}
			
		//if the item is bought
		if(isBought) {
			//bounded items
			if(upgradable) {
				textItemLevel.SetActive(true);

				buttonLevelUp.SetActive(true);
				buttonLevelDown.SetActive(true);
				
				// At the top level there is nothing left to step through, so both level arrows are
				// hidden.
				if(currentItemLevel == maxLevel) {
					buttonLevelUp.SetActive(false);
					buttonLevelDown.SetActive(false);
				}
			}
			//player have bought this item, no need to show buy button
			buttonBuy.SetActive(false);
			
			//player have bought this item and also the upgrade button
			buttonUpgrade.SetActive(true);
		} else {
			//player have not bought this item
			buttonBuy.SetActive(true);
			buttonUpgrade.SetActive(false);

			textItemLevel.SetActive(false);

			buttonLevelUp.SetActive(false);
			buttonLevelDown.SetActive(false);

			// Unbought items always show the base price from Inventory rather than a level price.
			itemPrice = Inventory.getPrice(itemType, itemIndex);
			updateTxtAmountBuy(Inventory.getPrice(itemType, itemIndex));
		}
	}

	/// <summary>
	/// This is called after the cart is cleared or bought, so the offset starts again one level
	/// above the stored level.
	/// </summary>
	public void resetPanel(bool incLevel) {
		playerUpgradeIndex = 1;
		resetView(incLevel);
	}

	//step the upgrade index and refresh the upgrade button
	public void addUpgradeLevelVisual() {
		playerUpgradeIndex++; 
		Debug.Log (playerUpgradeIndex);
		
		//if it is bought, update the upgrade button visual
		if(isBought) {
			if(upgradable) {
				textButtonUpgrade.text	= setUpgradeText();
			}
		}
	}

	//add upgrade level to player item
	public void addUpgradeLevel() {
		// nextLevelClamp equal to maxLevel + 1 means setUpgradeText already showed "Max level
		// reached". Nothing further is added to the cart.
		if(nextLevelClamp == (maxLevel + 1)) {
			return;
		}
		if(uiManager == null) {
			uiManager = GameObject.Find ("UIManager").GetComponent<UIManager>();
		}

		// The cart key includes the level, so each level the player steps through is a separate
		// cart entry with its own price.
		uiManager.addToCart(itemType, itemIndex, nextLevelClamp, upgradePrice);
		playerUpgradeIndex++;
		// The upper bound keeps currentItemLevel + offset at or below maxLevel + 1. For example,
		// with level 2 and max 5 the offset tops out at 4.
		playerUpgradeIndex	= Mathf.Clamp(playerUpgradeIndex, 1, maxLevel - currentItemLevel + 1);
		Debug.Log (playerUpgradeIndex);
		
		//if it is bought, update the upgrade button visual
		if(isBought) {
			if(upgradable) {
				textButtonUpgrade.text	= setUpgradeText();
			}
		}
	}

	//reduce upgrade level to player item
	public void reduceUpgradeLevel () {
		playerUpgradeIndex--;
		playerUpgradeIndex 	= Mathf.Clamp(playerUpgradeIndex, 1, maxLevel);
		Debug.Log (currentItemLevel + "," + playerUpgradeIndex);
		
		if(isBought) {
			if(upgradable) {
				textButtonUpgrade.text	= setUpgradeText();			
			}
		}
		// nextLevelClamp and upgradePrice were recomputed by setUpgradeText just above, so the
		// entry removed is keyed on the newly shown level.
		uiManager.removeFromCart(itemType, itemIndex, nextLevelClamp, upgradePrice);
	}
	
	//buy newly added items -- also add it to cart
	public void buyNewItem() {
		// Buying a new item always goes in the cart at level 1 with the base price.
		uiManager.addToCart(itemType, itemIndex, 1, itemPrice);
		buttonBuy.SetActive(false);
		buttonUpgrade.SetActive(true);
		textButtonUpgrade.text = "Added to Cart";
	}
	
	//setup visual for upgrade buttons
	private string setUpgradeText() {
		nextLevel                  = currentItemLevel + playerUpgradeIndex;
		nextLevelClamp             = Mathf.Clamp(nextLevel, currentItemLevel, maxLevel + 1);
		upgradePrice               = prices[nextLevelClamp - 1];
		
		if(nextLevelClamp == (maxLevel + 1)) {
			return "Max level reached";
		} else {
			return "Level " + nextLevelClamp + "\n$ " + prices[nextLevelClamp - 1].ToString("#,#");
		}
	}
	
	//update button buy amount
	public void updateTxtAmountBuy(int amount) {
		// Update the UI element:
		textButtonBuy.text = "BUY\n$ " + amount.ToString("#,#");
		// Zero gets its own label instead of a formatted amount.
		if (amount == 0){	
			textButtonBuy.text = "FREE";
		}
	}	

	void Update () {
	
	}

} //end class
