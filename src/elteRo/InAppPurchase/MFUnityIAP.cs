/*
 * Wraps Unity IAP in one shared store listener. getInstance creates the instance once but replaces
 * its product data and callbacks on every call. InitializePurchasing registers each item under its
 * Apple and Google IDs and starts UnityPurchasing. Each store callback forwards to the stored
 * action, which is invoked without a null check, so all five must be set. Buying and restoring
 * need OnInitialized to have stored the controller and extensions first.
 */
using System;
using UnityEngine.Purchasing;

namespace elteRo.InAppPurchase
{
	public class MFUnityIAP : IStoreListener
	{
		private static MFUnityIAP _instance;

		private IStoreController _controller;
		private IExtensionProvider _extensions;
		private MFUnityIAPData _data;
		private Action _onInitialized;
		private Action<InitializationFailureReason> _onInitializeFailed;
		private Action<PurchaseEventArgs> _onPurchased;
		private Action<Product, PurchaseFailureReason> _onPurchaseFailed;
		private Action<bool> _onRestored;

		public static MFUnityIAP getInstance(MFUnityIAPData data
			, Action onInitialized
			, Action<InitializationFailureReason> onInitializeFailed
			, Action<PurchaseEventArgs> onPurchased
			, Action<Product, PurchaseFailureReason> onPurchaseFailed
			, Action<bool> onRestored)
		{
			if (_instance == null) {
				_instance = new MFUnityIAP();
			}
			// Later calls overwrite these fields, so only the latest caller receives store events.
			_instance._data = data;
			_instance._onInitialized = onInitialized;
			_instance._onInitializeFailed = onInitializeFailed;
			_instance._onPurchased = onPurchased;
			_instance._onPurchaseFailed = onPurchaseFailed;
			_instance._onRestored = onRestored;
			return _instance;
		}

		public bool IsInitialized()
		{
			return _controller != null && _extensions != null;
		}

		public void InitializePurchasing()
		{
			// Returns early once the controller and extensions are stored, so a later call does
			// nothing.
			if (IsInitialized()) {
				return;
			}
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			builder.Configure<IGooglePlayConfiguration>().SetPublicKey(_data.googlePlayPublicKey);
			foreach (var item in _data.items) {
				builder.AddProduct(item.productId, item.type, new IDs {
					{ item.appleId, AppleAppStore.Name },
					{ item.googleId, GooglePlay.Name },
				});
			}
			UnityPurchasing.Initialize(this, builder);
		}

		public void BuyProductID(string productId)
		{
			Product product = IsInitialized() ? _controller.products.WithID(productId) : null;
			if (product != null && product.availableToPurchase) {
				_controller.InitiatePurchase(product);
				return;
			}
			// Reached when the store is not initialized, leaving the product null, or when the
			// product cannot be bought. Both cases report ProductUnavailable.
			_onPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
		}

		public void RestorePurchases()
		{
			if (!IsInitialized()) {
				return;
			}
			// Uses the Apple extension; the callback receives whether the restore succeeded.
			_extensions.GetExtension<IAppleExtensions>().RestoreTransactions(_onRestored);
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			_controller = controller;
			_extensions = extensions;
			_onInitialized();
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			_onInitializeFailed(error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			_onPurchased(args);
			// Complete tells Unity IAP the purchase is finished, so it is not delivered again.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			_onPurchaseFailed(product, failureReason);
		}
	}
}
