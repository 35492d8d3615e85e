/*
 * Builds and switches the tabbed shop screen, with powerup, consumable, character, costume, coins
 * and gems pages, each filled with cards made from one prefab. Start localizes the item configs,
 * fills every page except gems, and hooks each tab button to a handler. Those handlers and the
 * public Show methods record a fallback page and the selected tab, then call ShowPage, which keeps
 * one page active and hands it to the draggable controller. The gems page relies on the IAP
 * product list: ShowGemsPage starts the request, and the success or failure callbacks registered
 * in Awake rebuild the page or fall back. OnEnable brings counts, characters and, when needed,
 * gems up to date each time the shop is shown.
 */
using UnityEngine;

using System.Collections.Generic;

using Garlalor;
using Garlalor.WarriorMonk;
using WarriorMonk = Garlalor.WarriorMonk;

public class ShopContent : MonoBehaviour {
	public struct ShopCardItemPair 
	{
		public ShopItemCard card;
		public object config;
		public System.Action<ShopItemCard, object> OnShopItemChanged;
	}
	
	[SerializeField] private DraggableElement _draggableElement;
	[SerializeField] private ShopTabButton _powerupButton;
	[SerializeField] private Element2D _powerupPage;
	[SerializeField] private ShopTabButton _consumableButton;
	[SerializeField] private Element2D _consumablePage;
	[SerializeField] private ShopTabButton _characterButton;
	[SerializeField] private Element2D _characterPage;
	[SerializeField] private ShopTabButton _costumButton;
	[SerializeField] private Element2D _costumPage;
	[SerializeField] private ShopTabButton _coinsButton;
	[SerializeField] private Element2D _coinsPage;
	[SerializeField] private ShopTabButton _gemsButton;
	[SerializeField] private Element2D _gemsPage;
	
	[SerializeField] private GameObject _shopItemCardPrefab;
	[SerializeField] private UIScreenConfig _screenConfig;
	
	/// <summary>
	/// The one page currently active; ShowPage compares against it to decide whether anything needs
	/// hiding or activating.
	/// </summary>
	private Element2D _curShownPage;
	/// <summary>
	/// Page and tab that BackToOriginalPage returns to when the gems page cannot load. The gems
	/// path never sets them, so they keep the last non-gems page chosen.
	/// </summary>
	private Element2D _originalPage;
	private ShopTabButton _originalButton;
	/// <summary>
	/// Set at the end of Start. It lets the Show methods call Start themselves before Unity does,
	/// and stops a later Start from subscribing the tab handlers a second time.
	/// </summary>
	private bool _isShopInited = false;
	/// <summary>
	/// True once the gems page has been built from a loaded product list, so OnEnable does not
	/// rebuild it again.
	/// </summary>
	private bool _isIAPDataInited = false;
	
	public Dictionary<string, ShopCardItemPair> NonConsumableData = new Dictionary<string, ShopCardItemPair>();
	
