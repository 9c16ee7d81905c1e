// Stand-in for Unity IAP, UnityEngine.Purchasing: the store listener and controller, products,
// the configuration builder and UnityPurchasing.Initialize. No store and no network: Initialize
// hands the listener a controller holding the products it was configured with, and every
// purchase is answered as failed (PaymentDeclined), unpaid. Nothing here calls ProcessPurchase;
// a test that pays does so itself, through the listener's public ProcessPurchase with a
// PurchaseEventArgs made from one of the controller's products.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public enum InitializationFailureReason
	{
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = id;
			this.type = type;
		}

		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	// The store gives no prices here: the price is 0 and the currency unknown.
	public class ProductMetadata
	{
		public decimal localizedPrice { get; private set; }
		public string isoCurrencyCode { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			this.metadata = new ProductMetadata();
			this.availableToPurchase = true;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
	}

	public class ProductCollection
	{
		private Product[] m_Products;

		internal ProductCollection(Product[] products)
		{
			m_Products = products;
		}

		public Product[] all
		{
			get { return m_Products; }
		}

		public Product WithID(string id)
		{
			return Array.Find(m_Products, p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public class StandardPurchasingModule
	{
		private static StandardPurchasingModule m_Instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return m_Instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal List<ProductDefinition> m_Products = new List<ProductDefinition>();

		private ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			m_Products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Product[] l_Products = builder.m_Products.ConvertAll(d => new Product(d)).ToArray();
			StoreController l_Controller = new StoreController(listener, new ProductCollection(l_Products));
			listener.OnInitialized(l_Controller, l_Controller);
		}
	}

	internal class StoreController : IStoreController, IExtensionProvider
	{
		private IStoreListener m_Listener;
		private ProductCollection m_Products;

		internal StoreController(IStoreListener listener, ProductCollection products)
		{
			m_Listener = listener;
			m_Products = products;
		}

		public ProductCollection products
		{
			get { return m_Products; }
		}

		public void InitiatePurchase(Product product)
		{
			Debug.Log("[Purchasing] purchase of " + product.definition.id + " declined: no payment is taken here");
			m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		// The Android store has no extensions the game asks for.
		public T GetExtension<T>()
		{
			return default(T);
		}
	}
}
