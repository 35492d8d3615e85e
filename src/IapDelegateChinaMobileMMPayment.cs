/*
 * Runs in-app purchases through ChinaMobileMMPayManager. The product list is built from local
 * data, so no network is needed. Each purchase gets a fresh GUID order ID, which is recorded with
 * TalkingDataUtil.BeginCharge. The manager's success and failure events, hooked by
 * SubscribeEvents, finish the purchase through EndPurchase, so SubscribeEvents must run before any
 * purchase.
 */
using System;
using U3DXT.iOS.StoreKit;

public class IapDelegateChinaMobileMMPayment : IapDelegate
{
	/// <summary>
	/// Set for each purchase in PurchaseProduct and read on success, so starting a second purchase
	/// before the first completes replaces it.
	/// </summary>
	private string _curOrderID;

	#region guts
	public IapDelegateChinaMobileMMPayment ()
	{
	}

	public override void SubscribeEvents()
	{
		ChinaMobileMMPayManager.OnPurchaseSucceeded += PurchaseSuccessful;
		ChinaMobileMMPayManager.OnPurchaseFailed += PurchaseFailed;
	}

	private void UnsubscribeEvents()
	{
		ChinaMobileMMPayManager.OnPurchaseSucceeded -= PurchaseSuccessful;
		ChinaMobileMMPayManager.OnPurchaseFailed -= PurchaseFailed;
	}

	private void PurchaseSuccessful()
	{
		// Only success closes the TalkingData charge; failure just ends the purchase.
		TalkingDataUtil.EndCharge(_curOrderID);
		EndPurchase(true);
	}
	
	private void PurchaseFailed()
	{
		EndPurchase(false);
	}
	#endregion guts

	#region overrides
	protected override bool NeedNetwork
	{
		get{ return false; }
	}
	
	protected override void RequestProductList()
	{
		_iapProducts = IapProduct.CreateProductListFromLocal();
		EndProductListRequest(true);
	}

	protected override void PurchaseProduct(IapProduct product, int quantity, int virtualCurrencyCount)
	{
		// If init failed, a toast is shown and the purchase fails at once, before any order ID or
		// charge is created.
		if(! ChinaMoblieMMPayUtils.isInitSucceeded())
		{
			AndroidUtils.showToast("支付系统错误，您的手机卡不是移动通信提供的手机卡，暂时不能使用此支付系统。", true);
			PurchaseFailed();
		}
		else
		{
			// Example: price "0.99" with quantity 3 gives 2.97, which the int cast below truncates
			// to 2.
			float price = float.Parse(product.price) * quantity;
			_curOrderID = Guid.NewGuid().ToString();
			TalkingDataUtil.BeginCharge(_curOrderID, product.productIdentifier, (int)price, product.currencyCode, virtualCurrencyCount);
			// The billing code is looked up by product title, not by product identifier.
			string billingCode = BillingCodeConfig.getInstance().GetBillingCode(product.title, AndroidPaymentChannel.ChinaMobileMM);
			ChinaMobileMMPayManager.Purchase(billingCode);
		}
	}
	#endregion overrides
}