	public void ShowGemsPage() {
		if(!_isShopInited) {
			Start();
		}
		// Selection is only changed when it differs, so reopening the tab that is already selected
		// does nothing to the selection.
		if(ShopTabButton.CurrentSelection != _gemsButton) {
			ShopTabButton.SetCurrentSelection(_gemsButton);
		}
		ShowPage(_gemsPage);
		// GetProductList needs this to be execute once every launch.
		if(!Iap.Delegate.IsProductListLoaded) {
			if(!Iap.Delegate.IsRequestingProduct) {
				if(Application.internetReachability == NetworkReachability.NotReachable) {
					MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_NETWORK_CHECK, LocalizedStrings.OK, BackToOriginalPage);
				} else {
					Iap.Delegate.StartProductListRequest();
					ShowLoadingActivityView("正在加载……");
				}
			} else {
				ShowLoadingActivityView("正在加载……");
			}
		}
	}
	
	public void ShowCoinsPage() {
		if(!_isShopInited) {
			Start();
		}
		if(ShopTabButton.CurrentSelection != _coinsButton) {
			ShopTabButton.SetCurrentSelection(_coinsButton);
		}
		ShowPage(_coinsPage);
	}
	
	public void ShowCharacterPage() {
		if(!_isShopInited) {
			Start();
		}
		// Unlike gems and coins, these pages become the fallback for BackToOriginalPage.
		SetOriginalPage(_characterPage, _characterButton);
		ShopTabButton.SetCurrentSelection(_characterButton);
		ShowPage(_characterPage);
	}
	
	public void ShowCostumesPage() {
		if(!_isShopInited) {
			Start();
		}
		SetOriginalPage(_costumPage, _costumButton);
		ShopTabButton.SetCurrentSelection(_costumButton);
		ShowPage(_costumPage);
	}
	
	public void ShowConsumablePage(bool goToRightmost = false) {
		if(!_isShopInited) {
			Start();
		}
		SetOriginalPage(_consumablePage, _consumableButton);
		ShopTabButton.SetCurrentSelection(_consumableButton);
		ShowPage(_consumablePage);
		// Lets callers open the consumable list scrolled to its last card rather than its start.
		if(goToRightmost) {
			_draggableElement.ResetAndJumpToEnd();
		}
	}
	
	public void Restore() {
	}

	public void RefreshPowerupPage() {
		// Each refresh first destroys the old cards, so calling it repeatedly never duplicates
		// cards. Only available powerups get a card.
		_powerupPage.DestroyAndClearAllChildren();
		WarriorMonk.IShopItemUIDelegate powerupUIDelegate = new WarriorMonk.PowerupItemUIDelegate();
		for(int i = 0; i < MonoSingleton<ItemManager>.Instance.Powerups.Count; i ++) {
			PowerupItemConfig itemConfig = MonoSingleton<ItemManager>.Instance.Powerups[i];
			if(itemConfig.IsAvailable) {
				GameObject shopItemCardGO = Instantiate(_shopItemCardPrefab) as GameObject;
				shopItemCardGO.name = LocalizedStrings.Get(itemConfig.Name);
				shopItemCardGO.transform.parent = _powerupPage.transform;
				shopItemCardGO.transform.localPosition = Vector3.zero;

				ShopItemCard card = shopItemCardGO.GetComponent<ShopItemCard>();
				card.Configure(powerupUIDelegate, itemConfig);
				_powerupPage.AddChildElement(shopItemCardGO.GetComponent<Element2D>());
			}
		}
		
		// we must rebuild element after add or remove any children element.
		_powerupPage.Rebuild();
		RefresPadUIConfig();
	}
	
	public void RefreshConsumablePage() {
		_consumablePage.DestroyAndClearAllChildren();
        // One delegate instance is shared by every card on the page.
        WarriorMonk.IShopItemUIDelegate consumableUIDelegate = new WarriorMonk.ConsumableItemUIDelegate();
        for (int i = 0; i < MonoSingleton<ItemManager>.Instance.Consumables.Count; i++) {
			ConsumableItemConfig itemConfig = MonoSingleton<ItemManager>.Instance.Consumables[i];
            if (itemConfig.IsAvailable()) {
                GameObject shopItemCardGO = Instantiate(_shopItemCardPrefab) as GameObject;
                shopItemCardGO.name = LocalizedStrings.Get(itemConfig.Name);
                shopItemCardGO.transform.parent = _consumablePage.transform;
                shopItemCardGO.transform.localPosition = Vector3.zero;
                ShopItemCard card = shopItemCardGO.GetComponent<ShopItemCard>();
                card.Configure(consumableUIDelegate, itemConfig);
                _consumablePage.AddChildElement(shopItemCardGO.GetComponent<Element2D>());
            }
        }
		// we must rebuild element after add or remove any children element.
		_consumablePage.Rebuild();
		RefresPadUIConfig();
	}
	
	public void RefreshCharactersPage() {
		// The costume page is cleared here as well, because costume cards are only ever added
		// during the character refresh.
		_characterPage.DestroyAndClearAllChildren();
		_costumPage.DestroyAndClearAllChildren();
		// add winter costume first, because developer insist it on the first position.
		AddWinterCostumeToPage();
		
		WarriorMonk.IShopItemUIDelegate characterUIDelegate = new WarriorMonk.CharacterItemUIDelegate();
		// Every character gets a card, available or not. Only unpurchased, available characters
		// take their text and price from the store, and only once the product list is loaded.
		for(int i = 0; i < MonoSingleton<CharacterManager>.Instance.Characters.Count; i ++) {
			CharacterConfig itemConfig = MonoSingleton<CharacterManager>.Instance.Characters[i];
			// Only when the product list has been loaded, we can use data from IAP,
			// or we'll use the localized data from ItemConfig.
			if(!PlayerPreservation.IsCharacterPurchased(itemConfig.Type) && itemConfig.IsAvailable && Iap.Delegate.IsProductListLoaded) {
				UpdateCharacterConfigFromIap(itemConfig);
			}
			GameObject shopItemCardGO = Instantiate(_shopItemCardPrefab) as GameObject;
			shopItemCardGO.name = itemConfig.Name;
			shopItemCardGO.transform.parent = _characterPage.transform;
			shopItemCardGO.transform.localPosition = Vector3.zero;
			
			ShopItemCard card = shopItemCardGO.GetComponent<ShopItemCard>();
			card.Configure(characterUIDelegate, itemConfig);
			_characterPage.AddChildElement(shopItemCardGO.GetComponent<Element2D>());
			// Costumes are listed only for available characters other than Panda.
			if(itemConfig.IsAvailable && itemConfig.Type != CharacterType.Panda) {
				AddCharacterCostumesToPage(itemConfig);
			}
		}
		
		// we must rebuild element after add or remove any children element.
		_characterPage.Rebuild();
		_costumPage.Rebuild();
		RefresPadUIConfig();
	}
	
	/// <summary>
	/// Writes store data into every special package when the list is loaded, but only WinterCostume
	/// packages get a card. The caller must have cleared the costume page first and must call
	/// Rebuild on it afterwards.
	/// </summary>
	public void AddWinterCostumeToPage() {
		WarriorMonk.IShopItemUIDelegate specialCostumeUIDelegate = new WarriorMonk.SpecialCostumeUIDelegate();
		for(int i = 0; i < MonoSingleton<ItemManager>.Instance.SpecialIapPackages.Count; i ++) {
			SpecialIapPackageConfig itemConfig = MonoSingleton<ItemManager>.Instance.SpecialIapPackages[i];
			// Only when the product list has been loaded, we can use data from IAP,
			// or we'll use the localized data from ItemConfig.
			if(Iap.Delegate.IsProductListLoaded) {
				UpdateSpecialIapPackageFromIap(itemConfig);
			}
			if(itemConfig.Type == SpecialIapPackageType.WinterCostume) {
				GameObject shopItemCardGO = Instantiate(_shopItemCardPrefab) as GameObject;
				shopItemCardGO.name = itemConfig.Name;
				shopItemCardGO.transform.parent = _costumPage.transform;
				shopItemCardGO.transform.localPosition = Vector3.zero;
				
				ShopItemCard card = shopItemCardGO.GetComponent<ShopItemCard>();
				card.Configure(specialCostumeUIDelegate, itemConfig);
				_costumPage.AddChildElement(shopItemCardGO.GetComponent<Element2D>());
			}
		}
	}
	
	public void AddCharacterCostumesToPage(CharacterConfig character) {
		// Only characters with more than one costume contribute cards. With three costumes, three
		// cards are added; with one, none is added. The method does not rebuild the page, so
		// RefreshCharactersPage does that after its loop.
		if(character.Costumes.Count > 1) {
			IShopItemUIDelegate costumeUIDelegate = new CostumeItemUIDelegate();
			for(int i = 0; i < character.Costumes.Count; i ++) {
				CostumeConfig itemConfig = character.Costumes[i];
				GameObject shopItemCardGO = Instantiate(_shopItemCardPrefab) as GameObject;
				shopItemCardGO.name = LocalizedStrings.Get(itemConfig.Name);
				shopItemCardGO.transform.parent = _costumPage.transform;
				shopItemCardGO.transform.localPosition = Vector3.zero;
				ShopItemCard card = shopItemCardGO.GetComponent<ShopItemCard>();
				// The card receives the character and costume together, not the costume config
				// alone.
				card.Configure(costumeUIDelegate, new Garlalor.WarriorMonk.CharacterCostumePair(character, itemConfig));
				_costumPage.AddChildElement(shopItemCardGO.GetComponent<Element2D>());
			}
		}
	}
	
	public void RefreshCoinsPage() {
		_coinsPage.DestroyAndClearAllChildren();
		WarriorMonk.IShopItemUIDelegate freeUIDelegate = new WarriorMonk.FreePakcageItemUIDelegate();
		// Free packages come first and drop out once PlayerPreservation reports them purchased.
		// Woodenfish packages that follow are listed unconditionally.
		for(int i = 0, count = MonoSingleton<ItemManager>.Instance.FreeCoinsPackages.Count; i < count; i ++) {
			FreeCoinsPackageConfig itemConfig = MonoSingleton<ItemManager>.Instance.FreeCoinsPackages[i];
			if(!PlayerPreservation.IsFreeCoinsPackagePurchased(itemConfig.Type)) {
				GameObject shopItemCardGO = Instantiate(_shopItemCardPrefab) as GameObject;
				shopItemCardGO.name = itemConfig.Name;
				shopItemCardGO.transform.parent = _coinsPage.transform;
				shopItemCardGO.transform.localPosition = Vector3.zero;
				
				ShopItemCard card = shopItemCardGO.GetComponent<ShopItemCard>();
				card.Configure(freeUIDelegate, itemConfig);
				_coinsPage.AddChildElement(shopItemCardGO.GetComponent<Element2D>());
			}
		}
		
		WarriorMonk.IShopItemUIDelegate woodenfishUIDelegate = new WarriorMonk.WoodenfishPackageItemUIDelegate();
		for(int i = 0, count = MonoSingleton<ItemManager>.Instance.WoodenfishPackages.Count; i < count; i ++) {
			WoodenfishPackageConfig itemConfig = MonoSingleton<ItemManager>.Instance.WoodenfishPackages[i];
			GameObject shopItemCardGO = Instantiate(_shopItemCardPrefab) as GameObject;
			shopItemCardGO.name = LocalizedStrings.Get(itemConfig.Name);
			shopItemCardGO.transform.parent = _coinsPage.transform;
			shopItemCardGO.transform.localPosition = Vector3.zero;
			
			ShopItemCard card = shopItemCardGO.GetComponent<ShopItemCard>();
			card.Configure(woodenfishUIDelegate, itemConfig);
			_coinsPage.AddChildElement(shopItemCardGO.GetComponent<Element2D>());
		}
		
		// we must rebuild element after add or remove any children element.
		_coinsPage.Rebuild();
		RefresPadUIConfig();
	}
	
	public void RefreshGemsPage() {
		_gemsPage.DestroyAndClearAllChildren();
		WarriorMonk.IShopItemUIDelegate gemsUIDelegate = new WarriorMonk.GemPackageItemUIDelegate();
		for(int i = 0, count = MonoSingleton<ItemManager>.Instance.GemPackages.Count; i < count; i ++) {
			GemPackageConfig itemConfig = MonoSingleton<ItemManager>.Instance.GemPackages[i];
			// Unavailable packages are skipped. Available ones show store titles and prices when
			// loaded, otherwise the localized values set by UpdateLocalizations.
			if(itemConfig.IsAvailable) {
				// Only when the product list has been loaded, we can use data from IAP,
				// or we'll use the localized data from ItemConfig.
				if(Iap.Delegate.IsProductListLoaded) {
					UpdateGemPackageFromIap(itemConfig);
				}
				GameObject shopItemCardGO = Instantiate(_shopItemCardPrefab) as GameObject;
				shopItemCardGO.name = itemConfig.Name;
				shopItemCardGO.transform.parent = _gemsPage.transform;
				shopItemCardGO.transform.localPosition = Vector3.zero;
				
				ShopItemCard card = shopItemCardGO.GetComponent<ShopItemCard>();
				card.Configure(gemsUIDelegate, itemConfig);
				_gemsPage.AddChildElement(shopItemCardGO.GetComponent<Element2D>());
			}
		}
		
		// we must rebuild element after add or remove any children element.
		_gemsPage.Rebuild();
		RefresPadUIConfig();
	}
	
	/// <summary>
	/// Updates the draggables controller with the current shown page.
	/// </summary>
	public void UpdateDraggableElement() {
		_draggableElement.SetElement(_curShownPage);
	}
	
	/// <summary>
	/// Runs when the IAP request succeeds. The page is rebuilt only while the shop's parent object
	/// is active; if it is inactive, _isIAPDataInited stays false and OnEnable builds the page
	/// later.
	/// </summary>
	private void ProductListReceived(Dictionary<string, IapProduct> products) {
		HideActivityView();
		if(transform.parent.gameObject.activeSelf) {
			RefreshGemsPage();
			UpdateDraggableElement();
			_isIAPDataInited = true;
		}
	}
	
	private void ProductListFailed() {
		HideActivityView();
		// A failure shows an alert only when the user is looking at the gems page; otherwise it
		// only hides the activity view.
		if(_curShownPage == _gemsPage) {
			MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_NETWORK_CHECK, LocalizedStrings.OK, BackToOriginalPage);
		}
	}
	
	private void SetOriginalPage(Element2D page, ShopTabButton button) {
		_originalPage = page;
		_originalButton = button;
	}
	
	private void BackToOriginalPage() {
		ShopTabButton.SetCurrentSelection(_originalButton);
		ShowPage(_originalPage);
	}

	private void RefresPadUIConfig() {

	}
	#region Private Methods
	/// <summary>
	/// Hides the previous page before activating the new one, so only one page is visible. Card
	/// rotations are reset even when the requested page is already shown.
	/// </summary>
	private void ShowPage(Element2D page) {
		if (_curShownPage != page) {
			if (_curShownPage != null) {
				_curShownPage.gameObject.SetActive(false);
			}
			_curShownPage = page;
			
			if (_curShownPage != null) {
				_curShownPage.gameObject.SetActive(true);
				UpdateDraggableElement();
				RefresPadUIConfig();
			}
		}
		
		ResetItemCardRotation(page);
	}

	/// <summary>
	/// Resets name, description and both price fields of gem packages, special packages and
	/// characters to localized strings. Start runs this before RefreshPages, so any store data
	/// applied during the refresh overrides these values rather than being overwritten.
	/// </summary>
	private void UpdateLocalizations() {
		for(int i = 0; i < MonoSingleton<ItemManager>.Instance.GemPackages.Count; i ++) {
            GemPackageConfig itemConfig = MonoSingleton<ItemManager>.Instance.GemPackages[i];
            itemConfig.Name = LocalizedStrings.Get(itemConfig.NameID);
            itemConfig.Description = LocalizedStrings.Get(itemConfig.DescriptionID);
            itemConfig.Price = LocalizedStrings.Get(itemConfig.PriceID);
            itemConfig.formattedPrice = LocalizedStrings.Get(itemConfig.formattedPriceID);
        }

        for(int i = 0; i < MonoSingleton<ItemManager>.Instance.SpecialIapPackages.Count; i ++) {
            SpecialIapPackageConfig itemConfig = MonoSingleton<ItemManager>.Instance.SpecialIapPackages[i];
            itemConfig.Name = LocalizedStrings.Get(itemConfig.NameID);
            itemConfig.Description = LocalizedStrings.Get(itemConfig.DescriptionID);
            itemConfig.Price = LocalizedStrings.Get(itemConfig.PriceID);
            itemConfig.formattedPrice = LocalizedStrings.Get(itemConfig.formattedPriceID);
        }

		for(int i = 0; i < MonoSingleton<CharacterManager>.Instance.Characters.Count; i ++) {
			CharacterConfig itemConfig = MonoSingleton<CharacterManager>.Instance.Characters[i];
			itemConfig.Name = LocalizedStrings.Get(itemConfig.NameID);
			itemConfig.Description = LocalizedStrings.Get(itemConfig.DescriptionID);
			itemConfig.Price = LocalizedStrings.Get(itemConfig.PriceID);
			itemConfig.formattedPrice = LocalizedStrings.Get(itemConfig.formattedPriceID);
		}
	}

	private void ResetItemCardRotation(Element2D currentPage) {
		// GetComponentsInChildren also finds cards below the direct children of the page.
		ShopItemCard[] cards = currentPage.GetComponentsInChildren<ShopItemCard>();
		foreach (ShopItemCard card in cards) {
            card.ResetRotation();
        }
	}

	#endregion
	#region Monobehaviour Methods
	void Awake() {		
		// Subscribed in Awake and removed in OnDestroy, so the IAP delegate does not keep calling
		// a destroyed shop.
		Iap.Delegate.OnGetProductListSucceeded += ProductListReceived;
		Iap.Delegate.OnGetProductListFailed += ProductListFailed;
	}
	
	// Use this for initialization
	void Start () {	
		// The gems tab is hidden every time Start runs, including manual calls from the Show
		// methods.
		_gemsButton.gameObject.SetActive(false);
		if(!_isShopInited) {
			UpdateLocalizations();
			// refresh page content
			RefreshPages();
			// default page is powerup page.
			if(_curShownPage == null) {
				SetOriginalPage(_powerupPage, _powerupButton);
				ShowPage(_powerupPage);
				ShopTabButton.SetCurrentSelection(_powerupButton);
			}
			
			_powerupButton.UIItem.OnClick += 
			() => 
			{
				SetOriginalPage(_powerupPage, _powerupButton);
				HideActivityView();
				ShopTabButton.SetCurrentSelection(_powerupButton);
				ShowPage(_powerupPage);
			};
			
			_consumableButton.UIItem.OnClick += 
			() => 
			{
				SetOriginalPage(_consumablePage, _consumableButton);
				HideActivityView();
				ShopTabButton.SetCurrentSelection(_consumableButton);
				ShowPage(_consumablePage);
			};
			
			_characterButton.UIItem.OnClick += 
			() => 
			{
				SetOriginalPage(_characterPage, _characterButton);
				HideActivityView();
				ShowCharacterPage();
			};
			
			_costumButton.UIItem.OnClick += 
			() => 
			{
				SetOriginalPage(_costumPage, _costumButton);
				HideActivityView();
				ShopTabButton.SetCurrentSelection(_costumButton);
				ShowPage(_costumPage);
			};
			
			_coinsButton.UIItem.OnClick += 
			() => 
			{
				SetOriginalPage(_coinsPage, _coinsButton);
				HideActivityView();
				ShopTabButton.SetCurrentSelection(_coinsButton);
				ShowPage(_coinsPage);
			};
			
			_gemsButton.UIItem.OnClick += 
			() => 
			{
				ShopTabButton.SetCurrentSelection(_gemsButton);
				// Clicking the gems tab while on the gems page returns early, so no second product
				// request or loading view is triggered.
				if (_curShownPage == _gemsPage) {
					return;
				}
				ShowGemsPage();
			};
		}
		_isShopInited = true;
	}

	void OnDestroy() {
		Iap.Delegate.OnGetProductListSucceeded -= ProductListReceived;
		Iap.Delegate.OnGetProductListFailed -= ProductListFailed;
	}

	/// <summary>
	/// The gems page is absent here because its content depends on the product list; ShowGemsPage,
	/// ProductListReceived and OnEnable build it.
	/// </summary>
	private void RefreshPages() {
		RefreshPowerupPage();
		RefreshConsumablePage();
		RefreshCharactersPage();
		RefreshCoinsPage();
	}

	/// <summary>
	/// Writes each consumable card's owned count and chooses its buy mode. Every child card's Data
	/// is treated as a ConsumableItemConfig.
	/// </summary>
	private void RefreshConsumableCount() {
		List<Element2D> childElements = _consumablePage.ChildElements;
		if(childElements != null) {
			for(int i = 0; i < childElements.Count; i ++) {
				var value = childElements[i].GetComponent<ShopItemCard>().Data;
				ConsumableItemConfig config = value as ConsumableItemConfig;
                ConsumableType type = config.Type;
				childElements[i].GetComponent<ShopItemCard>().ConsumableCount 
									= PlayerPreservation.GetConsumableCount(type);
				// Reads as CanOnlyBuyOnce OR (not LifeCharge AND count > 0). A bomb-type item with
				// count 2 becomes real-money only; LifeCharge with count 5 that can be bought
				// repeatedly keeps woodenfish mode with both prices.
				if(config.CanOnlyBuyOnce || (config.Type != ConsumableType.LifeCharge) && (PlayerPreservation.GetConsumableCount(config.Type) > 0)) {
					childElements[i].GetComponent<ShopItemCard>().SetButtonWithOnlyRealMoneyMode(config.RealMoneyPrice.ToString());
				} else {
				    childElements[i].GetComponent<ShopItemCard>().SetButtonWithWoodenfishMode(config.RealMoneyPrice.ToString(), config.Price.ToString());
				}
			}
		}
	}
	
	private void UpdateGemPackageFromIap(GemPackageConfig gemPackage) {
		IapProduct product;
		// Products are looked up by the config ID. With no matching product, the config keeps its
		// localized values.
		if(Iap.Delegate.GetProductList().TryGetValue(gemPackage.ID, out product)) {
			// Update Gem Package Config From IAP.
			gemPackage.Name = product.title;
        	gemPackage.Description = product.description;
        	gemPackage.Price = product.price;
        	gemPackage.formattedPrice = product.formattedPrice;
		}
	}
	
	private void UpdateCharacterConfigFromIap(CharacterConfig character) {
		IapProduct product;
		if(Iap.Delegate.GetProductList().TryGetValue(character.ID, out product)) {
			// Update Character Config From IAP.
			character.Name = product.title;
			character.Description = product.description;
			character.Price = product.price;
			character.formattedPrice = product.formattedPrice;
		}
	}
	
	private void UpdateSpecialIapPackageFromIap(SpecialIapPackageConfig package) {
		IapProduct product;
		if(Iap.Delegate.GetProductList().TryGetValue(package.ID, out product)) {
			// Update Special Iap Package Config From IAP.
			package.Name = product.title;
			package.Description = product.description;
			package.Price = product.price;
			package.formattedPrice = product.formattedPrice;
		}
	}
	
	void OnEnable() {
		// Unity calls OnEnable before Start on the first activation, so ShowGemsPage may run Start
		// itself here. On later activations this reopens the gems tab the user left selected.
		if(ShopTabButton.CurrentSelection == _gemsButton) {
			ShowGemsPage();
		}
		// Covers a product list that arrived while the shop was inactive and so was skipped by
		// ProductListReceived.
		if(Iap.Delegate.IsProductListLoaded && !_isIAPDataInited) {
			RefreshGemsPage();
			UpdateDraggableElement();
			_isIAPDataInited = true;
		}
		RefreshConsumableCount();
		// Rebuilt on every enable so purchase state and store prices are current. On the first
		// activation, Start's RefreshPages then builds the page once more.
		RefreshCharactersPage();
	}
	
	private void OnDisable() {	
		HideActivityView();
	}
	
	private void ShowLoadingActivityView(string message) {
	}
	
	private void HideActivityView() {

	}

	#endregion
}
