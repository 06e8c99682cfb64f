using UnityEngine;
using System.Collections;

/// <summary>
/// The full-version unlock, bought through the platform store.
/// </summary>
public class PurchaseManager : MonoBehaviour {
	private const string PRODUCT = "FULL_VERSION";

	private static PurchaseManager thisobj;

	public MenuItems menuItems;

	/// <summary>
	/// The text of the Buy row.
	/// </summary>
	public static string buyText = "Buy now!";

	public static bool Full {
		get { return PlatformStore.IsPurchased(PRODUCT); }
	}

	void Awake() {
		thisobj = this;
	}

	public static void InitiatePurchase() {
		thisobj.StartCoroutine(thisobj.Purchase());
	}

	IEnumerator Purchase() {
		menuItems.SetMessage("BUY NOW", "Processing...");
		StoreRequest request = PlatformStore.Purchase(PRODUCT);
		yield return request;
		menuItems.SetMessage("BUY NOW", buyText);
		menuItems.LoadMenu(request.Purchased ? "Purchase Complete" : "Purchase Failed");
	}
}
