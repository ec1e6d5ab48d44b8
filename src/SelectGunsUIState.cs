/*
 * Runs the gun selection screen as a UI state that drives two SKStateMachines. One machine picks
 * the item category tab (sniper rifles, secondary guns, RPGs, tullets, items), and the other picks
 * which purchase or equip button set is shown. Tab toggles, arrow buttons and purchase buttons
 * forward to the current category state through ItemsStateInterface. begin restarts both current
 * states and, on entries after the first, may offer the daily trial gun. Starting a game first
 * checks the map's recommended gun against the equipped one, then spends stamina before moving to
 * ChatUIState.
 */
using Prime31.StateKit;
using System.Collections.Generic;
using System;
using UnityEngine;

public class SelectGunsUIState : UIState
{
	/// <summary>
	/// The setter writes to xDataPrefs only when the value actually changes. onInitialized loads
	/// the backing field directly, so loading never triggers a write.
	/// </summary>
	public bool FirstLaunch
	{
		get
		{
			return firstLaunch;
		}
		set
		{
			if ( firstLaunch != value )
			{
				firstLaunch = value;
				xDataPrefs.Set ( "UserDocument", "FirstLaunchShowMap", firstLaunch );
			}
		}
	}
	bool firstLaunch = true;
	
	/// <summary>
	/// Holds one fade tween per widget object, so each tween is built once and then reused on every
	/// later access.
	/// </summary>
	Dictionary<GameObject, TweenAlpha> tweenAlphaDic = new Dictionary<GameObject, TweenAlpha> ();
	/// <summary>
	/// On the first request for an object, TweenAlpha.Begin builds a 0.5 second fade to alpha 1;
	/// from is then set to 0 and the tween disabled, so it stays idle until a caller enables it.
	/// Later requests return that same instance.
	/// </summary>
	public TweenAlpha GetTweenAlpha ( GameObject obj )
	{
		TweenAlpha ta = null;
		if ( !tweenAlphaDic.TryGetValue ( obj, out ta ) )
		{
			ta = TweenAlpha.Begin ( obj, 0.5f, 1 );
			ta.from = 0;
			ta.enabled = false;
			tweenAlphaDic.Add ( obj, ta );
		}
		return ta;
	}

	/// <summary>
	/// Each tween accessor creates its widget's tween lazily through GetTweenAlpha, so the widget
	/// field must already be assigned when the accessor is first read.
	/// </summary>
	public TweenAlpha UpgradeButtonTween
	{
		get
		{
			return GetTweenAlpha ( UpgradeButton.cachedGameObject );
		}
	}
	public TweenAlpha DamageSliderTween
	{
		get
		{
			return GetTweenAlpha ( DamageSlider.m_GameObject );
		}
	}
	public TweenAlpha AmmoSliderTween
	{
		get
		{
			return GetTweenAlpha ( AmmoSlider.m_GameObject );
		}
	}
	public TweenAlpha ReloadDurationSliderTween
	{
		get
		{
			return GetTweenAlpha ( ReloadDurationSlider.m_GameObject );
		}
	}
	public TweenAlpha TulletFreqquencySliderTween
	{
		get
		{
			return GetTweenAlpha ( TulletFreqquencySlider.m_GameObject );
		}
	}
	public TweenAlpha ShootRangeSliderTween
	{
		get
		{
			return GetTweenAlpha ( ShootRangeSlider.m_GameObject );
		}
	}
	public TweenAlpha ItemDescriptionTween
	{
		get
		{
			return GetTweenAlpha ( ItemDescription.cachedGameObject );
		}
	}
	public TweenAlpha ItemLevelTweenAlpha
	{
		get
		{
			return GetTweenAlpha ( ItemLevel.cachedGameObject );
		}
	}
	public TweenAlpha LeftButtonTweenAlpha
	{
		get
		{
			return GetTweenAlpha ( LeftButton.cachedGameObject );
		}
	}
	public TweenAlpha RightButtonTweenAlpha
	{
		get
		{
			return GetTweenAlpha ( RightButton.cachedGameObject );
		}
	}
	public TweenAlpha ItemStockTweenAlpha
	{
		get
		{
			return GetTweenAlpha ( ItemStock.cachedGameObject );
		}
	}

