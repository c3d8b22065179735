using UnityEngine;
using Billing;

/// <summary>
/// In-app purchases through the store's billing service. At start the shop's price labels are
/// filled from the store; PurchaseProduct buys a coin pack (consumable 0 to 2) or the ad removal
/// (non-consumable 0) and grants it only when the store says it was paid.
/// </summary>
public class IABManager_ume : MonoBehaviour {

	//商品ID
	private string[] productIDs_consumable = { "coins_20", "coins_50", "coins_100" };
	private string[] productIDs_nonConsumable = { "ad_removal" };
	// Coins added by each coin pack, as the shop's texts say.
	private int[] addCoins_consumable = { 20, 50, 100 };

	void Start () {
		//価格を取得してショップに表示
		// An unknown price stays null, which the menu shows as blank.
		string[] thePriceList_consumable = new string[productIDs_consumable.Length];
		for (int i = 0; i < productIDs_consumable.Length; i++) {
			thePriceList_consumable [i] = Store.GetPrice (productIDs_consumable [i]);
		}
		string[] thePriceList_nonConsumable = new string[productIDs_nonConsumable.Length];
		for (int i = 0; i < productIDs_nonConsumable.Length; i++) {
			thePriceList_nonConsumable [i] = Store.GetPrice (productIDs_nonConsumable [i]);
		}

		GameObject theMenuObject = GameObject.FindWithTag ("Menu");
		if (theMenuObject == null) {
			print ("IAB:メニューが見つからないよ！");
		} else {
			theMenuObject.GetComponent<CS_GUI_Menu> ().SetIABInformations (thePriceList_consumable, thePriceList_nonConsumable);
		}
	}

	//-------------------------------------------------------------
	//購入
	//-------------------------------------------------------------
	public void PurchaseProduct (bool theConsumable, int theProductIDNum) {
		string theProductID;
		if (theConsumable) {
			theProductID = productIDs_consumable [theProductIDNum];
		} else {
			theProductID = productIDs_nonConsumable [theProductIDNum];
		}

		if (!Store.Purchase (theProductID)) {
			print ("IAB: " + theProductID + " was not paid (unpaid or cancelled); nothing granted.");
			return;
		}
		print ("IAB: " + theProductID + " was paid.");

		CS_ValueHolder theValueHolder = GameObject.FindWithTag ("ValueHolder").GetComponent<CS_ValueHolder> ();
		CS_GUI_Menu theMenu = GameObject.FindWithTag ("Menu").GetComponent<CS_GUI_Menu> ();

		if (theConsumable) {
			//コイン追加
			theValueHolder.AddCoins (addCoins_consumable [theProductIDNum]);
			theMenu.OpenPopUp (0);
		} else {
			//広告削除
			// adState 1 means bought in this run; the next start turns it into 2 (no banner room).
			theValueHolder.adState = 1;
			theValueHolder.SetPlayerPrefs ("adState");
			PlayerPrefs.Save ();
			this.GetComponent<CS_Platformer> ().EraseAd ();
			theMenu.OpenPopUp (1);
		}
	}
}
