// Stand-in for the Soomla store (Soomla.Store): the catalogue comes from the game's IStoreAssets, balances are kept
// in-process, and the market (billing) answers unpaid: a market purchase raises OnMarketPurchaseStarted, then
// OnMarketPurchaseCancelled. Only a test's own call may set SoomlaStore.MarketAnswersPaid = true (false by default;
// never set by host or game code); the market then answers paid: OnMarketPurchase, the balance change, OnItemPurchased.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
    public abstract class VirtualItem
    {
        public string Name, Description, ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public abstract class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;
        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
    }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;
        public PurchaseWithVirtualItem(string targetItemId, int amount) { TargetItemId = targetItemId; Amount = amount; }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId) { PurchaseType = purchaseType; }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public class EquippableVG : VirtualGood
    {
        public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public class UpgradeVG : VirtualGood
    {
        public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public class NonConsumableItem : PurchasableVirtualItem
    {
        public NonConsumableItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;
        public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
    }

    /// <summary>
    /// Unlike Soomla's IStoreAssets, this interface asks the game for neither a version number nor
    /// categories.
    /// </summary>
    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualGood[] GetGoods();
        NonConsumableItem[] GetNonConsumableItems();
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string itemId) : base("No virtual item with id " + itemId) { }
    }

    public class InsufficientFundsException : Exception
    {
        public InsufficientFundsException(string itemId) : base("Not enough " + itemId) { }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, string> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketRefund, OnMarketPurchaseStarted, OnItemPurchaseStarted, OnMarketPurchaseCancelled;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static Action<EquippableVG> OnGoodEquipped, OnGoodUnEquipped;
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static Action OnBillingSupported, OnBillingNotSupported, OnRestoreTransactionsStarted, OnSoomlaStoreInitialized, OnIabServiceStarted, OnIabServiceStopped;
        public static Action<string> OnUnexpectedErrorInStore;
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static Action<bool> OnRestoreTransactionsFinished;
    }

    public static class SoomlaStore
    {
        /// <summary>Set only by a test's own call: the market then answers paid. False by default.</summary>
        public static bool MarketAnswersPaid;

        public static void Initialize(IStoreAssets assets)
        {
            StoreInfo.SetStoreAssets(assets);
            if (StoreEvents.OnSoomlaStoreInitialized != null) StoreEvents.OnSoomlaStoreInitialized();
        }
    }

    public static class StoreInfo
    {
        static List<VirtualCurrency> currencies = new List<VirtualCurrency>();
        static List<VirtualCurrencyPack> packs = new List<VirtualCurrencyPack>();
        static List<VirtualGood> goods = new List<VirtualGood>();
        static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

        internal static void SetStoreAssets(IStoreAssets assets)
        {
            currencies = assets.GetCurrencies().ToList();
            packs = assets.GetCurrencyPacks().ToList();
            goods = assets.GetGoods().ToList();
            items = new Dictionary<string, VirtualItem>();
            foreach (VirtualItem i in currencies.Cast<VirtualItem>().Concat(packs).Concat(goods).Concat(assets.GetNonConsumableItems()))
                items[i.ItemId] = i;
        }

        public static VirtualItem GetItemByItemId(string itemId)
        {
            VirtualItem item;
            if (itemId == null || !items.TryGetValue(itemId, out item)) throw new VirtualItemNotFoundException(itemId);
            return item;
        }

        public static List<VirtualCurrency> GetVirtualCurrencies() { return currencies; }

        public static List<VirtualCurrencyPack> GetVirtualCurrencyPacks() { return packs; }

        public static List<VirtualGood> GetVirtualGoods() { return goods; }
    }

    public static class StoreInventory
    {
        /// <summary>
        /// Balances live only in this dictionary for the life of the process, so each run starts
        /// every item at 0. Soomla itself keeps balances in the device's storage across launches.
        /// </summary>
        static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        /// <summary>
        /// There is no overload taking a payload, so OnItemPurchased always receives an empty
        /// payload here. Soomla's BuyItem also has a form that takes one.
        /// </summary>
        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem pvi = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
            if (pvi == null) throw new VirtualItemNotFoundException(itemId);
            PurchaseWithVirtualItem withItem = pvi.PurchaseType as PurchaseWithVirtualItem;
            if (withItem != null)
            {
                if (StoreEvents.OnItemPurchaseStarted != null) StoreEvents.OnItemPurchaseStarted(pvi);
                if (GetItemBalance(withItem.TargetItemId) < withItem.Amount) throw new InsufficientFundsException(withItem.TargetItemId);
                TakeItem(withItem.TargetItemId, withItem.Amount);
            }
            else
            {
                if (StoreEvents.OnMarketPurchaseStarted != null) StoreEvents.OnMarketPurchaseStarted(pvi);
                if (!SoomlaStore.MarketAnswersPaid)
                {
                    // The cancellation comes at once, inside this same BuyItem call, and no
                    // balance changes. In Soomla a market purchase returns before the platform's
                    // billing answer, which arrives later as an event.
                    if (StoreEvents.OnMarketPurchaseCancelled != null) StoreEvents.OnMarketPurchaseCancelled(pvi);
                    return;
                }
                // When MarketAnswersPaid is set, the purchase token is a fresh random id. The item
                // is granted within this same call, with no platform billing step in between.
                if (StoreEvents.OnMarketPurchase != null) StoreEvents.OnMarketPurchase(pvi, Guid.NewGuid().ToString("N"), "");
            }
            GiveItem(itemId, 1);
            if (StoreEvents.OnItemPurchased != null) StoreEvents.OnItemPurchased(pvi, "");
        }

        public static void GiveItem(string itemId, int amount) { Change(StoreInfo.GetItemByItemId(itemId), amount); }

        public static void TakeItem(string itemId, int amount) { Change(StoreInfo.GetItemByItemId(itemId), -amount); }

        public static int GetItemBalance(string itemId)
        {
            int balance;
            balances.TryGetValue(StoreInfo.GetItemByItemId(itemId).ItemId, out balance);
            return balance;
        }

        /// <summary>A pack changes its currency's balance by its amount; the balance never goes below 0.</summary>
        static void Change(VirtualItem item, int amount)
        {
            VirtualCurrencyPack pack = item as VirtualCurrencyPack;
            if (pack != null)
            {
                Change(StoreInfo.GetItemByItemId(pack.CurrencyItemId), amount * pack.CurrencyAmount);
                return;
            }
            int balance = balances[item.ItemId] = Math.Max(0, GetItemBalance(item.ItemId) + amount);
            if (item is VirtualCurrency && StoreEvents.OnCurrencyBalanceChanged != null)
                StoreEvents.OnCurrencyBalanceChanged((VirtualCurrency)item, balance, amount);
            if (item is VirtualGood && StoreEvents.OnGoodBalanceChanged != null)
                StoreEvents.OnGoodBalanceChanged((VirtualGood)item, balance, amount);
        }
    }
}