	public UIWidget UpgradeButton;
	public UILabel UpgradeLabel { get; private set; }
	public UIWidget EquipButton;
	public UIWidget EquipedButton;
	public UIWidget PurchaseButtons;
	public UIWidget LeftButton;
	public UIWidget RightButton;
	public FPSGunSlider DamageSlider;
	public FPSGunSlider AmmoSlider;
	public FPSGunSlider ReloadDurationSlider;
	public FPSGunSlider TulletFreqquencySlider;
	public FPSGunSlider ShootRangeSlider;
	public UILabel ItemDescription;
	public UILabel ItemLevel;
	TweenLong itemLevelTween;
	/// <summary>
	/// Built lazily like the alpha tweens: a 0.5 second count on the ItemLevel label, formatted as
	/// a plain number, starting from 0 and left disabled until used.
	/// </summary>
	public TweenLong ItemLevelTween
	{
		get
		{
			if ( itemLevelTween == null )
			{
				itemLevelTween = TweenLong.Begin ( ItemLevel.cachedGameObject, 0.5f, 0 );
				itemLevelTween.numberFormat = "{0}";
				itemLevelTween.from = 0;
				itemLevelTween.enabled = false;
			}
			return itemLevelTween;
		}
	}
	public UILabel ItemName;
	public UILabel ItemStock;
	public UIWidget StartGameButton;
	public ItemModelCameraController itemModelCameraController;
	public TweenLong CashPriceTween;
	public TweenLong DiamondPriceTween;

	public ItemsSlider itemsSlider;

	public BaseItemModel CurrentShowingItem { get; set; }

	public UIWidget TryButton;
	public UILabel tryRemainCount;

	public UIWidget DiscountWidget;

	/// <summary>
	/// StateMachine chooses the shown item category; ButtonStateMachine chooses the purchase, equip
	/// or equipped button set.
	/// </summary>
	public SKStateMachine<SelectGunsUIState> StateMachine { get; private set; }
	public SKStateMachine<SelectGunsUIState> ButtonStateMachine { get; private set; }

	/// <summary>
	/// The button machine is built before the item machine, because the item machine's setup
	/// already switches into SecondaryGunsState. The stored first-launch flag defaults to true when
	/// nothing has been saved.
	/// </summary>
	public override void onInitialized ()
	{
		base.onInitialized ();
		UpgradeLabel = UpgradeButton.GetComponentInChildren<UILabel> ();
		UIEventListener.Get ( LeftButton.cachedGameObject ).onClick += this.OnLeftButtonClicked;
		UIEventListener.Get ( RightButton.cachedGameObject ).onClick += this.OnRightButtonClicked;
		InitButtonsStateMachine ();
		InitItemsStateMachine ();
		firstLaunch = xDataPrefs.Get<bool> ( "UserDocument", "FirstLaunchShowMap", true );
	}

	void InitItemsStateMachine ()
	{
		// The machine starts in ItemEmptyState and is moved straight to SecondaryGunsState, so the
		// secondary gun tab is what first appears.
		StateMachine = new SKStateMachine<SelectGunsUIState> ( this, new ItemEmptyState () );
		StateMachine.addState ( new SniperRifleGunsState () );
		StateMachine.addState ( new SecondaryGunsState () );
		StateMachine.addState ( new RPGGunsState () );
		StateMachine.addState ( new TulletsState () );
		StateMachine.addState ( new ItemsState () );
		StateMachine.changeState<SecondaryGunsState> ();
	}

