/*
 * Builds a store catalog of one chip currency and seven chip packs bought through the app market,
 * and hands it to Soomla. It also passes Soomla's store events on through its own static events
 * and wraps inventory calls. The static catalog `assets` is filled by the Add* helpers, and
 * `Initialize` must run before the pack-ID getters return anything but null. The static events
 * fire only while an enabled instance of this component exists, because that instance subscribes
 * the forwarders to StoreEvents.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class SC_InAppPurchaseKit : MonoBehaviour {

	/// <summary>
	/// The product IDs are set only in Initialize, by adding a suffix to the bundle. For example,
	/// bundle "a.b" gives "a.b.pack_50k". Until then every getter below returns null.
	/// </summary>
	private static string PACK_PRODUCT_ID_50;
	private static string PACK_PRODUCT_ID_225;
	private static string PACK_PRODUCT_ID_675;
	private static string PACK_PRODUCT_ID_1500;
	private static string PACK_PRODUCT_ID_5K;
	private static string PACK_PRODUCT_ID_25K;
	private static string PACK_PRODUCT_ID_100K;

	private SC_GuiManager sc_GuiManager;

	/// <summary>
	/// This is the shared catalog. The Add* methods grow its arrays one element at a time, and
	/// Initialize passes it to SoomlaStore. Being static, it keeps its entries across scenes and
	/// across repeated Initialize calls.
	/// </summary>
	private static StoreAssets assets = new StoreAssets();

	/// <summary>
	/// This value picks the purchase object in the Add* methods. WithMarket charges a real-money
	/// market price, and WithVirtualItem charges an amount of an in-game item.
	/// </summary>
	public enum PurchaseType {
		WithMarket = 0,
		WithVirtualItem = 1
	}

	/// <summary>
	/// These delegates copy the StoreEvents handler signatures, so each forwarder can pass its
	/// arguments on unchanged.
	/// </summary>
	public delegate void MarketPurchaseHandler(PurchasableVirtualItem pvi, string purchaseToken, string payload);
	public delegate void MarketRefund(PurchasableVirtualItem pvi);
	public delegate void ItemPurchased(PurchasableVirtualItem pvi, string payload);
	public delegate void GoodEquipped(EquippableVG good);
	public delegate void GoodUnEquipped(EquippableVG good);
	public delegate void GoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade);
	public delegate void BillingSupported();
	public delegate void BillingNotSupported();
	public delegate void MarketPurchaseStarted(PurchasableVirtualItem pvi);
	public delegate void ItemPurchaseStarted(PurchasableVirtualItem pvi);
	public delegate void MarketPurchaseCancelled(PurchasableVirtualItem pvi);
	public delegate void UnexpectedErrorInStore(string message);
	public delegate void CurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded);
	public delegate void GoodBalanceChanged(VirtualGood good, int balance, int amountAdded);
	public delegate void RestoreTransactionsStarted();
	public delegate void RestoreTransactionsFinished(bool success);
	public delegate void SoomlaStoreInitialized();
	public delegate void IabServiceStarted();
	public delegate void IabServiceStopped();

	/// <summary>
	/// Subscribers to these static events hear about store activity only while some instance is
	/// enabled. Every enabled instance adds its own forwarders, so two enabled instances would
	/// raise each event twice for every store event.
	/// </summary>
	public static event MarketPurchaseHandler onMarketPurchase;
	public static event MarketRefund onMarketRefund;
	public static event ItemPurchased onItemPurchased;
	public static event GoodEquipped onGoodEquipped;
	public static event GoodUnEquipped onGoodUnEquipped;
	public static event GoodUpgrade onGoodUpgrade;
	public static event BillingSupported onBillingSupported;
	public static event BillingNotSupported onBillingNotSupported;
	public static event MarketPurchaseStarted onMarketPurchaseStarted;
	public static event ItemPurchaseStarted onItemPurchaseStarted;
	public static event MarketPurchaseCancelled onMarketPurchaseCancelled;
	public static event UnexpectedErrorInStore onUnexpectedErrorInStore;
	public static event CurrencyBalanceChanged onCurrencyBalanceChanged;
	public static event GoodBalanceChanged onGoodBalanceChanged;
	public static event RestoreTransactionsStarted onRestoreTransactionsStarted;
	public static event RestoreTransactionsFinished onRestoreTransactionsFinished;
	public static event SoomlaStoreInitialized onSoomlaStoreInitialized;
	public static event IabServiceStarted onIabServiceStarted;
	public static event IabServiceStopped onIabServiceStopped;

	//=======================================================
	void OnEnable()
	{
		// Each instance method is attached to the matching StoreEvents event. OnGoodUnEquipped is
		// paired with the method spelled OnGoodUnequipped.
		Debug.Log("SC_InAppPurchaseKit OnEnable()");
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnMarketRefund += OnMarketRefund;
		StoreEvents.OnItemPurchased += OnItemPurchased;
		StoreEvents.OnGoodEquipped += OnGoodEquipped;
		StoreEvents.OnGoodUnEquipped += OnGoodUnequipped;
		StoreEvents.OnGoodUpgrade += OnGoodUpgrade;
		StoreEvents.OnBillingSupported += OnBillingSupported;
		StoreEvents.OnBillingNotSupported += OnBillingNotSupported;
		StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
		StoreEvents.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += OnGoodBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		StoreEvents.OnIabServiceStarted += OnIabServiceStarted;
		StoreEvents.OnIabServiceStopped += OnIabServiceStopped;
	}
	
	void OnDisable()
	{
		// This detaches exactly what OnEnable attached. Without it the static StoreEvents would
		// keep a reference to a disabled or destroyed component and keep calling it.
		StoreEvents.OnMarketPurchase -= OnMarketPurchase;
		StoreEvents.OnMarketRefund -= OnMarketRefund;
		StoreEvents.OnItemPurchased -= OnItemPurchased;
		StoreEvents.OnGoodEquipped -= OnGoodEquipped;
		StoreEvents.OnGoodUnEquipped -= OnGoodUnequipped;
		StoreEvents.OnGoodUpgrade -= OnGoodUpgrade;
		StoreEvents.OnBillingSupported -= OnBillingSupported;
		StoreEvents.OnBillingNotSupported -= OnBillingNotSupported;
		StoreEvents.OnMarketPurchaseStarted -= OnMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted -= OnItemPurchaseStarted;
		StoreEvents.OnUnexpectedErrorInStore -= OnUnexpectedErrorInStore;
		StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged -= OnGoodBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted -= OnRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
		StoreEvents.OnIabServiceStarted -= OnIabServiceStarted;
		StoreEvents.OnIabServiceStopped -= OnIabServiceStopped;
	}
	

	//=======================================================
	public static void Initialize(string gameBundle)
	{
		// This ID ties the catalog together: the currency is registered under it, and every pack
		// names it as the currency it grants.
		string currencyName = "currency_chips";

		//Product ID FOR PURCHASE ON APP OR PLAY STORE
		PACK_PRODUCT_ID_50 = gameBundle+".pack_50k";
		// The store must list products under exactly these strings. The number of chips a pack
		// grants comes from the amount argument below, not from the suffix.
		PACK_PRODUCT_ID_225 = gameBundle+".pack_225k";
		PACK_PRODUCT_ID_675 = gameBundle+".pack_675k";
		PACK_PRODUCT_ID_1500 = gameBundle+".pack_1.5m";
		PACK_PRODUCT_ID_5K = gameBundle+".pack_5m";
		PACK_PRODUCT_ID_25K = gameBundle+".pack_25m";
		PACK_PRODUCT_ID_100K = gameBundle+".pack_100m";

		// The currency is added before the packs that refer to its ID.
		AddVirtualCurrency ("Chips", "desc", currencyName);
		// For example, this pack grants 50 units of currency_chips for a market price of 0.99.
		AddVirtualCurrencyPack ("50 Chips", "50 in game chips", PACK_PRODUCT_ID_50, 50, currencyName, 0.99f, PurchaseType.WithMarket);
		AddVirtualCurrencyPack ("225 Chips", "225 in game chips", PACK_PRODUCT_ID_225, 225, currencyName, 2.69f, PurchaseType.WithMarket);
		AddVirtualCurrencyPack ("675 Chips", "675 in game chips", PACK_PRODUCT_ID_675, 675, currencyName, 5.49f, PurchaseType.WithMarket);
		AddVirtualCurrencyPack ("1500 Chips", "1500 in game chips", PACK_PRODUCT_ID_1500, 1500, currencyName, 12.99f, PurchaseType.WithMarket);
		AddVirtualCurrencyPack ("5k Chips", "5k in game chips", PACK_PRODUCT_ID_5K, 5000, currencyName, 23.99f, PurchaseType.WithMarket);
		AddVirtualCurrencyPack ("25k Chips", "25k in game chips", PACK_PRODUCT_ID_25K, 25000, currencyName, 38.99f, PurchaseType.WithMarket);
		AddVirtualCurrencyPack ("100k Chips", "100k in game chips", PACK_PRODUCT_ID_100K, 100000, currencyName, 84.99f, PurchaseType.WithMarket);

		// This runs last, so the catalog handed over already holds the currency and all seven
		// packs. Calling Initialize a second time appends to the same static arrays again, leaving
		// two currencies with the same ID and fourteen packs.
		SoomlaStore.Initialize (assets);

	}

	//=======================================================
	public static string Get50Pack()
	{
		// Returns null if Initialize has not run.
		return PACK_PRODUCT_ID_50;
	}
	//=======================================================
	public static string Get225Pack()
	{
		return PACK_PRODUCT_ID_225;
	}
	//=======================================================
	public static string Get675Pack()
	{
		return PACK_PRODUCT_ID_675;
	}
	//=======================================================
	public static string Get1500Pack()
	{
		return PACK_PRODUCT_ID_1500;
	}
	//=======================================================
	public static string Get5KPack()
	{
		return PACK_PRODUCT_ID_5K;
	}
	//=======================================================
	public static string Get25KPack()
	{
		return PACK_PRODUCT_ID_25K;
	}
	//=======================================================
	public static string Get100KPack()
	{
		return PACK_PRODUCT_ID_100K;
	}

	public static void BuyItem(string itemId)
	{
		try {
			// Any exception is only logged. The caller gets no return value, so it learns the
			// outcome through the relayed purchase events.
			StoreInventory.BuyItem(itemId);
		} catch(System.Exception ex) {
			Debug.Log("SOOMLA/UNITY Error: " + ex.Message);
		}
	}

	public static void GiveItem(string itemId, int amount)
	{
		try {
			// Only VirtualItemNotFoundException is caught here, unlike BuyItem. Any other
			// exception reaches the caller.
			StoreInventory.GiveItem (itemId, amount);
		} catch (VirtualItemNotFoundException ex) {
			Debug.Log ("SOOMLA VirtualItemNotFoundException" + ex.Message);
		}
	}

	public static void TakeItem(string itemId, int amount)
	{
		try {
			// Uses the same handling as GiveItem. Only a missing item ID is swallowed and logged.
			StoreInventory.TakeItem (itemId, amount);
		} catch (VirtualItemNotFoundException ex) {
			Debug.Log ("SOOMLA VirtualItemNotFoundException" + ex.Message);
		}
	}

	public static System.Collections.Generic.List<VirtualCurrency> GetVirtualCurrencies()
	{
		// This and the next two getters pass straight through to StoreInfo, with no error
		// handling.
		return StoreInfo.GetVirtualCurrencies ();
	}

	public static System.Collections.Generic.List<VirtualGood> GetVirtualGoods()
	{
		return StoreInfo.GetVirtualGoods ();
	}

	public static System.Collections.Generic.List<VirtualCurrencyPack> GetVirtualCurrencyPacks()
	{
		return StoreInfo.GetVirtualCurrencyPacks ();
	}

	public static int GetItemBalance(string itemId)
	{
		// Has no try/catch, so a lookup error from StoreInventory reaches the caller.
		return StoreInventory.GetItemBalance (itemId);
	}

	public static int FindVirtualCurrencyPack(string itemId)
	{
		// A linear search that returns the index in StoreInfo's pack list, or -1 once every entry
		// has been checked without a match. It calls GetVirtualCurrencyPacks twice per step. A
		// null itemId throws on Equals, but only when the list is not empty.
		for (int i = 0; i < GetVirtualCurrencyPacks().Count; i++) {	
				if (itemId.Equals (GetVirtualCurrencyPacks() [i].ItemId)) {
						return i;
				}
		}
		return -1;
	}

	//=======================================================
	public void OnMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, string payload){
		// Each forwarder follows this pattern. The null check skips the call when nobody has
		// subscribed, and an exception thrown by a subscriber travels back into the StoreEvents
		// raise.
		if(onMarketPurchase!=null)
			onMarketPurchase(pvi, purchaseToken, payload);
	}
	
	public void OnMarketRefund(PurchasableVirtualItem pvi){
		if(onMarketRefund!=null)
			onMarketRefund(pvi);
	}
	
	//=======================================================
	public void OnItemPurchased(PurchasableVirtualItem pvi, string payload){
		if(onItemPurchased!=null)
			onItemPurchased(pvi, payload);
	}
	
	//=======================================================
	public void OnGoodEquipped(EquippableVG good){
		if(onGoodEquipped!=null)
			onGoodEquipped(good);
	}
	
	public void OnGoodUnequipped(EquippableVG good){
		if(onGoodUnEquipped!=null)
			onGoodUnEquipped(good);
	}

	//=======================================================
	public void OnGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade){
		if(onGoodUpgrade!=null)
			onGoodUpgrade(good, currentUpgrade);
	}
	
	//=======================================================
	public void OnBillingSupported(){
		if(onBillingSupported!=null)
			onBillingSupported();
	}
	
	public void OnBillingNotSupported(){
		if(onBillingNotSupported!=null)
			onBillingNotSupported();
	}
	
	
	public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi){
		if(onMarketPurchaseStarted!=null)
			onMarketPurchaseStarted(pvi);
	}
	
	public void OnItemPurchaseStarted(PurchasableVirtualItem pvi){
		if(onItemPurchaseStarted!=null)
			onItemPurchaseStarted(pvi);
	}
	
	public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi){
		if(onMarketPurchaseCancelled!=null)
			onMarketPurchaseCancelled(pvi);
	}
	
	//=======================================================
	public void OnUnexpectedErrorInStore(string message){
		if(onUnexpectedErrorInStore!=null)
			onUnexpectedErrorInStore(message);
	}
	
	//=======================================================
	public void OnCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded){
		// Balance and amountAdded are passed on unchanged. For example, buying the 50 pack with a
		// balance of 100 gives a balance of 150 and an amountAdded of 50.
		if(onCurrencyBalanceChanged!=null)
			onCurrencyBalanceChanged(virtualCurrency, balance, amountAdded);
	}
	
	public void OnGoodBalanceChanged(VirtualGood good, int balance, int amountAdded){
		if(onGoodBalanceChanged!=null)
			onGoodBalanceChanged(good, balance, amountAdded);
	}
	
	//=======================================================
	public void OnRestoreTransactionsStarted(){
		if(onRestoreTransactionsStarted!=null)
			onRestoreTransactionsStarted();
	}
	
	public void OnRestoreTransactionsFinished(bool success){
		if(onRestoreTransactionsFinished!=null)
			onRestoreTransactionsFinished(success);
	}
	
	public void OnSoomlaStoreInitialized(){
		if(onSoomlaStoreInitialized!=null)
			onSoomlaStoreInitialized();
	}
	
	public void OnIabServiceStarted(){
		if(onIabServiceStarted!=null)
			onIabServiceStarted();
	}
	public void OnIabServiceStopped(){
		if(onIabServiceStopped!=null)
			onIabServiceStopped();
	}

	//=======================================================
	public static void AddVirtualCurrency(string currencyName, string description, string currencyId)
	{
		// Array.Resize makes a new array one element longer and copies the old entries into it.
		// The new currency goes in the last slot, and the field is pointed at the new array.
		// Nothing checks for a duplicate ID.
		VirtualCurrency currency = new VirtualCurrency(currencyName, description, currencyId);
		VirtualCurrency[] currencies = assets.VirtualCurrencies;
		System.Array.Resize(ref currencies, currencies.Length + 1);
		currencies[currencies.Length - 1] = currency;
		assets.VirtualCurrencies = currencies;
	}

	public static void AddVirtualCurrencyPack(string mName, string mDescription, string mItemId, int mCurrencyAmount, string mCurrencyItemId, float packPrice, PurchaseType purchaseType)
	{
		VirtualCurrencyPack pack;
		if (purchaseType == PurchaseType.WithMarket) {
			// For a market purchase, the pack's item ID doubles as its store product ID, and the
			// price is used as a float.
			pack = new VirtualCurrencyPack(mName, mDescription, mItemId, mCurrencyAmount, mCurrencyItemId, new PurchaseWithMarket(mItemId, packPrice));
		} else {
			// Casting to int truncates toward zero, so a price of 2.69 becomes 2 units.
			pack = new VirtualCurrencyPack(mName, mDescription, mItemId, mCurrencyAmount, mCurrencyItemId, new PurchaseWithVirtualItem(mItemId, (int)packPrice));
		}
		VirtualCurrencyPack[] packs = assets.VirtualCurrencyPacks;
		System.Array.Resize(ref packs, packs.Length + 1);
		packs[packs.Length - 1] = pack;
		assets.VirtualCurrencyPacks = packs;
	}

	public static void AddVirtualGood(string mName, string mDescription, string mItemId, float price, PurchaseType purchaseType)
	{
		VirtualGood good;
		if (purchaseType == PurchaseType.WithMarket) {
			// Goods added this way are always created as SingleUseVG, whichever purchase type is
			// chosen.
			good = new SingleUseVG(mName, mDescription, mItemId, new PurchaseWithMarket(mItemId, price));
		} else {
			// The float price is truncated toward zero here, just as for packs.
			good = new SingleUseVG(mName, mDescription, mItemId, new PurchaseWithVirtualItem(mItemId, (int)price));
		}
		VirtualGood[] goods = assets.VirtualGoods;
		System.Array.Resize(ref goods, goods.Length + 1);
		goods[goods.Length - 1] = good;
		assets.VirtualGoods = goods;
	}

	public static void AddVirtualCategory(string name, List<string> goodsItemIds)
	{
		// The category only stores the item IDs. Nothing here checks that goods with those IDs
		// were added.
		VirtualCategory category = new VirtualCategory(name, goodsItemIds);
		VirtualCategory[] categories = assets.VirtualCategories;
		System.Array.Resize(ref categories, categories.Length + 1);
		categories[categories.Length - 1] = category;
		assets.VirtualCategories = categories;
	}

	public static void AddNonConsumableItem(string mName, string mDescription, string mItemId, float price, PurchaseType purchaseType)
	{
		NonConsumableItem item;
		if (purchaseType == PurchaseType.WithMarket) {
			// This uses the same market-or-virtual choice and price truncation as AddVirtualGood,
			// but it builds a NonConsumableItem.
			item = new NonConsumableItem(mName, mDescription, mItemId, new PurchaseWithMarket(mItemId, price));
		} else {
			item = new NonConsumableItem(mName, mDescription, mItemId, new PurchaseWithVirtualItem(mItemId, (int)price));
		}
		NonConsumableItem[] items = assets.NonConsumableItems;
		System.Array.Resize(ref items, items.Length + 1);
		items[items.Length - 1] = item;
		assets.NonConsumableItems = items;
	}

	//=======================================================
	public class StoreAssets : IStoreAssets {
		
		/// <summary>
		/// The arrays start empty rather than null because the Add* methods read Length before
		/// resizing, and that would throw on null.
		/// </summary>
		public VirtualCurrency[] VirtualCurrencies = new VirtualCurrency[]{};
		public VirtualCurrencyPack[] VirtualCurrencyPacks = new VirtualCurrencyPack[]{};
		public VirtualGood[] VirtualGoods = new VirtualGood[]{};
		public VirtualCategory[] VirtualCategories = new VirtualCategory[]{};
		public NonConsumableItem[] NonConsumableItems = new NonConsumableItem[]{};
		
		public int GetVersion () {
			// The version is fixed at 0.
			return 0;
		}
		
		public VirtualCurrency[] GetCurrencies() {
			// This and the other getters return the live arrays, not copies. A later Add* call
			// swaps in a new array, so a reference obtained earlier does not see it.
			return VirtualCurrencies;
		}
		
		public VirtualCurrencyPack[] GetCurrencyPacks(){
			return VirtualCurrencyPacks;
		}
		
		public VirtualGood[] GetGoods(){
			return VirtualGoods;
		}
		
		public VirtualCategory[] GetCategories(){
			return VirtualCategories;
		}

		public NonConsumableItem[] GetNonConsumableItems(){
			return NonConsumableItems;
		}
	}
	
}
