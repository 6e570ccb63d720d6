// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid — purchases fail, restore finds nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	public enum InitializationFailureReason { }
	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, DuplicateTransaction }
	public enum PurchaseProcessingResult { Complete }

	public class ProductDefinition
	{
		public string id { get; }
		internal ProductDefinition(string id) { this.id = id; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		/// <summary>
		/// This is fixed at true in this stub, unlike Unity IAP, where it reflects the product data
		/// the store returns.
		/// </summary>
		public bool availableToPurchase => true;
		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider { T GetExtension<T>(); }
	public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
	public interface IGooglePlayConfiguration { void SetPublicKey(string key); }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	// Store-specific product ids: the unpaid store has no store to pass them to.
	public class IDs : IEnumerable
	{
		public void Add(string id, params string[] stores) { }
		IEnumerator IEnumerable.GetEnumerator() { yield break; }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) { products.Add(new ProductDefinition(id)); return this; }
		public T Configure<T>() { return (T)(object)this; }
		void IGooglePlayConfiguration.SetPublicKey(string key) { }
	}

	public static class UnityPurchasing
	{
		// Only a test's own call puts a product id here: the store then reports one purchase of it.
		public static readonly HashSet<string> TestPurchases = new HashSet<string>();

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener);
			foreach (var d in builder.products) store.products.all.Add(new Product(d));
			// Initialization finishes synchronously inside Initialize in this stub, unlike Unity
			// IAP, which calls OnInitialized later, once the store has answered.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; } = new ProductCollection();
			public Store(IStoreListener listener) { this.listener = listener; }
			public void InitiatePurchase(Product product)
			{
				// The listener is called synchronously inside InitiatePurchase, unlike Unity IAP,
				// which answers after the platform's purchase flow.
				if (TestPurchases.Remove(product.definition.id)) listener.ProcessPurchase(new PurchaseEventArgs(product));
				else listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
			}
			public T GetExtension<T>() { return (T)(object)this; }
			public void RestoreTransactions(Action<bool> callback) { callback(true); }
		}
	}
}