	void InitButtonsStateMachine ()
	{
		// Starts in ItemPurchaseState and stays there until ChangePurchaseButtons picks another
		// set.
		ButtonStateMachine = new SKStateMachine<SelectGunsUIState> ( this, new ItemPurchaseState () );
		ButtonStateMachine.addState ( new ItemEquipState () );
		ButtonStateMachine.addState ( new ItemEquipedState () );
	}

	public override void begin ()
	{
		base.begin ();
		RenderSettings.ambientLight = Color.white;
		// Calling begin on the current states, rather than changing state, refreshes whatever tab
		// and button set were last shown each time the screen opens.
		StateMachine.currentState.begin ();
		ButtonStateMachine.currentState.begin ();
		// The trial offer never appears on the first entry. It appears only while the trial gun
		// still has tries left and is not bought. Choosing OK calls ShowGunByID with equipThis
		// true, which runs OnClickTry.
		if ( !FirstLaunch ) {
			if ( TrialGunManager.Instance.TrialGun.RemainCount > 0 && !TrialGunManager.Instance.TrialGun.IsPurchased ) {
				var msg = String.Format (Localization.Get ("msg-chance-to-try-weapon"), Localization.Get (TrialGunManager.Instance.TrialGun.ID));
				UIMessage.ShowWemonConform (msg, "lb-show-try", "lb-ignore-try", (a) => {
					if (a == UIMessage.ConformEnum.OK) {
						var parameters = new Dictionary<string,string> ();
						parameters.Add ("User Choose", "Show");
						Flurry.logEvent ("Tips: trial", parameters);
						ShowGunByID (TrialGunManager.Instance.TrialGun.ID, true);
					} else {
						var parameters = new Dictionary<string,string> ();
						parameters.Add ("User Choose", "Give up");
						Flurry.logEvent ("Tips: trial", parameters);
					}
				}, true);
			}
		}
		// Persisted through the setter, so later entries (including after a restart) may show the
		// trial offer.
		FirstLaunch = false;
	}
	public override void reason ()
	{
		base.reason ();
	}
	public override void update ( float deltaTime )
	{
		base.update ( deltaTime );
		StateMachine.update ( deltaTime );
		ButtonStateMachine.update ( deltaTime );
	}
	public override void end ()
	{
		base.end ();
	}

	public GameObject LoadItem ( BaseItemModel model )
	{
		// Resources.Load returns null for a missing asset, and the as cast gives null for a
		// non-GameObject asset, so callers may get null either way.
		var res = Resources.Load ( string.Format ( "Items/{0}", model.ID ) );
		return res as GameObject;
	}

	/// <summary>
	/// The bar length is the share of the slider range reached by currentMaxValue, while the fill
	/// and sub fill are measured against currentMaxValue. Example: min 0, max 100, currentMax 50,
	/// current 20, next 30 gives length 0.5, value 0.4, sub value 0.6 and the label "20 &gt;&gt;
	/// 30".
	/// </summary>
	public void SetLengthChangeSliderValues ( FPSGunSlider slider, float currentValue, float currentNextValue, float currentMaxValue, float sliderMaxValue, float sliderMinValue = 0 )
	{
		var sliderLength = Mathf.Abs ( ( currentMaxValue - sliderMinValue ) / ( sliderMaxValue - sliderMinValue ) );
		var sliderValue = Mathf.Abs ( ( currentValue - sliderMinValue ) / ( currentMaxValue - sliderMinValue ) );
		slider.SetSliderLength ( sliderLength );
		slider.SetSliderValue ( sliderValue );
		var subValue = Mathf.Abs ( ( currentNextValue - sliderMinValue ) / ( currentMaxValue - sliderMinValue ) );
		slider.SetSubSliderValue ( subValue );
		var labelText = "";
		// A next value of 0 marks the top level, so the label shows the current value followed by
		// Max.
		if ( currentNextValue == 0 )
		{
			labelText = string.Format ( "{0:N0} [FFD701]Max[-]", currentValue );
		}
		else
		{
			labelText = string.Format ( "{0:N0} >> [FFD701]{1:N0}[-]", currentValue, currentNextValue );
		}
		slider.SetLabelText ( labelText );
	}

