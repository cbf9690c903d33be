// Stands in for Soomla Store (namespace Soomla.Store): the catalogue from an IStoreAssets, balances, virtual purchases, events; the market (billing) answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public class VirtualCategory
	{
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string itemId) : base("Virtual item was not found: " + itemId) { }
	}

	public class InsufficientFundsException : Exception
	{
		public InsufficientFundsException(string itemId) : base("Not enough " + itemId + " to buy this.") { }
	}

	public class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		internal int Balance { get { return KeyValueStorage.Get("balance." + ItemId); } }

		public virtual int Give(int amount, bool notify = true)
		{
			return ResetBalance(Balance + amount, notify);
		}

		public int ResetBalance(int balance, bool notify)
		{
			int old = Balance;
			balance = Mathf.Max(balance, 0);
			KeyValueStorage.Set("balance." + ItemId, balance);
			if (notify)
				StoreEvents.BalanceChanged(this, balance, balance - old);
			return balance;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchaseType
	{
		internal abstract void Buy(PurchasableVirtualItem item, string payload);
	}

	public class MarketItem
	{
		public string ProductId;
		public float Price;
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, float price)
		{
			MarketItem = new MarketItem { ProductId = productId, Price = price };
		}

		internal override void Buy(PurchasableVirtualItem item, string payload)
		{
			SoomlaStore.BuyMarketItem(item, payload);
		}
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		string targetItemId;
		int amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			this.targetItemId = targetItemId;
			this.amount = amount;
		}

		/// <summary>
		/// Here only the balance-changed events of the two Give calls are raised; Soomla also
		/// raises its item-purchase started and purchased events around such a purchase.
		/// </summary>
		internal override void Buy(PurchasableVirtualItem item, string payload)
		{
			VirtualItem target = StoreInfo.GetItemByItemId(targetItemId);
			if (target.Balance < amount)
				throw new InsufficientFundsException(targetItemId);
			target.Give(-amount);
			item.Give(1);
		}
	}

	public class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}

		public void Buy(string payload)
		{
			PurchaseType.Buy(this, payload);
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		int currencyAmount;
		string currencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			this.currencyAmount = currencyAmount;
			this.currencyItemId = currencyItemId;
		}

		// A pack is never held: giving it gives its currency.
		public override int Give(int amount, bool notify = true)
		{
			return StoreInfo.GetItemByItemId(currencyItemId).Give(amount * currencyAmount, notify);
		}
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	/// <summary>
	/// Giving adds to the balance like any other good in this stub, so it can go above one;
	/// Soomla's LifetimeVG keeps its balance at one at most.
	/// </summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public static class StoreInfo
	{
		static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

		internal static bool Filled { get { return items.Count > 0; } }

		internal static void SetStoreAssets(IStoreAssets assets)
		{
			foreach (VirtualItem item in assets.GetCurrencies()) items[item.ItemId] = item;
			foreach (VirtualItem item in assets.GetGoods()) items[item.ItemId] = item;
			foreach (VirtualItem item in assets.GetCurrencyPacks()) items[item.ItemId] = item;
		}

		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			if (itemId == null || !items.TryGetValue(itemId, out item))
				throw new VirtualItemNotFoundException(itemId);
			return item;
		}
	}

	public static class StoreInventory
	{
		public static int GetItemBalance(string itemId)
		{
			return StoreInfo.GetItemByItemId(itemId).Balance;
		}

		public static void GiveItem(string itemId, int amount)
		{
			StoreInfo.GetItemByItemId(itemId).Give(amount);
		}

		public static void TakeItem(string itemId, int amount)
		{
			StoreInfo.GetItemByItemId(itemId).Give(-amount);
		}
	}

	public static class StoreEvents
	{
		public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static event Action<PurchasableVirtualItem, string> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;

		internal static void BalanceChanged(VirtualItem item, int balance, int added)
		{
			if (item is VirtualCurrency && OnCurrencyBalanceChanged != null)
				OnCurrencyBalanceChanged((VirtualCurrency)item, balance, added);
			else if (item is VirtualGood && OnGoodBalanceChanged != null)
				OnGoodBalanceChanged((VirtualGood)item, balance, added);
		}

		internal static void MarketAnswered(PurchasableVirtualItem item, string payload, bool paid)
		{
			if (paid && OnMarketPurchase != null)
				OnMarketPurchase(item, payload);
			else if (!paid && OnMarketPurchaseCancelled != null)
				OnMarketPurchaseCancelled(item);
		}
	}

	public static class SoomlaStore
	{
		static bool payNext;

		/// Fills the catalogue once per process (the asset builds its lists once); later calls keep it.
		public static void Initialize(IStoreAssets storeAssets)
		{
			if (!StoreInfo.Filled)
				StoreInfo.SetStoreAssets(storeAssets);
		}

		/// Test hook: billing answers unpaid; a test calls this to have the next market purchase paid.
		public static void PayNextMarketPurchase()
		{
			payNext = true;
		}

		// The market answers on the next frame, as a billing service answers after its own dialog.
		internal static void BuyMarketItem(PurchasableVirtualItem item, string payload)
		{
			bool paid = payNext;
			payNext = false;
			Action answer = null;
			answer = () =>
			{
				Engine.OnFrame -= answer;
				if (paid)
					item.Give(1);
				StoreEvents.MarketAnswered(item, payload, paid);
			};
			Engine.OnFrame += answer;
		}
	}
}
