/*
 * In-app purchase plumbing. An abstract delegate owns the product dictionary, the request and
 * pending-transaction flags, and the result callbacks, while subclasses supply NeedNetwork,
 * RequestProductList and PurchaseProduct. StartProductListRequest must run first, because
 * StartPurchase looks products up in the dictionary that RequestProductList fills; each subclass
 * shown builds it locally and reports success at once. A purchase raises IsTransactionPending,
 * hands off to PurchaseProduct, and ends when EndPurchase clears the flag and fires the success or
 * failure callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class IapDelegate
{
	public delegate void VoidCallback();
	
	// IAP products
	protected Dictionary<string, IapProduct> _iapProducts;

	// Callback on successfully acquiring product list
	public Action<Dictionary<string, IapProduct>> OnGetProductListSucceeded { get; set; }

	// Callback on failing to acquiring product list
	public Action OnGetProductListFailed { get; set; }

	// Callback on successfully purchasing a product from the store
	public VoidCallback OnPurchaseSucceeded { get; set; }

	// Callback on failing to purchase a product from the store
	public VoidCallback OnPurchaseFailed { get; set; }

	/// <summary>
	/// Set to true by StartProductListRequest and back to false by EndProductListRequest.
	/// </summary>
	public bool IsRequestingProduct { get; protected set; }

	/// <summary>
	/// Set by StartPurchase before the product lookup and cleared only by EndPurchase; while it is
	/// set, CheckIfCanPurchaseNow refuses.
	/// </summary>
	public bool IsTransactionPending { get; protected set; }
	
	/// <summary>
	/// The realtime of the last accepted StartPurchase call, used for the one-second throttle; it
	/// starts at 0.
	/// </summary>
	private float _lastPurchaseTime;

	public bool IsProductListLoaded
	{
		get
		{
			// Null until a RequestProductList implementation assigns the dictionary; an empty
			// dictionary still counts as loaded.
			return _iapProducts != null;
		}
	}

	public Dictionary<string, IapProduct> GetProductList()
	{
		return _iapProducts;
	}

	public bool CheckIfCanPurchaseNow()
	{
		// A network is required only when the subclass says so; with no reachability the user gets
		// an alert and the method returns false.
		if (NeedNetwork && (Application.internetReachability == NetworkReachability.NotReachable))
    	{
			AlertUtil.AlertNetworkNotAvailable();
			return false;
    	}
		
		// A purchase already in flight blocks a new one with an OK alert.
		if (Iap.Delegate.IsTransactionPending)
		{
			MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_PENDING, LocalizedStrings.OK);
			return false;
		}

		return true;
	}
	public void StartProductListRequest()
	{
		// The flag is raised before RequestProductList runs because the implementations shown
		// finish synchronously and clear it inside that call.
		IsRequestingProduct = true;
		RequestProductList();
	}

	/// <summary>
	/// Accepts at most one purchase start per second of real time. For example, after an accepted
	/// call at 10.0 s, a call at 10.6 s fails at once through EndPurchase(false) without moving the
	/// timestamp, while a call at 11.2 s goes ahead. Because the timestamp starts at 0, a call
	/// within the first second after startup also fails.
	/// </summary>
	public void StartPurchase(string productIdentifier, int quantity, int virtualCurrencyCount)
	{
		//防止无限出金币
		if( Time.realtimeSinceStartup - _lastPurchaseTime > 1.0f )
		{
			_lastPurchaseTime = Time.realtimeSinceStartup;

			// Pending is raised before the lookup, so it is also set on the unknown-product path,
			// where the alert's button callback clears it through EndPurchase(false).
			IsTransactionPending = true;
			IapProduct product = null;
			// _iapProducts must already be loaded, since TryGetValue on a null dictionary throws.
			if (_iapProducts.TryGetValue(productIdentifier, out product))
			{
				PurchaseProduct(product, quantity, virtualCurrencyCount);
			}
			else
			{
				// The product being purchased does not exist in any store we know of
				MonoSingleton<AlertManager>.Instance.AlertOk("此商品不存在", LocalizedStrings.OK, () => { EndPurchase(false); });
			}
		}
		else
		{
			EndPurchase(false);
		}
	}

	// Implement the following two functions to issue requests to the store
	protected abstract void RequestProductList();

	/// <summary>
	/// Implementations must eventually lead to EndPurchase; otherwise IsTransactionPending stays
	/// set and CheckIfCanPurchaseNow keeps refusing.
	/// </summary>
	protected abstract void PurchaseProduct(IapProduct product, int quantity, int virtualCurrencyCount);

	// Implement to subscribe to events from the In-App billing providers.
	public virtual void SubscribeEvents()
	{
	}
	
	// Call to complete the product request
	protected void EndProductListRequest(bool success)
	{
		// The flag is cleared before the callback, so a handler already sees the request as
		// finished.
		IsRequestingProduct = false;
		if (success)
		{
			if (OnGetProductListSucceeded != null)
			{
				OnGetProductListSucceeded(_iapProducts);
			}
		}
		else
		{
			if (OnGetProductListFailed != null)
			{
				OnGetProductListFailed();
			}
		}
	}
	
	// Call to complete the purchase
	protected void EndPurchase(bool success)
	{
		// Pending is cleared before either callback runs, and a callback that is not set is simply
		// skipped.
		IsTransactionPending = false;
		if (success)
		{
			if (OnPurchaseSucceeded != null)
			{
				OnPurchaseSucceeded();
			}
		}
		else
		{
			if (OnPurchaseFailed != null)
			{
				OnPurchaseFailed();
			}
		}
	}
	
	/// <summary>
	/// Read by CheckIfCanPurchaseNow to decide whether a lack of reachability blocks a purchase.
	/// </summary>
	protected abstract bool NeedNetwork { get; }
}
/// <summary>
/// A store entry with display strings; its setters are private, so instances come only from the
/// static builders below.
/// </summary>
public class IapProduct
{
	public static readonly string SaveMeProductID = "cn.quaratro.saveme";
	public static readonly string UpgradeProductID = "cn.quaratro.upgrade";
	public static readonly string FullUpgradeProductID = "cn.quaratro.fullupgrade";

	public static readonly int[] RealMoneyPricesToUpgrade = new[] { 0, 2, 6, 10 };
	public static readonly int RealMoneyPriceToFullUpgrade = 10;
	public string productIdentifier { get; private set; }

	public string title { get; private set; }

	public string description { get; private set; }

	public string price { get; private set; }

	public string currencySymbol { get; private set; }

	public string currencyCode { get; private set; }

	public string formattedPrice { get; private set; }

	/// <summary>
	/// Builds the catalog from the item and character managers in a fixed order: woodenfish
	/// packages, consumables, characters with their real-money costumes, item packs, then instant
	/// items. Dictionary.Add throws on a repeated key, so every identifier must be unique across
	/// all these categories. Costumes without BuyWithRealMoney are left out, and the result is
	/// logged before it is returned.
	/// </summary>
	public static Dictionary<string, IapProduct> CreateProductListFromLocal()
	{
		var result = new Dictionary<string, IapProduct>();

		// Wooden fish packages
		for (int i = 0; i < MonoSingleton<ItemManager>.Instance.WoodenfishPackages.Count; i++)
		{
			var woodenfishPackage = MonoSingleton<ItemManager>.Instance.WoodenfishPackages[i];
			var product = IapProduct.CreateWoodenfishPackageProduct(woodenfishPackage);
			result.Add(product.productIdentifier, product);
		}

		// Consumable items
		for (int i = 0; i < MonoSingleton<ItemManager>.Instance.Consumables.Count; i++)
		{
			var item = MonoSingleton<ItemManager>.Instance.Consumables[i];
			var product = CreateConsumableProduct(item);
			result.Add(product.productIdentifier, product);
		}

		// Characters & costumes
		for (int i = 0; i < MonoSingleton<CharacterManager>.Instance.Characters.Count; i++)
		{
			var character = MonoSingleton<CharacterManager>.Instance.Characters[i];
			var product = CreateCharacterProduct(character);
			result.Add(product.productIdentifier, product);

			foreach (var costume in character.Costumes)
			{
				if (costume.BuyWithRealMoney)
				{
					var costumeProduct = CreateCostumeProduct(costume);
					result.Add(costumeProduct.productIdentifier, costumeProduct);
				}
			}
		}

		// Item packs
		for (int i = 0; i < MonoSingleton<ItemManager>.Instance.ItemPacks.Count; i++)
		{
			var itemPack = MonoSingleton<ItemManager>.Instance.ItemPacks[i];
			var product = IapProduct.CreateItemPackProduct(itemPack);
			result.Add(product.productIdentifier, product);
		}
		
		// Global one off packs
		for (int i = 0; i < MonoSingleton<ItemManager>.Instance.InstantItems.Count; i++)
		{
			var oneoffItem = MonoSingleton<ItemManager>.Instance.InstantItems[i];
			var product = IapProduct.CreateInstantItemProduct(oneoffItem);
			result.Add(product.productIdentifier, product);
		}

		DebugOutProducts(result);

		return result;
	}

	private static void DebugOutProducts(Dictionary<string, IapProduct> iapProducts)
	{
		foreach (var product in iapProducts.Values)
		{
			Debug.Log("product id [" + product.productIdentifier + "], name [" + product.title + "]");
		}
	}

	private static IapProduct CreateInstantItemProduct(InstantItem oneoffItem)
	{
		IapProduct product = new IapProduct();
		product.productIdentifier = oneoffItem.ID;
		product.price = oneoffItem.RealMoneyPrice.ToString();
		product.title = oneoffItem.Name;
		product.description = oneoffItem.Description;
		product.currencySymbol = "￥";
		product.currencyCode = "RMB";
		// The formatted price is the currency symbol, then the price text, then ".00"; for
		// example, a RealMoneyPrice of 6 gives price "6" and a formatted price of the symbol
		// followed by 6.00.
		product.formattedPrice = string.Format("{0}{1}.00", product.currencySymbol, product.price);
		return product;
	}

	private static IapProduct CreateGemPackageProduct(Garlalor.WarriorMonk.GemPackageConfig package)
	{
		// Unlike the builders that format their own price, this one copies Price and
		// formattedPrice from the config as given.
		return new IapProduct()
		{
			productIdentifier = package.ID,
			price = package.Price,
			description = package.Description,
			title = package.Name,
			currencySymbol = "￥",
			currencyCode = "RMB",
			formattedPrice = package.formattedPrice
		};
	}

	private static IapProduct CreateWoodenfishPackageProduct(Garlalor.WarriorMonk.WoodenfishPackageConfig package)
	{
		IapProduct product = new IapProduct();
		product.productIdentifier = package.Type.ToString();
		product.price = package.RealMoneyPrice.ToString();
		product.description = LocalizedStrings.Get(package.Description);
		product.title = LocalizedStrings.Get(package.Name);
		product.currencySymbol = "￥";
		product.currencyCode = "RMB";
		product.formattedPrice = string.Format("{0}{1}.00", product.currencySymbol, product.price);

		return product;
	}

	private static IapProduct CreateCharacterProduct(Garlalor.WarriorMonk.CharacterConfig character)
	{
		return new IapProduct()
		{
			productIdentifier = character.ID,
			price = character.Price,
			description = character.Description,
			title = character.Name,
			currencySymbol = "￥",
			currencyCode = "RMB",
			formattedPrice = character.formattedPrice
		};
	}

	public static IapProduct CreateCostumeProduct(Garlalor.WarriorMonk.CostumeConfig costume)
	{
		IapProduct product = new IapProduct();
		// Costume entries get no description, so description stays null.
		product.productIdentifier = costume.Type.ToString();
		product.price = costume.RealMoneyPrice.ToString();
		product.title = LocalizedStrings.Get(costume.Name);
		product.currencySymbol = "￥";
		product.currencyCode = "RMB";
		product.formattedPrice = string.Format("{0}{1}.00", product.currencySymbol, product.price);
		return product;
	}

	private static IapProduct CreateSpecialPackageProduct(Garlalor.WarriorMonk.SpecialIapPackageConfig package)
	{
		return new IapProduct()
		{
			productIdentifier = package.ID,
			price = package.Price,
			description = package.Description,
			title = package.Name,
			currencySymbol = "￥",
			currencyCode = "RMB",
			formattedPrice = package.formattedPrice
		};
	}
	
	private static IapProduct CreateConsumableProduct(Garlalor.WarriorMonk.ConsumableItemConfig consuamble)
	{
		IapProduct product = new IapProduct();
		product.productIdentifier = consuamble.Type.ToString();
		product.price = consuamble.RealMoneyPrice.ToString();
		product.description = LocalizedStrings.Get(consuamble.Description);
		product.title = LocalizedStrings.Get(consuamble.Name);
		product.currencySymbol = "￥";
		product.currencyCode = "RMB";
		product.formattedPrice = string.Format("{0}{1}.00", product.currencySymbol, product.price);
		return product;
	}

	private static IapProduct CreateItemPackProduct(ItemPack itemPack)
	{
		IapProduct product = new IapProduct();
		product.productIdentifier = itemPack.ID;
		product.price = itemPack.RealMoneyPrice.ToString();
		product.description = itemPack.Description;
		product.title = itemPack.Name;
		product.currencySymbol = "￥";
		product.currencyCode = "RMB";
		product.formattedPrice = string.Format("{0}{1}.00", product.currencySymbol, product.price);
		return product;
	}
}
/// <summary>
/// A delegate that builds the catalog locally, needs no network, and pays through the SMS pay
/// manager's static events. SubscribeEvents must be called before a purchase so that the success,
/// failure and cancel events reach EndPurchase.
/// </summary>
public class IapDelegateChinaMobliePayment : IapDelegate
{
	/// <summary>
	/// Holds the order id from the latest PurchaseProduct call, so the success handler closes the
	/// same tracked charge.
	/// </summary>
	private string _curOrderID;
	public IapDelegateChinaMobliePayment()
	{

	}
	public override void SubscribeEvents()
	{
		ChinaMobilePayManager.OnSMSPurchaseSucceeded += PurchaseSuccessful;
		ChinaMobilePayManager.OnSMSPurchaseFailed += PurchaseFailed;
		ChinaMobilePayManager.OnSMSPurchaseCancelled += PurchaseCancelled;
	}
	private void UnsubscribeEvents()
	{
		ChinaMobilePayManager.OnSMSPurchaseSucceeded -= PurchaseSuccessful;
		ChinaMobilePayManager.OnSMSPurchaseFailed -= PurchaseFailed;
		ChinaMobilePayManager.OnSMSPurchaseCancelled -= PurchaseCancelled;
	}

	private void PurchaseSuccessful()
	{
		TalkingDataUtil.EndCharge(_curOrderID);
		EndPurchase(true);
	}
	/// <summary>
	/// Both cancel and failure end the purchase as failed before showing a toast.
	/// </summary>
	private void PurchaseCancelled()
	{
		EndPurchase(false);
		AndroidUtils.showToast("用户取消支付", true);
	}
	private void PurchaseFailed()
	{
		EndPurchase(false);
		AndroidUtils.showToast("支付失败", true);
	}


	protected override bool NeedNetwork
	{
		get
		{
			return false;
		}
	}
	protected override void RequestProductList()
	{
		_iapProducts = IapProduct.CreateProductListFromLocal();
		EndProductListRequest(true);
	}
	protected override void PurchaseProduct(IapProduct product, int quantity, int virtualCurrencyCount)
	{
		// The tracked amount is the unit price times quantity, truncated to int; for example,
		// price "6" with quantity 2 gives 12. float.Parse throws if the price text is not numeric.
		float price = float.Parse(product.price) * quantity;
		string orderId = Guid.NewGuid().ToString();
		_curOrderID = orderId;
		TalkingDataUtil.BeginCharge(orderId, product.productIdentifier, (int)price, product.currencyCode, virtualCurrencyCount);
		string billCode = BillingCodeConfig.getInstance().GetBillingCode(product.title, AndroidPaymentChannel.ChinaMobile);
		// Only the last three characters of the looked-up billing code are sent to the pay
		// manager, and a code shorter than three characters makes Substring throw.
		billCode = billCode.Substring(billCode.Length - 3);
		Debug.Log("bilingCode:" + billCode);
		ChinaMobilePayManager.Purchase(billCode);
	}
}
/// <summary>
/// A test delegate with a local catalog and no network need. PurchaseProduct ends at once and
/// succeeds only while the current date is before the fixed cut-off written into the call.
/// </summary>
public class IapDelegateMockup : IapDelegate
{
	protected override bool NeedNetwork
	{
		get
		{
			return false;
		}
	}
	protected override void RequestProductList()
	{
		_iapProducts = IapProduct.CreateProductListFromLocal();
		EndProductListRequest(true);
	}

	protected override void PurchaseProduct(IapProduct product, int quantity, int virtualCurrencyCount)
	{
		EndPurchase(DateTime.Now.CompareTo(new DateTime(2014, 9, 30)) < 0);
	}
}

/// <summary>
/// A delegate that needs network, builds the catalog locally, and takes purchase results from the
/// pay manager's events. Both the agent and the SMS success events lead to the same success
/// handler.
/// </summary>
public class IapDelegateRockPayment : IapDelegate
{
	private string _curOrderID;
	
	public IapDelegateRockPayment()
	{

	}

	public override void SubscribeEvents()
	{
		RockPayManager.OnAgentPurchaseSucceeded += PurchaseSuccessful;
		RockPayManager.OnSMSPurchaseSucceeded += PurchaseSuccessful;
		RockPayManager.OnAgentPurchaseFailed += PurchaseFailed;
		RockPayManager.OnAgentPurchaseCancelled += PurchaseCancelled;
	}

	private void UnsubscribeEvents()
	{
		RockPayManager.OnAgentPurchaseSucceeded -= PurchaseSuccessful;
		RockPayManager.OnSMSPurchaseSucceeded -= PurchaseSuccessful;
		RockPayManager.OnAgentPurchaseFailed -= PurchaseFailed;
		RockPayManager.OnAgentPurchaseCancelled -= PurchaseCancelled;
	}



	private void PurchaseSuccessful(string msg)
	{
		TalkingDataUtil.EndCharge(_curOrderID);
		EndPurchase(true);
	}
	/// <summary>
	/// Both cancel and failure end the purchase as failed and show the event's error text as a
	/// toast.
	/// </summary>
	private void PurchaseCancelled(string err)
	{
		EndPurchase(false);
		AndroidUtils.showToast(err, true);
	}
	private void PurchaseFailed(string err)
	{
		EndPurchase(false);
		AndroidUtils.showToast(err, true);
	}


	protected override bool NeedNetwork
	{
		get
		{
			return true;
		}
	}
	protected override void RequestProductList()
	{
		_iapProducts = IapProduct.CreateProductListFromLocal();
		EndProductListRequest(true);
	}
	/// <summary>
	/// Records the charge start with a fresh order id and price times quantity; the result arrives
	/// later through the events wired in SubscribeEvents.
	/// </summary>
	protected override void PurchaseProduct(IapProduct product, int quantity, int virtualCurrencyCount)
	{
		float price = float.Parse(product.price) * quantity;
		string orderId = Guid.NewGuid().ToString();
		_curOrderID = orderId;
		TalkingDataUtil.BeginCharge(orderId, product.productIdentifier, (int)price, product.currencyCode, virtualCurrencyCount);
	}
}