	public void ChangePurchaseButtons ( bool isPurchased, bool isEquiped )
	{
		// A gun that is not purchased shows the purchase buttons whatever its equipped flag says.
		if ( isPurchased && isEquiped )
		{
			ButtonStateMachine.changeState<ItemEquipedState> ();
		}
		else if ( isPurchased && !isEquiped )
		{
			ButtonStateMachine.changeState<ItemEquipState> ();
		}
		else if ( !isPurchased )
		{
			ButtonStateMachine.changeState<ItemPurchaseState> ();
		}
	}

	public void OnLeftButtonClicked ( GameObject o )
	{
		( StateMachine.currentState as ItemsStateInterface ).ShowPreviousItem ();
	}

	public void OnRightButtonClicked ( GameObject go )
	{
		( StateMachine.currentState as ItemsStateInterface ).ShowNextItem ();
	}

	/// <summary>
	/// The first call to each tab handler only sets its flag. Analytics are logged only from the
	/// second call on, and only when the toggle is switching on.
	/// </summary>
	bool sniperRifleTabCalled = false, secondaryGunTabCalled = false, rpgTabCalled = false, tulletTabCalled = false, itemTabCalled = false;

	/// <summary>
	/// UIToggle.current is the toggle that fired the callback. Because handlers run for both
	/// switching on and off, only the toggle turning on changes state.
	/// </summary>
	public void ChangToSniperRifle ()
	{
		if ( sniperRifleTabCalled ) {
			if ( UIToggle.current.value ) {
				Flurry.logEvent ( "Select Guns UI Tab", new Dictionary<string,string> () {
					{ "Tab Name", "Sniper Rifle" }
				} );
			}
		} else {
			sniperRifleTabCalled = true;
		}

		// Asking for false takes effect only on Infinity maps; see the ShowEquiped setter.
		ShowEquiped = false;
		if ( UIToggle.current.value )
		{
			StateMachine.changeState<SniperRifleGunsState> ();
		}
	}

	public void ChangToSecondaryGun ()
	{
		if ( secondaryGunTabCalled ) {
			if ( UIToggle.current.value ) {
				Flurry.logEvent ( "Select Guns UI Tab", new Dictionary<string,string> () {
					{ "Tab Name", "Secondary Gun" }
				} );
			}
		} else {
			secondaryGunTabCalled = true;
		}

		ShowEquiped = false;
		// Only this handler checks StateMachine for null, so it tolerates being called before
		// InitItemsStateMachine has run.
		if ( UIToggle.current.value && StateMachine != null )
		{
			StateMachine.changeState<SecondaryGunsState> ();
		}

	}

	public void ChangToRPG ()
	{
		if ( rpgTabCalled ) {
			if ( UIToggle.current.value ) {
				Flurry.logEvent ( "Select Guns UI Tab", new Dictionary<string,string> () {
					{ "Tab Name", "RPG" }
				} );
			}
		} else {
			rpgTabCalled = true;
		}

		ShowEquiped = false;
		if ( UIToggle.current.value )
		{
			StateMachine.changeState<RPGGunsState> ();
		}
	}

	public void ChangToTullet ()
	{
		if ( tulletTabCalled ) {
			if ( UIToggle.current.value ) {
				Flurry.logEvent ( "Select Guns UI Tab", new Dictionary<string,string> () {
					{ "Tab Name", "Tullet" }
				} );
			}
		} else {
			tulletTabCalled = true;
		}

		// The tullet and item tabs leave ShowEquiped as it was.
		if ( UIToggle.current.value )
		{
			StateMachine.changeState<TulletsState> ();
		}
	}

