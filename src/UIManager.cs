using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {
	//loading game
	public GameObject 	panelLoading;
	public Slider 		sliderLoading;

	//quit the game
	public GameObject	panelQuit;

	//plane character
	public PlaneCustomVisual	_planeCustomVisual;

	//buy button
	public Button 	buttonBuyTotal;

	//player money
	public Text		textPlayerMoney;

	//total Buy button
	public Text 	textTotalPrice;

	//total price for confirm
	public Text		textTotalPriceConfirm;
	
	//this is a clean fix for the disount items, better to turn the B,C skins
	//into item prefabs instead of default skins
	public GameObject	skinB;
	public GameObject	skinC;

	//use for pop up alerts
	public GameObject	canvasAlerts;
	public GameObject	panelConfirmBuy;
	public GameObject	panelNotEnough;
	public GameObject	panelClearCart;
	public GameObject	panelIAP;

	//text amount not enough
	public Text		textNotEnough;

	//character stats
	public Slider[]	sliderStats;
	public Text[]	textStatsLevel;

	//variables for the cart system
	private SortedList	cart;
	private int			myCoin;
	private int			cartTotal;
	
	//player upgrade panels
	public PanelItem[]		panelItems;

	void Start () {
		GoogleMobileAdsManager.RequestInterstitial();
		
		cart 	 = new SortedList();
		myCoin = PlayerManager.GetTotalCoins();
		
		updateTxtAmountBank(myCoin);
		updateStats();
		_planeCustomVisual.updateSkin(PlayerManager.LoadSelectedSkin());
		_planeCustomVisual.updateVisuals();
		
		updateSkinButtons();
	}

	//set the skin to be updated based on the playerPrefs data
	public void updateSkinButtons() {
		if(PlayerManager.GetSkin()[0] > 0) {
			skinB.gameObject.SetActive(false);
		} 
		if(PlayerManager.GetSkin()[1] > 0) {
			skinC.gameObject.SetActive(false);
		}
	}

	public void exitGame() {
		panelQuit.SetActive(true);
	}
	public void dismissExitGame() {
		panelQuit.SetActive(false);

		// Once the interstitial closes, a new one is requested so the next show has an ad ready.
		GoogleMobileAdsManager.ShowInterstitial(() => RerequestInterstitialAd());
		
	}

	private void RerequestInterstitialAd() {
		GoogleMobileAdsManager.RequestInterstitial();
	}

	public void confirmQuitGame() {
		Application.Quit();
	}

	//add to cart the item the player wants to buy
	public void addToCart(ITEM_TYPES itemType, ITEM_INDEX itemIndex, int level, int price) {
		//cart item key: the level in two digits, so that the keys sort by level and the highest is applied last
		
		cartTotal = 0;
		
		string key	= itemType.ToString() + "_" + itemIndex.ToString() + "_" + level.ToString("D2");
		ItemBuy newItem = new ItemBuy();
		newItem.itemID 		= key;
		newItem.itemType 	= itemType;
		newItem.itemIndex	= itemIndex;
		newItem.itemLevel	= level;
		newItem.itemPrice	= price;
		
		Debug.Log (key);
		//maintain cart
		cart.Add(key, newItem);
		//update amount
		foreach(DictionaryEntry _entry in cart) {
			cartTotal += ((ItemBuy)_entry.Value).itemPrice;
		}
		updateTotalPrice();
	}

	//remove item from cart
	public void removeFromCart(ITEM_TYPES itemType, ITEM_INDEX itemIndex, int level, int price) {
		cartTotal = 0;
		
		// Only the key is used for removal, and the price argument does not affect the total.
		// Removing a key that is not in the cart leaves the cart unchanged.
		string key	= itemType.ToString() + "_" + itemIndex.ToString() + "_" + level.ToString("D2");
		Debug.Log (key);
		cart.Remove(key);
		
		//update amount
		foreach(DictionaryEntry _entry in cart) {
			cartTotal += ((ItemBuy)_entry.Value).itemPrice;
		}
		updateTotalPrice();
	}

	public void buyItem(int price) {
		panelNotEnough.SetActive(true);
	}

	//update total price on hud
	private void updateTotalPrice() {
		if(cartTotal <= 0) {
			textTotalPrice.text = "BUY ($0)";
		} else {
			textTotalPrice.text = "BUY ($" + cartTotal.ToString("#,#") + ")";
		}
	}

	//------------------------------ tween visual
	public void tweenAmountBank(int amountFrom, int amountTo, float tweenTime = 1) {
		iTween.ValueTo(gameObject, iTween.Hash(
			"from",					amountFrom,
			"to",					amountTo,
			"time",					tweenTime,
			"onupdatetarget",		gameObject,
			"onupdate",				"tweenOnUpdateCallBack",
			"easetype", 			iTween.EaseType.linear
			));
	}

	private void tweenOnUpdateCallBack(int newValue) {
		updateTxtAmountBank(newValue);
	}

	//update the bank amount on hud
	public void updateTxtAmountBank(int amount) {
		// Update the UI element:
		textPlayerMoney.text = "$ " + amount.ToString("#,#");
		// Zero is written out explicitly as "$ 0" rather than left to the "#,#" format.
		if(amount == 0){	
			textPlayerMoney.text = "$ 0";
		}
	}

	public void confirmBuy() {
		textTotalPriceConfirm.text 	= "$ " + cartTotal.ToString("#,#");
		// An empty cart opens no confirm dialog.
		if(cartTotal > 0) {
			canvasAlerts.SetActive(true);
			panelConfirmBuy.SetActive(true);
		}
	}

	//after player confirm buy
	public void continuePurchase() {
		// Coins are read again from storage so that money earned since Start counts toward the
		// check.
		myCoin = PlayerManager.LoadTotalCoins();	//in case the player earn money and still powering up the character
		if(cartTotal > myCoin) {
			//show not enough
			textNotEnough.text = "$ " + (cartTotal - myCoin).ToString("#,#");
			dismissPanelConfirmBuy();
			canvasAlerts.SetActive(true);
			panelNotEnough.SetActive(true);
		} else {
			//save shopping results
			for(int i = 0; i < cart.Count; i++) {
				ItemBuy itemBuy	= (ItemBuy)cart.GetByIndex(i);
				switch(itemBuy.itemType) {
					case(ITEM_TYPES.WEAPON):
						switch(itemBuy.itemIndex) {
							case(ITEM_INDEX.A):
								PlayerManager.SetWeaponALvl(itemBuy.itemLevel);
							break;
							case(ITEM_INDEX.B):
								PlayerManager.SetWeaponBLvl(itemBuy.itemLevel);
							break;
							case(ITEM_INDEX.C):
								PlayerManager.SetWeaponCLvl(itemBuy.itemLevel);
							break;
						}
						break;
					case(ITEM_TYPES.ARMOR):
						Debug.Log ("buy armor level: " + itemBuy.itemLevel);
						PlayerManager.SetArmorLvl(itemBuy.itemLevel);
						break;
					case(ITEM_TYPES.SHIELD):
						Debug.Log ("buy shield level: " + itemBuy.itemLevel);
						PlayerManager.SetShieldLvl(itemBuy.itemLevel);
						break;
					case(ITEM_TYPES.SKIN):
						int[] _skins	= PlayerManager.GetSkin();
						switch(itemBuy.itemIndex) {
							case(ITEM_INDEX.A):
								// Skin A sets flag 0 and skin B sets flag 1, matching the slots
								// updateSkinButtons checks.
								_skins[0] = 1;
								PlayerManager.SetSkin(_skins);
							break;
							case(ITEM_INDEX.B):
								_skins[1] = 1;
								PlayerManager.SetSkin(_skins);
							break;
						}
						break;
				}
				
				Debug.Log (itemBuy.itemID + " " + itemBuy.itemPrice);
			}//end for
			
			int newBalance	= myCoin - cartTotal;
			// The tween only animates the label. The real balance is saved below.
			tweenAmountBank(myCoin, newBalance, 1.0f);
			myCoin = newBalance;

			_planeCustomVisual.updateVisuals();

			PlayerManager.SaveTotalCoins(newBalance);
			PlayerManager.SaveUpgrades();
			
			updateStats();
			updateSkinButtons();
			// Clearing also resets every panel so it reads the newly saved levels.
			confirmClearCart();
			dismissPanelConfirmBuy();
		}
	}
	
	//update stat panel - after player has bought a new item in the shop
	private void updateStats() {
		setSliderVisual(PlayerManager.GetArmorLvl(), PlayerManager.GetArmorMaxUpgradeLevel(), 0);
		setSliderVisual(PlayerManager.GetShieldLvl(), PlayerManager.GetShieldMaxUpgradeLevel(), 1);
		setSliderVisual(PlayerManager.GetWeaponALvl(), PlayerManager.GetWeaponAMaxUpgradeLevel(), 2);
		setSliderVisual(PlayerManager.GetWeaponBLvl(), PlayerManager.GetWeaponBMaxUpgradeLevel(), 3);
		setSliderVisual(PlayerManager.GetWeaponCLvl(), PlayerManager.GetWeaponCMaxUpgradeLevel(), 4);
	}
	
	private void setSliderVisual(int _level, int _maxLevel, int _itemIdx) {		
		// Level 0 hides the slider fill so an unbought item shows an empty bar.
		if(_level > 0) {
			sliderStats[_itemIdx].fillRect.gameObject.SetActive(true);
			sliderStats[_itemIdx].value	= _level;
			textStatsLevel[_itemIdx].text = "Lvl " + _level + "/" + _maxLevel;
		} else {
			sliderStats[_itemIdx].fillRect.gameObject.SetActive(false);
			textStatsLevel[_itemIdx].text = "Lvl " + _level + "/" + _maxLevel;
		}
	}

	public void dismissPanelNotEnuf() {
		panelNotEnough.SetActive(false);
		canvasAlerts.SetActive(false);
	}

	public void dismissPanelConfirmBuy() {
		panelConfirmBuy.SetActive(false);
		canvasAlerts.SetActive(false);
	}

	//player clear the items from the cart
	public void clearCart() {
		canvasAlerts.SetActive(true);
		panelClearCart.SetActive(true);
	}

	public void confirmClearCart() {
		panelClearCart.SetActive(false);
		canvasAlerts.SetActive(false);

		cartTotal = 0;
		textTotalPrice.text = "BUY ($0)";
		cart.Clear();
		
		for(int i = 0; i < panelItems.Length; i++) {
			panelItems[i].resetPanel(false);
		}
	}

	//load levelName
	public void playGame(string levelName) {
		//open panel loading
		panelLoading.SetActive(true);
		startLoad = true;
		StartCoroutine("loadLevelAsync", levelName);
	}

	//load level async
	AsyncOperation async;
	bool startLoad;

	IEnumerator loadLevelAsync(string levelName) {
		async = Application.LoadLevelAsync(levelName);
		
		yield return async;
	}
	
	//update the loading progress
	void Update () {
		// async is assigned once the coroutine runs, and the bar shows its 0 to 1 progress.
		if(startLoad) {
			Debug.Log (async.progress);
			sliderLoading.value = async.progress;
		}
	}

	//show iap store
	public void showIAP() {
		panelIAP.SetActive(true);
	}

	//dismiss iap store
	public void dismissIAP() {
		panelIAP.SetActive(false);
	}
}
