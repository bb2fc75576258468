/*
 * Runs the first-person player's touch HUD. It connects HUD widgets to the player's event handler
 * and to global event sources, and turns button presses into player actions such as fire, jump,
 * zoom, run, reload and interact. Awake connects the views to the player, Start registers the
 * touch controls and button listeners, and OnEnable and OnDisable add and remove the subscriptions
 * to EventManager, the global bool query and the scene loader. Overlays such as options,
 * inventory, equipment, drop bag, shop, pop-ups, binoculars and scopes are opened and closed by
 * setting each panel's active state. Input is frozen while the inventory is open, and
 * Time.timeScale is set to zero while options are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;
using Localization;

/// <summary>
/// Derives from Singleton&lt;UIManager&gt;, so the nested trigger and weapon classes reach back
/// into this component through Singleton&lt;UIManager&gt;.Instance while they initialise.
/// </summary>
public class UIManager : Singleton<UIManager>
{
	#region Fields

	/// <summary>
	/// Awake forces this to false outside the editor. CheckMouseSimulationMode hands it to anyone
	/// who queries the global "SimulateTouchWithMouse" event.
	/// </summary>
	public bool SimulateTouchWithMouse = true;
	/// <summary>
	/// Start registers every entry here with InputMobile. Entries added later through
	/// RegisterControl are registered once and appended, and duplicates are skipped.
	/// </summary>
	public  List<UIControl> Controls = new List<UIControl>();
	public float DoubleTapTimeout = 0.25f;
    public Dictionary<int, List<UIControl>> FingerIDs = new Dictionary<int, List<UIControl>>();

    private static Camera UICamera = null;

    [SerializeField]
    private ActionPopUp popUp;
    [SerializeField]
    private LookButton lookButton;
    [SerializeField]
    private Window buyWindow;
    [SerializeField]
    private Window sellWindow;
    [SerializeField]
    private OptionsWindow options;
    [SerializeField]
    private PopUpHowMany howManyWindow;
    [SerializeField]
    private ItemProperties propretiesWindow;
    [SerializeField]
    private PopUpSell popUpSell;
    [SerializeField]
    private GameUI mainUI;
    [SerializeField]
    private Crosshair crosshair;
    [SerializeField]
    private PlayerHp hp;
    [SerializeField]
    private PlayerEnergy energy;
    /// <summary>
    /// If this is left empty in the Inspector, RegisterControls takes the AudioSource on the
    /// player's object while playing, or adds one there.
    /// </summary>
    public AudioSource AudioSource;
    [SerializeField]
    private PlayerWeapon playerWeapon;
    [SerializeField]
    private WalkRunButton moveStateButton;
    [SerializeField]
    private InventoryButton inventoryButton;
    [SerializeField]
    private JumpTrigger jumpTrigger;
    [SerializeField]
    private Button flashlight;
    [SerializeField]
    private Button binocularsButton;
    [SerializeField]
    private Binoculars binoculars;
    [SerializeField]
    private PopUpPlayerDie deadWindow;
    [SerializeField]
    private FadeText fadeText;

    [SerializeField]
    private SniperView sniperView;
    [SerializeField]
    private ReflexSightView reflexSightView;
    [SerializeField]
    private DamageView damageView;

    [SerializeField]
    private Text overload;
    [SerializeField]
    private Text inputButtonsDescription;

    [SerializeField]
    private LevelSplashScreen lvlSplashScreen;

    /// <summary>
    /// Holds the Time.timeScale value captured when OpenOptions pauses the game, so closing options
    /// can put back that exact value instead of a fixed 1.
    /// </summary>
    private float timeScale;

    [SerializeField]
    private Player m_player;

    [SerializeField]
    private UnityEvent onBecomeVisible;
    [SerializeField]
    private UnityEvent onBecomeInvisible;

    /// <summary>
    /// Called when UIManager becomes visible.
    /// </summary>
    public UnityEvent OnBecomeVisible { get { return onBecomeVisible; } } 

    /// <summary>
    /// Called when UIManager becomes invisible.
    /// </summary>
    public UnityEvent OnBecomeInvisible { get { return onBecomeInvisible; } } 

    /// <summary>
    /// ShowItemName puts this bundle in front of the localized item name when an item is used.
    /// </summary>
    [SerializeField]
    private Localization.LocalizedStringBundle usedString;

    /// <summary>
    /// Visibility lives entirely in the CanvasGroup on this object: any alpha above zero counts as
    /// visible.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            return GetComponent<CanvasGroup>().alpha > 0;
        }
        set
        {
            // Leaving early when nothing changes means each visibility event fires only on a real
            // transition; setting true twice invokes onBecomeVisible once.
            if (value == IsVisible)
                return;

            var cv = GetComponent<CanvasGroup>();

            // Alpha, interactable and blocksRaycasts are switched together, so a hidden HUD also
            // stops taking touches and raycasts.
            cv.alpha = value ? 1 : 0;
            cv.interactable = value;
            cv.blocksRaycasts = value;

            // Reads the property back after the write, so the event that fires matches the alpha
            // just set.
            if (IsVisible)
                onBecomeVisible.Invoke();
            else
                onBecomeInvisible.Invoke();
        }
    }

    /// <summary>
    /// True while either shop pane is open; CloseAndOpenOptions, OnEqupmentExitClick and
    /// ShowDeadScreen use it to decide whether to call HideShop.
    /// </summary>
    public bool ShopActive { get { return sellWindow.isActive || buyWindow.isActive; } }
    public FPPlayerEventHandler FPPlayer { get { return m_player.FPPlayer; } }
    public Binoculars Binoculars { get { return binoculars; } }

    /// <summary>
    /// Раскрыт флаг состояния окна настроек.
    /// </summary>
    public event System.Action<bool> OnOpenOptionsMenu;

	#endregion

	#region Methods

	#region Initialize

    /// <summary>
    /// Subscribes to item use, sniper zoom, game save and scene loading. OnDisable removes exactly
    /// these handlers, so enabling and disabling the component in turn leaves no duplicate
    /// subscriptions.
    /// </summary>
    private void OnEnable()
    {
        EventManager.Instance.OnUseItem += ShowItemName;
        EventManager.Instance.OnSniperZoom += SniperSight;
        EventManager.Instance.OnGameSaved += ShowSaveText;
        GlobalEventReturn<bool>.Register("SimulateTouchWithMouse", CheckMouseSimulationMode);
        // The splash screen's own methods are used as the delegates, so level loading shows and
        // hides it and drives its progress bar without going through this class.
        SceneLoadManager.Instance.OnLevelLoading += lvlSplashScreen.SetActive;
        SceneLoadManager.Instance.OnUpdateLoadingProgress += lvlSplashScreen.UpdateProgressBar;
    }


	/// <summary>
	/// Runs before Start, so the damage, sniper and reflex views already hold the player handler
	/// and camera when Start wires the buttons.
	/// </summary>
	private void Awake()
	{
        if (!Application.isEditor)
        {
            SimulateTouchWithMouse = false;
        }

        damageView.Init(m_player.FPPlayer);
        sniperView.Init(m_player.FPCamera);
        reflexSightView.Init(m_player.FPCamera);

        // Assigned with = rather than +=, so this replaces any HP handler set earlier on the
        // player handler.
        m_player.FPPlayer.HUDUpdateHpPercent = hp.Update;
        m_player.FPPlayer.Dead.StartCallbacks += ShowDeadScreen;
        // While the player climbs, LockUI disables the weapon, run, jump and binoculars controls,
        // and UnlockUI enables them again when the climb stops.
        m_player.FPPlayer.Climb.StartCallbacks += LockUI;
        m_player.FPPlayer.Climb.StopCallbacks += UnlockUI;
        // Adds CanInteract as a start condition, so Interact.TryStart is refused while the
        // equipment panel is open.
        m_player.FPPlayer.Interact.StartConditions += CanInteract;
        m_player.OnUpdateEnergy += energy.Update;
        m_player.OnChangeState += OnChangePlayerState;
    }

	/// <summary>
	/// Relies on the player references set up in Awake. It initialises the weapon panel and its
	/// fire trigger, registers the touch controls, and wires every HUD button to its handler.
	/// </summary>
	private void Start()
	{
        playerWeapon.Init(m_player.FPPlayer);
           
        RegisterControls();

        moveStateButton.Init(m_player.FPPlayer);

        lookButton.AddListener(StartInteract);
		
        inventoryButton.button.onClick.AddListener(OnInventoryButtonClick);
        flashlight.onClick.AddListener(Singleton<Player>.Instance.FlashlightSwitch);
        binocularsButton.onClick.AddListener(OnBinocularsClick);

        // The open and close option buttons are both bound to OpenOptions, which decides from the
        // top bar state whether to open or to close.
        mainUI.openOptions.onClick.AddListener(OpenOptions);
        mainUI.buttonsSettings.onClick.AddListener(EnableEditMode);

        jumpTrigger.Init();
        mainUI.closeOptions.onClick.AddListener(OpenOptions);
        mainUI.totalSettings.onClick.AddListener(EnableOptions);
        mainUI.saveButtons.onClick.AddListener(DisableEditMode);
        mainUI.exitGame.onClick.AddListener(ApplicationManager.Instance.ApplicationQuit);

        // Sets the starting weapon buttons. With a weapon in hand, reload is hidden when the
        // magazine is full. With no weapon, the fire, zoom and reload buttons are all hidden.
        if (Singleton<Player>.Instance.UsedWeapon != null)
        {
            // Compares the loaded rounds with the magazine size: 30 of 30 hides reload, and 29 of
            // 30 leaves it as it is.
            if (Singleton<Player>.Instance.UsedWeapon.WeaponItem.Ammo.Count == Singleton<Player>.Instance.UsedWeapon.WeaponItem.AmmoCount)
            {
                playerWeapon.reload.gameObject.SetActive(false);
            }
        }
        else
        {
            playerWeapon.fireTrigger.GameObject.SetActive(false);
            playerWeapon.zoom.gameObject.SetActive(false);
            playerWeapon.reload.gameObject.SetActive(false);
        }

        // The help text starts hidden; PingPongHelp switches it on and off.
        inputButtonsDescription.enabled = false;
	}

    /// <summary>
    /// Removes the same handlers that OnEnable added, so a disabled HUD no longer reacts to item
    /// use, zoom, saves or level loading.
    /// </summary>
    private void OnDisable()
    {
        EventManager.Instance.OnUseItem -= ShowItemName;
        EventManager.Instance.OnSniperZoom -= SniperSight;
        EventManager.Instance.OnGameSaved -= ShowSaveText;

        GlobalEventReturn<bool>.Unregister("SimulateTouchWithMouse", CheckMouseSimulationMode);
       
        SceneLoadManager.Instance.OnLevelLoading -= lvlSplashScreen.SetActive;
        SceneLoadManager.Instance.OnUpdateLoadingProgress -= lvlSplashScreen.UpdateProgressBar;
    }

	#endregion

    /// <summary>
    /// Registers each control in Controls with InputMobile without checking for duplicates, unlike
    /// RegisterControl. It then finds or creates the AudioSource, but only in play mode.
    /// </summary>
    private void RegisterControls()
    {
        foreach(UIControl control in Controls)
        {
            InputMobile.Register(control);
        }

        if(AudioSource == null && Application.isPlaying)
        {
            AudioSource = m_player.FPPlayer.gameObject.GetComponent<AudioSource>();
            if(AudioSource == null)
            {
                AudioSource = m_player.FPPlayer.gameObject.AddComponent<AudioSource>();
            }
        }
    }
	#region Interactive

    /// <summary>
    /// Bound to the look button in Start. Whether the interaction actually starts also depends on
    /// the CanInteract condition added in Awake.
    /// </summary>
    public void StartInteract()
    {
        m_player.FPPlayer.Interact.TryStart();
    }

    /// <summary>
    /// Switches the input help text on and off, starting from the hidden state that Start sets.
    /// </summary>
    public void PingPongHelp()
    {
        inputButtonsDescription.enabled = !inputButtonsDescription.enabled;
    }

    /// <summary>
    /// This method assigned to Edit button.b
    /// </summary>
    void EnableEditMode()
    {
        // ChangeMode is used here to enter edit mode and in DisableEditMode and EnableOptions to
        // leave it, so this guard stops a second press from leaving edit mode again.
        if (mainUI.EditMode != GameUI.Mode.Edit)
        {
            mainUI.ChangeMode();
            if (options.isActive)
                options.Disable();
            // Quick select is locked while buttons are being arranged; DisableEditMode and closing
            // options set it back to None.
            Singleton<Equpment>.Instance.SetQuickSelectActive(EqupmentFrameQuickSelect.STATE.Lock);
        }
    }

    /// <summary>
    /// This method assigned to Ok's button.
    /// </summary> 
    void DisableEditMode()
    {
        // Calls ChangeMode without checking the mode, so it expects edit mode to be on when the Ok
        // button is pressed.
        mainUI.ChangeMode();
        if (!options.isActive)
            options.Enable();
        Singleton<Equpment>.Instance.SetQuickSelectActive(EqupmentFrameQuickSelect.STATE.None);
    }

    /// <summary>
    /// Brings options back from edit mode. Nothing happens if options are already showing;
    /// otherwise it shows them and leaves edit mode if it was on.
    /// </summary>
    void EnableOptions()
    {
        if (!options.isActive)
        {
            options.Enable();
            if (mainUI.EditMode == GameUI.Mode.Edit)
            {
                mainUI.ChangeMode();
            }
        }
    }

    /// <summary>
    /// Works as a toggle based on the top bar. In Default state it opens options, pauses the game
    /// and closes the drop bag, inventory and equipment. In any other state it closes options and
    /// resumes.
    /// </summary>
    public void OpenOptions()
    {
        if (mainUI.State == GameUI.TopBarState.Default)
        {
            mainUI.SetTopBar(GameUI.TopBarState.Options);
            options.Enable();
            lookButton.SetTextEnabled(false);
            crosshair.SetImageEnabled(false);
            // Saves the current speed before pausing, so the close branch puts back, for example,
            // 1 or a slowed 0.5 rather than a fixed value.
            timeScale = Time.timeScale;
            Time.timeScale = 0f;
            if (Singleton<DropBag>.Instance.isActive)
            {
                Singleton<DropBag>.Instance.SetActive(false);
            }
            // The event is null when nobody has subscribed, hence the check before raising it.
            if (OnOpenOptionsMenu != null)
            {
                OnOpenOptionsMenu(true);
            }
            // Closing the inventory here also unfreezes input, matching the freeze that
            // OnInventoryButtonClick applies when the inventory opens.
            if (Inventory.Instance.isActive)
            {
                Inventory.Instance.SetActive(false);
                Singleton<AudioManager>.Instance.PlaySound("closeInventory");
                EventManager.Instance.FreezeInput(false);
            }
            if (Singleton<Equpment>.Instance.isActive)
            {
                Singleton<Equpment>.Instance.SetActive(false);
            }
        }
        else
        {
            mainUI.SetTopBar(GameUI.TopBarState.Default);
            // Resetting quick select to None also clears the Lock state that EnableEditMode sets.
            Singleton<Equpment>.Instance.SetQuickSelectActive(EqupmentFrameQuickSelect.STATE.None);
            if (OnOpenOptionsMenu != null)
            {
                OnOpenOptionsMenu(false);
            }
            options.Disable();
            lookButton.SetTextEnabled(true);
            crosshair.SetImageEnabled(true);
            Time.timeScale = timeScale;
            // Any weapon zoom is switched off when the game resumes.
            if (m_player.FPPlayer.Zoom.Active)
            {
                m_player.FPPlayer.Zoom.Active = false;
            }
        }
    }

    /// <summary>
    /// Back-button handler. Each open overlay is closed and clears the back flag, so options are
    /// toggled only when nothing else was open; otherwise input is unfrozen and the crosshair
    /// shown.
    /// </summary>
    public void CloseAndOpenOptions()
    {
        bool back = true;
        if (propretiesWindow != null && propretiesWindow.isActive)
        {
            propretiesWindow.Close();
            back = false;
        }
        if (popUp != null && popUp.isActive)
        {
            popUp.OnCloseButtonClick();
            back = false;
        }
        if (howManyWindow != null && howManyWindow.isActive)
        {
            howManyWindow.Close();
            back = false;
        }
        // The binoculars are closed through OnBinocularsClick, which toggles the player's
        // binoculars action rather than calling the view directly.
        if (binoculars != null && binoculars.isActive)
        {
            OnBinocularsClick();
            back = false;
        }
        if (Singleton<DropBag>.Instance.isActive)
        {
            Singleton<DropBag>.Instance.SetActive(false);
            back = false;
        }
        // HideShop runs first, and any open sell quantity pop-up is then closed separately.
        if (ShopActive)
        {
            HideShop();
            if (popUpSell.isActive)
            {
                popUpSell.Close();
            }
            back = false;
        }
        if (Inventory.Instance.isActive || Singleton<Equpment>.Instance.isActive)
        {
            Inventory.Instance.SetActive(false);
            Singleton<Equpment>.Instance.SetActive(false);
            back = false;
        }
        // Example: with only the inventory open, one press closes it and a second press, finding
        // nothing open, opens options.
        if (back)
        {
            mainUI.SetActive(true);
            OpenOptions();
        }
        else
        {
            EventManager.Instance.FreezeInput(false);
            crosshair.SetImageEnabled(true);
        }
    }

	#region Control

    /// <summary>
    /// Bound to the weapon panel's hide button by PlayerWeapon.Init.
    /// </summary>
    public void OnHideWeaponClick()
    {
        Singleton<Player>.Instance.SwitchWeaponHideState();
    }

	/// <summary>
	/// Jump when down From UIManager.JumpTrigger.
	/// </summary>
    void OnJumpDown(BaseEventData data)
	{
		// Marks the event as used, calling Use() only when it isn't already marked, before
		// jumping.
		if (!data.used)
			data.Use();
        m_player.FPPlayer.Jump.TryStart();
	}

	/// <summary>
	/// Stop Jump when up From UIManager.JumpTrigger.
	/// </summary>
	void OnJumpUp(BaseEventData data)
	{
		// Releasing the jump trigger stops the jump action started in OnJumpDown.
		if (!data.used)
			data.Use();
        m_player.FPPlayer.Jump.Stop();
	}

	#endregion

	#region Inventory

    /// <summary>
    /// Does nothing while the drop bag or options are open. Otherwise it closes pop-ups, ends
    /// binoculars and sniper zoom with a snap back to normal zoom, then opens or closes the
    /// inventory and equipment together.
    /// </summary>
    public void OnInventoryButtonClick()
    {
        if (Singleton<DropBag>.Instance.isActive || options.isActive)
            return;
        if (popUp.isActive)
            popUp.OnCloseButtonClick();
        if (propretiesWindow.isActive)
            propretiesWindow.Close();

        if (m_player.FPPlayer.Binoculars.Active)
        {
            m_player.FPPlayer.Binoculars.Stop();
            Singleton<Player>.Instance.FPCamera.SnapZoom();
        }

        if (m_player.FPPlayer.IsSniper())
        {
            m_player.FPPlayer.Zoom.Stop();
            m_player.FPCamera.SnapZoom();
        }

        if (Inventory.Instance.isActive)
        {
            Singleton<Equpment>.Instance.SetActive(false);
            Inventory.Instance.SetActive(false);
            Singleton<AudioManager>.Instance.PlaySound("closeInventory");
            EventManager.Instance.FreezeInput(false);
        }
        else
        {
            Singleton<Equpment>.Instance.SetActive(true);
            Inventory.Instance.SetActive(true);
            Singleton<AudioManager>.Instance.PlaySound("openInventory");
            // Input stays frozen while the inventory is open; every path that closes it in this
            // class unfreezes it again.
            EventManager.Instance.FreezeInput(true);
        }
    }

	#endregion

	#endregion

	#region PlayerStats

	#region AttackPlayer

    void OnStartFire(BaseEventData data)
	{
        // Bound to PointerDown by FireTrigger. Unlike the jump handlers, it calls Use() without
        // checking first.
        data.Use();
        m_player.FPPlayer.Attack.TryStart();
	}

    void OnStopFire(BaseEventData data)
	{
		data.Use();
        // Bound to PointerUp, so the attack runs only while the fire button is held.
        m_player.FPPlayer.Attack.TryStop();
	}

	#endregion

	#region ControlItems

    /// <summary>
    /// Opens the action pop-up for the icon, then highlights it in whichever panel its wear state
    /// points to. Weapons also highlight their ammo, and ammo highlights the weapons that use it.
    /// </summary>
    public void OnItemClick(IconItem icon)
    {
        popUp.ShowActions(icon);
        switch (icon.Item.wearState)
        {
            case WearState.Player:
                // A worn item is highlighted only if its WearType flags include QuickSelect; the
                // bitwise AND keeps that bit and compares it with the flag.
                if ((icon.Item.WearType & WearTypes.QuickSelect) == WearTypes.QuickSelect)
                    Inventory.Instance.ChangeItemBacklight(icon, true);
                break;
            case WearState.Inventory:
                Inventory.Instance.ChangeItemBacklight(icon, true);
                break;
            case WearState.Bag:
                Singleton<DropBag>.Instance.ChangeItemBacklight(icon, true);
                break;
            case WearState.AllBuyItems:
                buyWindow.ChangeAllItemBacklight(icon, true);
                break;
            case WearState.AllSaleItems:
                sellWindow.ChangeAllItemBacklight(icon, true);
                break;
            case WearState.ItemsForBuy:
                buyWindow.ChangeSelectedItemBacklight(icon, true);
                break;
            case WearState.ItemsForSale:
                sellWindow.ChangeSelectedItemBacklight(icon, true);
                break;
        }
        // The as-casts yield null for other item types, so at most one of the two cross-highlights
        // fires.
        WeaponItem weapon = icon.Item as WeaponItem;
        if (weapon != null)
            EventManager.Instance.ItemBacklight(weapon.Ammo, true);
        AmmoItem ammo = icon.Item as AmmoItem;
        if (ammo != null)
            EventManager.Instance.HighllightWeaponForAmmo(ammo, true);
    }

    /// <summary>
    /// Removes the shop highlight that OnItemClick set. Player-state icons are cleared in the sell
    /// window's full list; inventory and bag states are not handled here.
    /// </summary>
    public void DisableShopBacklight(IconItem icon)
    {
        if (icon.Item.wearState == WearState.AllBuyItems)
        {
            buyWindow.ChangeAllItemBacklight(icon, false);
        }
        else if (icon.Item.wearState == WearState.AllSaleItems)
        {
            sellWindow.ChangeAllItemBacklight(icon, false);
        }
        else if (icon.Item.wearState == WearState.ItemsForBuy)
        {
            buyWindow.ChangeSelectedItemBacklight(icon, false);
        }
        else if (icon.Item.wearState == WearState.ItemsForSale)
        {
            sellWindow.ChangeSelectedItemBacklight(icon, false);
        }
        else if (icon.Item.wearState == WearState.Player)
        {
            sellWindow.ChangeAllItemBacklight(icon, false);
        }
    }

    /// <summary>
    /// Items in the equipment frame get their own action set and are highlighted in the inventory.
    /// </summary>
    public void OnItemInEqupmentFrameClick(IconItem icon)
    {
        popUp.ShowEqupmentFrameActions(icon);
        Inventory.Instance.ChangeItemBacklight(icon, true);
    }

	#region Binoculars

	/// <summary>
	/// Chan' current binoculars state
	/// </summary>
	void OnBinocularsClick()
	{
        // Toggles the player's binoculars action; OnBinocularsOn and OnBinocularsOff handle the
        // HUD side of the change.
        m_player.FPPlayer.Binoculars.PingPong();
	}

	/// <summary>
	/// Turn binoculars OFF.
	/// </summary>
    public void OnBinocularsOff(bool fireBtn, bool zoomBtn)
    {
        // Undoes OnBinocularsOn. Fire and zoom visibility comes from the caller, because it
        // depends on the weapon in hand.
        binoculars.Close();
        crosshair.SetImageEnabled(true);
        playerWeapon.nextWeapon.interactable = playerWeapon.previosWeapon.interactable = true;
        playerWeapon.fireTrigger.GameObject.SetActive(fireBtn);
        playerWeapon.zoom.gameObject.SetActive(zoomBtn);
        flashlight.gameObject.SetActive(true);
        jumpTrigger.GameObject.SetActive(true);
        moveStateButton.button.gameObject.SetActive(true);
        mainUI.SetActive(true);
    }

	/// <summary>
	/// Turn binoculars ON.
	/// </summary>
    public void OnBinocularsOn()
    {
        // Before the binoculars view opens, pop-ups, the inventory and the equipment panel are
        // closed, and the crosshair, weapon switching, fire, zoom, flashlight, jump, run and main
        // UI are hidden or disabled.
        if (popUp.isActive)
            popUp.OnCloseButtonClick();
        if (propretiesWindow.isActive)
            propretiesWindow.Close();
        if (Inventory.Instance.isActive)
        {
            Inventory.Instance.SetActive(false);
            Singleton<AudioManager>.Instance.PlaySound("closeInventory");
        }
        if (Singleton<Equpment>.Instance.isActive)
        {
            Singleton<Equpment>.Instance.SetActive(false);
        }
        crosshair.SetImageEnabled(false);
        binoculars.Open();
        // The chained assignment makes both weapon-switch buttons non-interactive, so the weapon
        // can't change while looking through the binoculars.
        playerWeapon.nextWeapon.interactable = playerWeapon.previosWeapon.interactable = false;
        playerWeapon.fireTrigger.GameObject.SetActive(false);
        playerWeapon.zoom.gameObject.SetActive(false);
        flashlight.gameObject.SetActive(false);
        jumpTrigger.GameObject.SetActive(false);
        moveStateButton.button.gameObject.SetActive(false);
        mainUI.SetActive(false);
    }

	#endregion

	#region GUIWeapon

	#region SetEqupmentBtn

	/// <summary>
	/// If a shop is open it closes the shop; otherwise it closes the inventory, equipment and drop
	/// bag. The closing sound plays only when no drop bag was open, and input is unfrozen.
	/// </summary>
	public void OnEqupmentExitClick()
	{
        if (ShopActive)
        {
            HideShop();
        }
        else
        {
            Inventory.Instance.SetActive(false);
            Singleton<Equpment>.Instance.SetActive(false);
            if (Singleton<DropBag>.Instance.isActive)
            {
                Singleton<DropBag>.Instance.SetActive(false);
            }
            else
            {
                Singleton<AudioManager>.Instance.PlaySound("closeInventory");
            }
            EventManager.Instance.FreezeInput(false);
        }
        // The properties window is closed in either case, and input is unfrozen once more.
        if (propretiesWindow.isActive)
        {
            propretiesWindow.Close();
            EventManager.Instance.FreezeInput(false);
        }
	}

	/// <summary>
	/// If weaponSkin are not Show, Show it and Set current weapons.Skin in iut.
	/// </summary>
	/// <param name="skin">weapon's skin.</param>
    public void UpdateWeaponSkin(Sprite skin)
    {
        // Shows the skin image if it is hidden; otherwise it clears any black tint left by
        // OnHideWeapon.
        if (!playerWeapon.skin.enabled)
        {
            playerWeapon.skin.enabled = true;
        }
        else if (playerWeapon.skin.color != Color.white)
            playerWeapon.skin.color = Color.white;

        // A new weapon skin also brings back the fire and zoom buttons that HideWeaponSkin or
        // Start may have hidden.
        if (!playerWeapon.fireTrigger.GameObject.activeSelf)
        {
            playerWeapon.fireTrigger.GameObject.SetActive(true);
        }
        if (!playerWeapon.zoom.gameObject.activeSelf)
        {
            playerWeapon.zoom.gameObject.SetActive(true);
        }
        playerWeapon.skin.sprite = skin;
    }

    /// <summary>
    /// True means the weapon is put away: the skin is tinted black and the ammo text, fire, zoom
    /// and reload controls disappear. False restores all of them.
    /// </summary>
    public void OnHideWeapon(bool enable)
    {
        if (enable)
        {
            playerWeapon.skin.color = Color.black;
            playerWeapon.ammo.enabled = false;
            playerWeapon.fireTrigger.GameObject.SetActive(false);
            playerWeapon.zoom.gameObject.SetActive(false);
            playerWeapon.reload.gameObject.SetActive(false);
        }
        else
        {
            playerWeapon.skin.color = Color.white;
            playerWeapon.ammo.enabled = true;
            playerWeapon.fireTrigger.GameObject.SetActive(true);
            playerWeapon.zoom.gameObject.SetActive(true);
            playerWeapon.reload.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// Shows the ammo text and fills it with the loaded and total counts. The reload button shows
	/// only while the magazine is below capacity.
	/// </summary>
	public void UpdateAmmoCount(int ammo, int ammoCount, int totalAmmo)
	{
        if (!playerWeapon.ammo.enabled)
		{
            playerWeapon.ammo.enabled = true;
        }
        // Example: ammo 12 and totalAmmo 90 give "Ammo" then "12/90" on the next line; ammoCount
        // is not shown.
        playerWeapon.ammo.text = "Ammo" + System.Environment.NewLine + ammo.ToString() + "/" + totalAmmo.ToString();
        // With ammoCount 30, 12 rounds shows reload and 30 rounds hides it.
        if (ammo < ammoCount)
        {
            if (!playerWeapon.reload.gameObject.activeSelf)
            {
                playerWeapon.reload.gameObject.SetActive(true);
            }
        }
        else if (playerWeapon.reload.gameObject.activeSelf)
        {
            playerWeapon.reload.gameObject.SetActive(false);
        }
	}

	#endregion

    /// <summary>
    /// Resets the tint to white before hiding, so the next UpdateWeaponSkin shows the skin
    /// untinted, and hides every weapon control.
    /// </summary>
    public void HideWeaponSkin()
    {
        if (playerWeapon.skin.enabled)
        {
            playerWeapon.skin.color = Color.white;
            playerWeapon.skin.enabled = false;
        }
        playerWeapon.ammo.enabled = false;
        playerWeapon.fireTrigger.GameObject.SetActive(false);
        playerWeapon.zoom.gameObject.SetActive(false);
        playerWeapon.reload.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides only the ammo text and leaves the weapon buttons alone.
    /// </summary>
    public void HideAmmoCount()
    {
        if (playerWeapon.ammo.enabled)
        {
            playerWeapon.ammo.enabled = false;
        }
    }
    #endregion

	#endregion

	#region Shop

    /// <summary>
    /// Fills the buy pane from the NPC and the sell pane with the player's photo and the icons for
    /// that NPC, then opens both panes together with the equipment panel.
    /// </summary>
    public void ShowShop(NPC npc)
    {
        buyWindow.SetPhoto(npc.GetPhoto);
        buyWindow.LoadItems(npc);
        sellWindow.SetPhoto(Singleton<Player>.Instance.GetPhoto);
        sellWindow.AddIcons(npc);
        buyWindow.SetActive(true);
        sellWindow.SetActive(true);
        Singleton<Equpment>.Instance.SetActive(true);
    }

    /// <summary>
    /// Clears both panes, hides them and the equipment panel, then tells EventManager that the shop
    /// has closed.
    /// </summary>
    void HideShop()
    {
        buyWindow.CloseBuyWindow();
        sellWindow.CloseSellWindow();
        buyWindow.SetActive(false);
        sellWindow.SetActive(false);
        Singleton<Equpment>.Instance.SetActive(false);
        EventManager.Instance.CloseShop();
    }

    /// <summary>
    /// The highlight is cleared before the icon moves, so it doesn't stay lit in its old list.
    /// </summary>
    public void MoveForBuy(IconItem item, int count)
    {
        DisableShopBacklight(item);
        buyWindow.MoveItem(item, count);
    }

    /// <summary>
    /// Same order as MoveForBuy: clear the highlight, then take the count out of the buy list.
    /// </summary>
    public void RemoveFromBuy(IconItem item, int count)
    {
        DisableShopBacklight(item);
        buyWindow.RemoveItem(item, count);
    }

    /// <summary>
    /// Clears the highlight, then moves the count into the sell list.
    /// </summary>
    public void MoveForSell(IconItem item, int count)
    {
        DisableShopBacklight(item);
        sellWindow.MoveItem(item, count);
    }

    /// <summary>
    /// Clears the highlight, then takes the count out of the sell list.
    /// </summary>
    public void RemoveFromSell(IconItem item, int count)
    {
        DisableShopBacklight(item);
        sellWindow.RemoveItem(item, count);
    }

    /// <summary>
    /// The following one-line methods pass icons and items to the matching shop pane.
    /// </summary>
    public void CreateSellIcon(BaseItem item)
    {
        sellWindow.CreateItem(item);
    }

    public void AddSellIcon(IconItem icon)
    {
        sellWindow.AddIcon(icon);
    }

    public void AddBuyIcon(IconItem icon)
    {
        buyWindow.AddIcon(icon);
    }

    public void AddForSale(IconItem item)
    {
        sellWindow.AddForSale(item);
    }

	#endregion

    /// <summary>
    /// Opens the quantity picker, with an optional callback passed on to the window.
    /// </summary>
    public void ShowSelectWindow(PopUpHowMany.Response action, IconItem item, int count, System.Action clickCallback = null)
    {
        howManyWindow.Open(action, item, count, clickCallback);
    }

    /// <summary>
    /// The callback is passed to the properties window as it is, and may be null.
    /// </summary>
    public void ShowPropertiesWindow(BaseItem item, System.Action clickCallback = null)
    {
        propretiesWindow.Show(item, clickCallback);
    }

    /// <summary>
    /// Closes the properties window only if it is open.
    /// </summary>
    public void HidePropertiesWindow()
    {
        if (propretiesWindow.isActive)
            propretiesWindow.Close();
    }
	#endregion

    /// <summary>
    /// Start condition for the player's Interact action, added in Awake.
    /// </summary>
    private bool CanInteract()
    {
        return !Singleton<Equpment>.Instance.isActive;
    }

    /// <summary>
    /// Called when climbing starts. It disables weapon switching and hiding, the run button, the
    /// jump trigger and the binoculars button.
    /// </summary>
    private void LockUI()
    {
        playerWeapon.Lock();
        moveStateButton.Lock();
        jumpTrigger.Enabled = false;

        binocularsButton.interactable = false;
    }

    /// <summary>
    /// Called when climbing stops; it undoes LockUI.
    /// </summary>
    private void UnlockUI()
    {
        playerWeapon.Unlock();
        moveStateButton.Unlock();
        jumpTrigger.Enabled = true;

        binocularsButton.interactable = true;
    }

    /// <summary>
    /// Called when the player dies. It closes every overlay first, then unfreezes input and opens
    /// the death window.
    /// </summary>
    private void ShowDeadScreen()
    {
        if (Inventory.Instance.isActive)
        {
            Inventory.Instance.SetActive(false);
        }
        if (Singleton<Equpment>.Instance.isActive)
        {
            Singleton<Equpment>.Instance.SetActive(false);
        }
        if (Singleton<DropBag>.Instance.isActive)
        {
            Singleton<DropBag>.Instance.SetActive(false);
        }
        if (ShopActive)
        {
            HideShop();
        }
        if (propretiesWindow != null && propretiesWindow.isActive)
        {
            propretiesWindow.Close();
        }
        if (popUp != null && popUp.isActive)
        {
            popUp.OnCloseButtonClick();
        }
        if (howManyWindow != null && howManyWindow.isActive)
        {
            howManyWindow.Close();
        }
        // Mirrors OnBinocularsOff's restore, except that the fire and zoom buttons are left as
        // they are.
        if (binoculars.isActive)
        {
            binoculars.Close();
            crosshair.SetImageEnabled(true);
            playerWeapon.nextWeapon.interactable = playerWeapon.previosWeapon.interactable = true;
            flashlight.gameObject.SetActive(true);
            jumpTrigger.GameObject.SetActive(true);
            moveStateButton.button.gameObject.SetActive(true);
            mainUI.SetActive(true);
        }
        EventManager.Instance.FreezeInput(false);
        deadWindow.Open();
    }

    /// <summary>
    /// Shows usedString followed by the used item's localized name in the fading text.
    /// </summary>
    void ShowItemName(IconItem icon)
    {
        fadeText.text = usedString + LocalizationManager.GetLocalized(icon.Item.Name);
    }

    void DisableSniperSight()
    {
        SniperSight(false);
    }

    /// <summary>
    /// Scoping in hides the movement, flashlight, binoculars and jump controls and the main UI when
    /// the current weapon has a sight, and scoping out restores them whatever weapon is in hand by
    /// then (only scoping in hides the binoculars button).
    /// </summary>
    void SniperSight(bool enable)
    {
        if (enable)
        {
            Weapon weapon = Singleton<Player>.Instance.UsedWeapon;
            // Scoping in changes nothing when there is no weapon or the weapon has no sight.
            if (weapon != null && weapon.Sight != null)
            {
                if (weapon.Sight.Type == GunSight.TYPE.Sniper)
                {
                    sniperView.SetupSight(weapon.Sight);
                    sniperView.SetActive(true);
                }
                else if (weapon.Sight.Type == GunSight.TYPE.ReflexSight)
                {
                    reflexSightView.SetupSight(weapon.Sight);
                    reflexSightView.SetActive(true);
                }
                flashlight.gameObject.SetActive(false);
                moveStateButton.button.gameObject.SetActive(false);
                binocularsButton.gameObject.SetActive(false);
                jumpTrigger.GameObject.SetActive(false);
                mainUI.SetActive(false);
            }        
        }
        else
        {
            // A hidden binoculars button is the sign that scope-in ran, so a scope-out without a
            // matching scope-in leaves the HUD untouched.
            if (!binocularsButton.gameObject.activeSelf)
            {
                if (sniperView.isActive)
                {
                    sniperView.SetActive(false);
                }
                if (reflexSightView.isActive )
                {
                    reflexSightView.SetActive(false);
                }
                flashlight.gameObject.SetActive(true);
                moveStateButton.button.gameObject.SetActive(true);
                binocularsButton.gameObject.SetActive(true);
                jumpTrigger.GameObject.SetActive(true);
                mainUI.SetActive(true);
            }    
        }
    }

    /// <summary>
    /// Called on every weight state change. It shows or hides the overload label and passes the
    /// state on to the inventory button's skin.
    /// </summary>
    private void OnChangePlayerState(WeightHandler.STATE state)
    {
        if (state == WeightHandler.STATE.Stuck && !overload.enabled)
        {
            overload.enabled = true;
        }
        else if (overload.enabled)
        {
            overload.enabled = false;
        }
        inventoryButton.ChangeSkin(state);
    }

    /// <summary>
    /// Fixed, unlocalized text shown when EventManager reports a save.
    /// </summary>
    void ShowSaveText()
    {
        fadeText.text = "Game Saved";
    }


    /// <summary>
    /// Shows the text.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void ShowText(string msg)
    {
        fadeText.text = msg;
    }

    /// <summary>
    /// Checks the state of the mouse simulation mode.
    /// </summary>
    /// <returns><c>true</c>, if mouse simulation mode was checked, <c>false</c> otherwise.</returns>
    protected bool CheckMouseSimulationMode()
    {
        return SimulateTouchWithMouse;
    }

    /// <summary>
    /// Registers the control.
    /// </summary>
    /// <param name="control">Control.</param>
    public void RegisterControl(UIControl control)
    {
        if (!Controls.Contains(control))
        { 
            InputMobile.Register(control);
            Controls.Add(control);
        }
    }
    
    /// <summary>
    /// Unregisters the control.
    /// </summary>
    /// <param name="control">Control.</param>
    public void UnregisterControl(UIControl control)
    {
        // Unregisters first; List.Remove simply returns false if the control was never in the
        // list.
        InputMobile.Unregister(control);
        Controls.Remove(control);
    }

    /// <summary>
    /// Static accessor for the shared UICamera field.
    /// </summary>
    public static Camera GetUICamera()
    {
        return UICamera;
    }

    #endregion

    #region NestedClasses

    /// <summary>
    /// Inspector group for the HP text and its two fill bars, one on the HUD and one on the
    /// equipment screen.
    /// </summary>
    [System.Serializable]
    private class PlayerHp
    {
        [SerializeField]
        private Text hp;
        [SerializeField]
        private Image hp_slider;
        [SerializeField]
        private Image hp_slider_Equpment;

        /// <summary>
        /// Receives a percentage and writes it to the text and to both bars. Negative values become
        /// 0. Example: 87.6 shows "88%" and fills both bars to 0.876.
        /// </summary>
        public void Update(float hpPercent)
        {
            if (hpPercent < 0)
                hpPercent = 0;
            hp.text = Mathf.RoundToInt(hpPercent) + "%";
            hp_slider_Equpment.fillAmount = hp_slider.fillAmount = hpPercent * 0.01f;
        }
    }

    /// <summary>
    /// Inspector group for the energy text and bar.
    /// </summary>
    [System.Serializable]
    private class PlayerEnergy
    {
        [SerializeField]
        private Text energy;
        [SerializeField]
        private Image energy_slider;

        /// <summary>
        /// Example: 45.2 shows "45%" and sets the bar to 0.452; the text is rounded but the bar is
        /// not.
        /// </summary>
        public void Update(float n_energy)
        {
            int value = Mathf.RoundToInt(n_energy);
            energy.text = value.ToString() + "%";
            energy_slider.fillAmount = n_energy * 0.01f;
        }
    }

    /// <summary>
    /// Fire button. Base.Init adds the press sprite entries first, then PointerDown starts the
    /// attack and PointerUp stops it.
    /// </summary>
    [System.Serializable]
    public class FireTrigger : CustomTrigger
    {
        public override void Init()
        {
            base.Init();
            
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            // Reads UIManager's singleton instance; this Init runs from PlayerWeapon.Init in
            // UIManager.Start, so the instance is in place.
            entry.callback.AddListener(Singleton<UIManager>.Instance.OnStartFire);
            
            EventTrigger.Entry entry2 = new EventTrigger.Entry();
            entry2.eventID = EventTriggerType.PointerUp;
            entry2.callback.AddListener(Singleton<UIManager>.Instance.OnStopFire);
            
            eventTrigger.triggers.Add(entry);
            eventTrigger.triggers.Add(entry2);
        }
    }

    /// <summary>
    /// Jump button that works the same way as FireTrigger, using the jump handlers. UIManager.Start
    /// calls its Init.
    /// </summary>
    [System.Serializable]
    public class JumpTrigger : CustomTrigger
    {
        public override void Init()
        {
            base.Init();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener(Singleton<UIManager>.Instance.OnJumpDown);
            EventTrigger.Entry entry2 = new EventTrigger.Entry();
            entry2.eventID = EventTriggerType.PointerUp;
            entry2.callback.AddListener(Singleton<UIManager>.Instance.OnJumpUp);
            eventTrigger.triggers.Add(entry);
            eventTrigger.triggers.Add(entry2);
        }
    }

    /// <summary>
    /// Base for buttons that need separate press and release events, built on an EventTrigger with
    /// an optional pressed-state sprite.
    /// </summary>
    public abstract class CustomTrigger
    {
        [SerializeField]
        protected EventTrigger eventTrigger;
        [SerializeField]
        protected Image targetGraphic;
        [SerializeField]
        protected Sprite pressedSprite;
        protected Sprite defaultSprite;

        /// <summary>
        /// Null when no EventTrigger is assigned, so callers that switch it on or off need one set
        /// in the Inspector.
        /// </summary>
        public GameObject GameObject
        {
            get
            {
                if (eventTrigger != null)
                {
                    return eventTrigger.gameObject;
                }
                return null;
            }
        }

        /// <summary>
        /// Turns the EventTrigger component on or off; LockUI uses this to block the jump trigger
        /// while climbing.
        /// </summary>
        public bool Enabled
        {
            get
            { return eventTrigger.enabled; }
            set { eventTrigger.enabled = value; }
        }

        /// <summary>
        /// Saves the graphic's current sprite as the default. Only when the trigger, graphic and
        /// pressed sprite are all set does it add entries that swap sprites on press and release.
        /// </summary>
        public virtual void Init()
        {
            if (targetGraphic != null)
                defaultSprite = targetGraphic.sprite;
            if (eventTrigger != null && targetGraphic != null && pressedSprite != null)
            {
                EventTrigger.Entry down = new EventTrigger.Entry();
                down.eventID = EventTriggerType.PointerDown;
                down.callback.AddListener(SetPressedSprite);
                eventTrigger.triggers.Add(down);
                EventTrigger.Entry up = new EventTrigger.Entry();
                up.eventID = EventTriggerType.PointerUp;
                up.callback.AddListener(SetDefaultSprite);
                eventTrigger.triggers.Add(up);
            }
        }

        /// <summary>
        /// The BaseEventData parameter is unused; it exists to match the EventTrigger callback
        /// signature.
        /// </summary>
        protected void SetDefaultSprite(BaseEventData data)
        {
            if (this.targetGraphic != null)
                this.targetGraphic.sprite = defaultSprite;
        }

        protected void SetPressedSprite(BaseEventData data)
        {
            if (this.targetGraphic != null)
                this.targetGraphic.sprite = pressedSprite;
        }
    }

    /// <summary>
    /// Inspector group for the weapon panel: fire trigger, hide, next, previous, reload and zoom
    /// buttons, the weapon skin image and the ammo text.
    /// </summary>
    [System.Serializable]
    private class PlayerWeapon
    {
        public FireTrigger fireTrigger;
        public Button hideWeapon;
        public Button nextWeapon;
        public Button previosWeapon;
        public Button reload;
        public Button zoom;
        public Image skin;
        public Text ammo;
        /// <summary>
        /// Set in Init; Reload and ChangeZoom both use it, so Init has to run before either button
        /// is pressed.
        /// </summary>
        private FPPlayerEventHandler m_player;

        public void Init(FPPlayerEventHandler player)
        {
            m_player = player;
            
            // Hide goes through UIManager, while next and previous weapon go straight to the
            // Player singleton.
            hideWeapon.onClick.AddListener(Singleton<UIManager>.Instance.OnHideWeaponClick);
            nextWeapon.onClick.AddListener(Singleton<Player>.Instance.NextWeapon);
            previosWeapon.onClick.AddListener(Singleton<Player>.Instance.PreviosWeapon);
            reload.onClick.AddListener(Reload);
            zoom.onClick.AddListener(ChangeZoom);
            fireTrigger.Init();
            
            // The skin and ammo text start hidden until UpdateWeaponSkin and UpdateAmmoCount show
            // them.
            if (skin.enabled)
            {
                skin.enabled = false;
            }
            if (ammo.enabled)
            {
                ammo.enabled = false;
            }
        }

        /// <summary>
        /// The chained assignment sets all three buttons to non-interactive in one statement.
        /// </summary>
        public void Lock()
        {
            hideWeapon.interactable =
            nextWeapon.interactable =
            previosWeapon.interactable = false;
        }

        public void Unlock()
        {
            hideWeapon.interactable =
            nextWeapon.interactable =
            previosWeapon.interactable = true;
        }

        private void Reload()
        {
            m_player.Reload.TryStart();
        }
        
        /// <summary>
        /// Toggles zoom: stop is requested with the argument true while zoom is active, otherwise a
        /// start is tried.
        /// </summary>
        private void ChangeZoom()
        {
            if (m_player.Zoom.Active)
            {
                m_player.Zoom.TryStop(true);
            }
            else
            {
                m_player.Zoom.TryStart();
            }
        }
    }

    /// <summary>
    /// Run button. Its icon follows the player's Run action through start and stop callbacks rather
    /// than the click, so a run that ends for another reason also resets the icon.
    /// </summary>
    [System.Serializable]
    private class WalkRunButton
    {
        public Button button;
        public Image icon;
        public Sprite runSkin;
        public Sprite moveSkin;

        private FPPlayerEventHandler m_player;

        /// <summary>
        /// The icon starts on the walk sprite. The click toggles running, and the Run callbacks
        /// keep the sprite in step.
        /// </summary>
        public void Init(FPPlayerEventHandler player)
        { 
            m_player = player;

            icon.sprite = moveSkin;
            button.onClick.AddListener(Run);
            m_player.Run.StartCallbacks += SetRunSkin;
            m_player.Run.StopCallbacks += SetWalkSkin;
        }
        
        private void SetRunSkin()
        {
            icon.sprite = runSkin;
        }
        
        private void SetWalkSkin()
        {
            icon.sprite = moveSkin;
        }

        /// <summary>
        /// Stops running if it is active; otherwise it tries to start, and the start may be
        /// refused.
        /// </summary>
        public void Run()
        {
            if (m_player.Run.Active)
            {
                m_player.Run.Stop();
            }
            else
            {
                m_player.Run.TryStart();
            }
        }

        public void Lock()
        {
            button.interactable = false;
        }

        public void Unlock()
        {
            button.interactable = true;
        }
    }

    [System.Serializable]
    private class InventoryButton
    {
        public Button button;
        public Image skin;
        public Sprite startSkin;
        public Sprite overLoadSkin;
        public Sprite stuckSkin;

        /// <summary>
        /// Maps the three weight states to sprites. Any other value leaves the current sprite in
        /// place.
        /// </summary>
        public void ChangeSkin(WeightHandler.STATE state)
        {
            switch (state)
            {
                case WeightHandler.STATE.None:
                    skin.sprite = startSkin;
                    break;
                case WeightHandler.STATE.Overload:
                    skin.sprite = overLoadSkin;
                    break;
                case WeightHandler.STATE.Stuck:
                    skin.sprite = stuckSkin;
                    break;
            }
        }
    }

    /// <summary>
    /// Sniper scope overlay with up to three zoom buttons. currentZoom, from 1 to 3, multiplies the
    /// sight's StartZoom for the camera zoom offset.
    /// </summary>
    [System.Serializable]
    private class SniperView
    {
        [SerializeField]
        private Image scope;
        [SerializeField]
        private Button zoomX1;
        [SerializeField]
        private Button zoomX2;
        [SerializeField]
        private Button zoomX3;

        private GunSight m_sight;
        private FPCamera m_camera;
        /// <summary>
        /// Starts at 1, and SetActive(false) sets it back to 1, so each scope-in begins at the
        /// lowest step.
        /// </summary>
        private int currentZoom = 1;

        /// <summary>
        /// Counts as active if the scope image or any zoom button is showing.
        /// </summary>
        public bool isActive { get { return scope.enabled || zoomX1.gameObject.activeSelf || zoomX2.gameObject.activeSelf || zoomX3.gameObject.activeSelf; } }

        /// <summary>
        /// Needs Init to have set m_camera. It stores the sight, applies its starting zoom
        /// immediately and shows its scope image.
        /// </summary>
        public void SetupSight(GunSight gunSight)
        {
            m_sight = gunSight;
            m_camera.ZoomOffset = gunSight.StartZoom;
            m_camera.SnapZoom();
            scope.sprite = gunSight.ScopeView;
        }

        /// <summary>
        /// Subscribes to zoom wheel updates only while active. Deactivating unsubscribes, clears
        /// the camera zoom offset and resets the step.
        /// </summary>
        public void SetActive(bool enable)
        {
            if (enable)
            {
                EventManager.Instance.OnUpdateZoom += UpdateZoom;
            }
            else
            {
                EventManager.Instance.OnUpdateZoom -= UpdateZoom;
                m_camera.ZoomOffset = 0;
                currentZoom = 1;
            }

            scope.enabled = enable;
            if (m_sight != null)
            {

                // A sight with 2 zoom steps shows x1 and x2, one with 3 also shows x3, and one
                // with a single step shows no buttons.
                if (m_sight.ZoomStepCount > 1)
                {
                    zoomX1.gameObject.SetActive(enable);
                    zoomX2.gameObject.SetActive(enable);
                }
                
                if (m_sight.ZoomStepCount > 2)
                {
                    zoomX3.gameObject.SetActive(enable);
                }
            }
            else
            {
                // With no sight stored, any zoom buttons still showing are hidden.
                if (zoomX1.gameObject.activeSelf)
                {
                    zoomX1.gameObject.SetActive(false);
                }
                if (zoomX2.gameObject.activeSelf)
                {
                    zoomX2.gameObject.SetActive(false);
                }
                if (zoomX3.gameObject.activeSelf)
                {
                    zoomX3.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Stores the camera and hooks each button to its zoom step. It then calls
        /// SetActive(false); since no sight is stored yet, that hides the scope and all three
        /// buttons.
        /// </summary>
        public void  Init(FPCamera camera)
        {
            m_camera = camera;

            if (!zoomX1.gameObject.activeSelf)
            {
                zoomX1.gameObject.SetActive(true);
            }
            if (!zoomX2.gameObject.activeSelf)
            {
                zoomX2.gameObject.SetActive(true);
            }
            if (!zoomX3.gameObject.activeSelf)
            {
                zoomX3.gameObject.SetActive(true);
            }
            zoomX1.onClick.AddListener(() => { SetZoom(1); });
            zoomX2.onClick.AddListener(() => { SetZoom(2); });
            zoomX3.onClick.AddListener(() => { SetZoom(3); });
            SetActive(false);
        }

        /// <summary>
        /// Ignores the step already in use. Example: StartZoom 10 with step 3 sets a zoom offset of
        /// 30, snaps the camera and plays the zoom sound.
        /// </summary>
        private void SetZoom(int xZoom)
        {
            if (currentZoom != xZoom)
            {
                m_camera.ZoomOffset = m_sight.StartZoom * xZoom;
                m_camera.SnapZoom();
                Singleton<AudioManager>.Instance.PlaySound(Singleton<Player>.Instance.transform, "zoom");
                currentZoom = xZoom;
            }
        }

        /// <summary>
        /// Adds the step and clamps the result to 1..3. Example: step 2 plus +5 gives 3. A step
        /// above the sight's ZoomStepCount is refused, so with 2 steps, 3 is ignored.
        /// </summary>
        public void UpdateZoom(int step)
        {
            if (!isActive)
            {
                return;
            }

            int zoom = currentZoom + step;
            zoom = Mathf.Clamp(zoom, 1, 3);
            if (zoom != currentZoom)
            {
                if (m_sight != null)
                {
                    if (zoom <= m_sight.ZoomStepCount)
                    {
                        SetZoom(zoom);
                    }
                }
                else
                {
                    SetZoom(zoom);
                }
            }
        }
    }

    /// <summary>
    /// Reflex sight overlay with a single scope image; zoom is set once from the sight's StartZoom.
    /// </summary>
    [System.Serializable]
    private class ReflexSightView
    {
        [SerializeField]
        private Image scope;

        private FPCamera m_camera;

        public void Init(FPCamera fpCamera)
        {
            m_camera = fpCamera;
        }

        public void SetupSight(GunSight gunSight)
        {
            m_camera.ZoomOffset = gunSight.StartZoom;
            m_camera.SnapZoom();
            scope.sprite = gunSight.ScopeView;
            
        }

        public bool isActive { get { return scope.enabled; } }

        public void SetActive(bool enable)
        {
            // Switching off clears the camera zoom offset; switching on only shows the image,
            // because SetupSight has already set the zoom.
            if (!enable)
            {
                m_camera.ZoomOffset = 0;
            }
            scope.enabled = enable;
        }
    }  

    /// <summary>
    /// Damage feedback: a red flash whose strength depends on remaining HP, a heavier splash at low
    /// HP, and an arrow pointing toward the source.
    /// </summary>
    [System.Serializable]
    private class DamageView
    {
        /// <summary>
        /// Only damage types in this list produce any feedback; it can be edited in the Inspector.
        /// </summary>
        [SerializeField]
        private List<DamageInfo.DamageType> damageToDisplay = new List<DamageInfo.DamageType>()
        { 
            DamageInfo.DamageType.Unknown,
            DamageInfo.DamageType.KillZone,
            DamageInfo.DamageType.Fall,
            DamageInfo.DamageType.Impact,
            DamageInfo.DamageType.Bullet,
            DamageInfo.DamageType.Explosion,
            DamageInfo.DamageType.Physical,
            DamageInfo.DamageType.Radiation,
            DamageInfo.DamageType.Chemical,
            DamageInfo.DamageType.Heat,
            DamageInfo.DamageType.Psycho,
            DamageInfo.DamageType.Hungry,
            DamageInfo.DamageType.Thirsty
        };
        [SerializeField]
        private Image fullScreenSplash;
        [SerializeField]
        private float fullScreenSplashDelay = 0.2f;
        /// <summary>
        /// Minimum seconds between full-screen flashes; direction arrows are not limited by it.
        /// </summary>
        [SerializeField]
        private float minDamageDisplaydelay = 0.5f;
        private float lastDamageDisplayTime;

        [SerializeField]
        private Image splashImage;

        [SerializeField]
        private Image arrowImage;
        [SerializeField]
        private Transform arrow;

        private FPPlayerEventHandler m_player;

        /// <summary>
        /// Assigns ShowDamage with =, replacing any earlier handler, and makes all three images
        /// fully transparent at once, since a duration of 0 applies immediately.
        /// </summary>
        public void Init(FPPlayerEventHandler player)
        {
            m_player = player;
            m_player.HUDFlashDamage = ShowDamage;
            fullScreenSplash.CrossFadeAlpha(0, 0, true);
            splashImage.CrossFadeAlpha(0, 0, true);
            arrowImage.CrossFadeAlpha(0, 0, true);
        }

        public void ShowDamage(DamageInfo info)
        {
            if (!damageToDisplay.Contains(info.Type))
            {
                return;
            }
            // The arrow is shown before the rate check, so every hit with a source updates it,
            // even hits that are too close together to flash.
            if (info.Source != null)
            {
                ShowArrow(info);
            }
            // Example: with a 0.5 s delay, hits at 10.0 and 10.3 flash once and the hit at 10.3
            // only moves the arrow.
            if (Time.time - lastDamageDisplayTime < minDamageDisplaydelay)
            {
                return;
            }
            lastDamageDisplayTime = Time.time;
            float hp = m_player.GetPlayerHpPercent();
            // The flash gets stronger as HP falls: 80 or more gives 0.4, 50 or more 0.6, 20 or
            // more 0.7, 1 or more 0.8. Each flash jumps to that alpha and fades over
            // fullScreenSplashDelay.
            if (hp >= 80)
            {
                fullScreenSplash.CrossFadeAlpha(0.4f, 0, true);
                fullScreenSplash.CrossFadeAlpha(0, fullScreenSplashDelay, true);
            }
            else
            {
                if (hp >= 50)
                {
                    fullScreenSplash.CrossFadeAlpha(0.6f, 0, true);
                    fullScreenSplash.CrossFadeAlpha(0, fullScreenSplashDelay, true);
                }
                else if (hp >= 20)
                {
                    fullScreenSplash.CrossFadeAlpha(0.7f, 0, true);
                    fullScreenSplash.CrossFadeAlpha(0, fullScreenSplashDelay, true);
                }
                else if (hp >= 1)
                {
                    fullScreenSplash.CrossFadeAlpha(0.8f, 0, true);
                    fullScreenSplash.CrossFadeAlpha(0, fullScreenSplashDelay, true);
                }
                else
                {
                    // Below 1 percent, both the full flash and the splash image start fully opaque
                    // and fade over 2 seconds.
                    fullScreenSplash.CrossFadeAlpha(1f, 0, true);
                    fullScreenSplash.CrossFadeAlpha(0, 2.0f, true);
                    splashImage.CrossFadeAlpha(1, 0, true);
                    splashImage.CrossFadeAlpha(0, 2.0f, true);
                }
            }
        }

        private void ShowArrow(DamageInfo info)
        {
            // Drops the vertical part, so the angle measures only horizontal bearing.
            Vector3 direction = info.Source.position - m_player.transform.position;
            direction.y = 0;
            // Vector3.Angle gives an unsigned 0..180 angle between facing and the source
            // direction.
            float angle = Vector3.Angle(m_player.transform.TransformDirection(Vector3.forward), direction);
            Vector3 localSource = m_player.transform.InverseTransformPoint(info.Source.position);
            // The sign of Atan2 on the source's local x and z tells whether it is left or right,
            // and sets which way the arrow turns about the screen axis.
            arrow.transform.rotation = Quaternion.AngleAxis(angle, Mathf.Sign(Mathf.Atan2(localSource.x, localSource.z)) * -Vector3.forward);
            arrowImage.CrossFadeAlpha(1, 0, true);
            // The arrow appears at full alpha and fades over 3 seconds.
            arrowImage.CrossFadeAlpha(0, 3f, true);
        }
    }

    /// <summary>
    /// Loading screen subscribed to SceneLoadManager in OnEnable; it shows a root panel and a
    /// progress bar.
    /// </summary>
    [System.Serializable]
    private class LevelSplashScreen
    {
        [SerializeField]
        private RectTransform root;
        [SerializeField]
        private Image progressbar;

        /// <summary>
        /// Does nothing unless both references are set. The XOR calls SetActive only when the
        /// current state differs from the one requested, and hiding resets the bar to empty.
        /// </summary>
        public void SetActive(bool enable)
        {
            if (root != null && progressbar != null)
            {
                if (root.gameObject.activeSelf ^ enable)
                {
                    root.gameObject.SetActive(enable);
                }
                if (!enable && progressbar.fillAmount > 0)
                {
                    progressbar.fillAmount = 0;
                }
            }
        }

        public void UpdateProgressBar(float progress)
        {
            // Writes progress straight into fillAmount, which Image keeps within 0..1.
            if (progressbar != null) progressbar.fillAmount = progress;
        }
    }
    #endregion
}