	public void ChangToItems ()
	{
		if ( itemTabCalled ) {
			if ( UIToggle.current.value ) {
				Flurry.logEvent ( "Select Guns UI Tab", new Dictionary<string,string> () {
					{ "Tab Name", "Item" }
				} );
			}
		} else {
			itemTabCalled = true;
		}

		if ( UIToggle.current.value )
		{
			StateMachine.changeState<ItemsState> ();
		}
	}

	public UIToggle sniperRiftToggle;
	public UIToggle secondaryToggle;
	public UIToggle rpgToggle;
	public UIToggle tulletToggle;
	public UIToggle itemToggle;
	public void OnPurchaseWithCash ()
	{
		( StateMachine.currentState as ItemsStateInterface ).PurchaseWithCash ();
	}

	public void OnPurchaseWithDiamond ()
	{
		( StateMachine.currentState as ItemsStateInterface ).PurchaseWithDiamond ();
	}

	public void OnPurchaseUpgrade ()
	{
		Flurry.logEvent ( "Upgrade Weapon", new Dictionary<string, string> () {
			{ "Weapon Name", ItemName.text }
		} );
		( StateMachine.currentState as ItemsStateInterface ).PurchaseUpgrade ();
	}

	public void OnClickEquip ()
	{
		( StateMachine.currentState as ItemsStateInterface ).EquipCurrent ();
	}

	public void OnClickTry ()
	{
		Flurry.logEvent ( "Click Button", new Dictionary<string,string> () {
			{ "Button Name", "Try out the weapon" },
		} );
		// If the trial gun is already equipped, nothing happens. Otherwise the ID of the equipped
		// gun of the same type is saved in PreviousEquiedID, so that gun can be re-equipped when
		// the trial's tries reach zero.
		var equiedGMs = ItemsDataBase.Instance.GetEquipedGuns ();
		for ( int i = 0; i < equiedGMs.Length; i++ ) {
			if ( equiedGMs [i] == null )
				continue;
			if ( equiedGMs [i].Type == TrialGunManager.Instance.TrialGun.Type ) {
				if ( equiedGMs [i].ID.Equals (TrialGunManager.Instance.TrialGun.ID) )
					return;
				TrialGunManager.Instance.TrialGun.PreviousEquiedID = equiedGMs [i].ID;
			}
		}
		// Equips the currently shown item, then restarts the button state so the buttons reflect
		// the new equipped status.
		OnClickEquip();
		ButtonStateMachine.currentState.begin ();
	}

	public void OnClickStartGame ()
	{
		if ( this.isActived )
			CaculateDPS ( StartGame );
	}
	/// <summary>
	/// Example: if the recommended gun's DPSLv0 is 120 and the equipped gun's DPS is 100, the
	/// two-button dialog appears. One button runs OnSuccess, the other shows the recommended gun.
	/// </summary>
	void CaculateDPS ( Action OnSuccess )
	{
		var rcGun = GetRecommandGun ();
		// Warns when the equipped gun of the recommended gun's type has lower DPS than the
		// recommended gun at level 0, or no gun is equipped in that slot. The player can play
		// anyway or view the recommended gun.
		var eqGun = rcGun != null ? ItemsDataBase.Instance.GetEquipedGuns () [( int )rcGun.Type] : null;
		if ( rcGun != null && ( eqGun == null || eqGun.DPS < rcGun.DPSLv0 ) ) {
			Action onEquip = ShowRecommandGun;
			Messenger.Broadcast<string, Action, Action> ( "2ButtonMessage", Localization.Get ( rcGun.ID ), () => {
				OnSuccess ();
				Flurry.logEvent ( "Tips: difficult", new Dictionary<string,string> () {
					{ "User Choose", "Take challenges" }
				});
			}, () => {
				onEquip ();
				Flurry.logEvent ( "Tips: difficult", new Dictionary<string,string> () {
					{ "User Choose", "Buy weapon" }
				});
			} );
			return;
		}
		// With no recommended gun, or an equipped gun that is strong enough, the game starts right
		// away without a dialog.
		if ( OnSuccess != null )
			OnSuccess ();
	}


	void StartGame ()
	{
		// A game costs 1 stamina, or 2 on an Infinity map. When UseStamina reports too little
		// stamina, a purchase prompt is shown instead of starting.
		int cost = 1;
		if ( GameController.CurrentPlayingGameMap.VictoryType == GameVictoryType.Infinity )
			cost = 2;
		if ( StaminaManager.Instance.UseStamina ( cost ) )
			_machine.changeState <ChatUIState> ( true );
		else
			StaminaManager.Instance.ShowPurchaseStamina ( Localization.Get ( "msg-stamina-not-enouth" ) );
	}

	public void OnClickBack ()
	{
		_machine.changeState<MapUIState> ( true );
	}

	bool showEquiped = true;
	public bool ShowEquiped
	{
		get
		{
			return showEquiped;
		}
		// Outside an Infinity map, every assignment leaves the value true. For example,
		// ChangToRPG's false is kept only on an Infinity map.
		private set
		{
			if ( GameController.CurrentPlayingGameMap != null && GameController.CurrentPlayingGameMap.VictoryType == GameVictoryType.Infinity )
			{
				showEquiped = value;
			}
			else
			{
				showEquiped = true;
			}
		}
	}
	/// <summary>
	/// These shortcuts force ShowEquiped true and re-enter the matching tab, even when that tab is
	/// already current.
	/// </summary>
	public void OnClickEquipedSniperRifts ()
	{
		ShowEquiped = true;
		BeginState<SniperRifleGunsState> ();
	}
	public void OnClickEquipedSecondaryGuns ()
	{
		ShowEquiped = true;
		BeginState<SecondaryGunsState> ();
	}
	public void OnClickEquipedRPGs ()
	{
		ShowEquiped = true;
		BeginState<RPGGunsState> ();
	}

	public GunModel RecommandGun { get; private set; }

	public GunModel GetRecommandGun ()
	{
		return GetGun ( GameController.CurrentPlayingGameMap.RecommendGun );
	}
	public void ShowRecommandGun ()
	{
		ShowGunByID ( GameController.CurrentPlayingGameMap.RecommendGun );
	}

	/// <summary>
	/// RecommandGun holds the found gun only while the tab switch and the optional try run, and is
	/// cleared afterwards. Types other than the three gun tabs leave the tab unchanged. OnClickTry
	/// still runs when equipThis is true, even if no gun matched.
	/// </summary>
	public void ShowGunByID ( string id, bool equipThis = false )
	{
		RecommandGun = null;
		RecommandGun = GetGun ( id );
		if ( RecommandGun != null ) {
			switch ( RecommandGun.Type ) {
			case ItemTypes.SniperRifle:
				BeginState<SniperRifleGunsState> ();
				break;
			case ItemTypes.SecondaryGun:
				BeginState<SecondaryGunsState> ();
				break;
			case ItemTypes.RPG:
				BeginState<RPGGunsState> ();
				break;
			}
		}
		if ( equipThis )
			OnClickTry ();
		RecommandGun = null;
	}

	public GunModel GetGun ( string id )
	{
		// Searches each type index from 0 to GunTypesCount - 1 and returns the first gun whose ID
		// matches exactly, or null if none does.
		for ( int i = 0; i < ItemsDataBase.GunTypesCount; i++ ) {
			var guns = ItemsDataBase.Instance.GetAllGunsByType ( ( ItemTypes )i );
			var gun = Array.Find ( guns, a => string.Equals ( a.ID, id ) );
			if ( gun != null )
				return gun;
		}
		return null;
	}

	void BeginState<T> () where T : AbstractGunsState
	{
		// When T is already current, begin is run again so the tab refreshes; otherwise the
		// machine switches to T.
		if ( StateMachine.currentState is T ) {
			StateMachine.currentState.begin ();
		} else {
			StateMachine.changeState<T> ();
		}
	}
}
