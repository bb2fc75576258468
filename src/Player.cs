/*
 * Drives the first-person player as a persistent singleton that links the FP controller, camera,
 * input and event handler to weapons, equipment, energy, items, money and saves. Awake, on the
 * surviving instance only, initialises helpers and registers condition and callback delegates on
 * each FPPlayer activity, so those activities ask this class whether they may start and what to
 * do. OnEnable and OnDisable subscribe and unsubscribe the same set of game-wide events, covering
 * item use, equipment and inventory changes, shop purchases, footsteps, scene changes, respawn and
 * saving. Update feeds horizontal speed into weapon sway and energy drain each frame. The
 * unhideWeapon flag is shared by climbing and binoculars so that only a weapon they hid themselves
 * is shown again afterwards.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using Localization;
using UnityEngine.UI;

/// <summary>
/// The AudioSource requirement is what lets the AudioSource getter and footstep playback rely on
/// GetComponent returning a component.
/// </summary>
[RequireComponent(typeof(HitMaker), typeof(AudioSource))]
public class Player : Singleton<Player>
{
	[SerializeField] private LocalizedStringBundle playerName;
	public LocalizedStringBundle PlayerName => playerName;

	/// <summary>
	/// Current look sensitivity, first taken from the input in Awake and then from settings in
	/// Load; PlayerFreeze and SetupMouseLook write it back to the input after zoom has changed it.
	/// </summary>
	private Vector2 m_sensivity;

	[SerializeField]
	private Sprite photo;

	[SerializeField]
	private Vector2 zoomSensivity = Vector2.one;

	[SerializeField]
	private PlayerWeapon weaponHolder;

	[SerializeField]
	private float money;

	private float defaultMoneyAmount;

	[SerializeField]
	private FlashLight flashLight;

	[SerializeField]
	private WeightHandler weightHandler;

	[SerializeField]
	private EnergyHandler energyHandler;

	private PlayerEyes eyes;
	/// <summary>
	/// Passed to PlayerEyes in Awake only, so later changes in the Inspector have no effect on the
	/// running instance.
	/// </summary>
	[SerializeField, Space(5), Range(0.1f, 5)] private float itemLookDistance = Config.itemViewDistance;
	[SerializeField] private LayerMask itemMask;
	[SerializeField] private LayerMask itemBlockingMask;

	/// <summary>
	/// Set when binoculars or climbing hid a weapon that was visible, and cleared once UnHideWeapon
	/// restores it; it stays false when the weapon was already hidden, so that weapon is left
	/// hidden.
	/// </summary>
	private bool unhideWeapon = false;

	private AudioSource m_AudioSource;

	private Vector3 flatVelocity;

	private List<BaseItem> equipment = new List<BaseItem>();
	public List<BaseItem> Equipment => equipment;

	private FPPlayerEventHandler fpPlayer;
	private FPPlayerDamageHandler fpPlayerDamageHandler;
	private FPController fpController;
	private FPCamera fpCamera;
	private FPInputMobile m_input;

	public Action<float> OnUpdateEnergy;

	public WeightHandler.ChangeState OnChangeState;

	[SerializeField] private float itemRadius = 1f;
	[SerializeField] private LayerMask dropItemLayerMask;

	/// <summary>
	/// Layer indices are resolved once in Awake by name; HideSniper assigns them to the weapon's
	/// child objects.
	/// </summary>
	private int hideWeaponLayer;
	private int showWeaponLayer;

	public float MouseLookSensivity
	{
		// The setter always writes the same value to both axes, so reading x alone gives the whole
		// uniform sensitivity.
		get { return m_sensivity.x; }
		set
		{
			m_sensivity.x = m_sensivity.y = value;
		}
	}
	public float ZoomSensivity
	{
		get { return zoomSensivity.x; }
		set
		{
			zoomSensivity.x = zoomSensivity.y = value;
		}
	}

	/// <summary>
	/// Looks the component up on first access and caches it; Start assigns the same field directly.
	/// </summary>
	public AudioSource AudioSource
	{
		get
		{
			if (m_AudioSource != null)
			{
				return m_AudioSource;
			}
			else
			{
				m_AudioSource = GetComponent<AudioSource>();
				return m_AudioSource;
			}
		}
	}

	public Sprite GetPhoto
	{
		get
		{
			return photo;
		}
	}

	public FPPlayerEventHandler FPPlayer
	{
		get
		{
			if (fpPlayer != null)
			{
				return fpPlayer;
			}
			else
			{
				fpPlayer = GetComponent<FPPlayerEventHandler>();
				return fpPlayer;
			}
		}
	}
	public FPPlayerDamageHandler DamageHandler
	{
		get
		{
			if (fpPlayerDamageHandler != null)
			{
				return fpPlayerDamageHandler;
			}
			else
			{
				fpPlayerDamageHandler = GetComponent<FPPlayerDamageHandler>();
				return fpPlayerDamageHandler;
			}
		}
	}
	public FPController FPController
	{
		get
		{
			if (fpController != null)
			{
				return fpController;
			}
			else
			{
				fpController = GetComponent<FPController>();
				return fpController;
			}
		}
	}
	public FPCamera FPCamera
	{
		get
		{
			if (fpCamera != null)
			{
				return fpCamera;
			}
			else
			{
				fpCamera = GetComponentInChildren<FPCamera>();
				return fpCamera;
			}
		}
	}

	public ToxicityHandler ToxicityHandler
	{
		get; private set;
	}
	
	public RadiationHandler RadiationHandler
	{
		get; private set;
	}

	public HungryHandler HungryHandler
	{
		get; private set;
	}

	public BleedingHandler BleedingHandler
	{
		get; private set;
	}

	public float Money
	{
		get
		{
			return money;
		}
		set
		{
			money = value;
		}
	}

	public int WeaponCount
	{
		get
		{
			return weaponHolder.WeaponCount;
		}
	}

	public Weapon UsedWeapon
	{
		get
		{
			return weaponHolder.UsedWeapon;
		}
	}

	/// <summary>
	/// A second Player destroys its own object and skips all setup, so only the first instance
	/// registers delegates. Order matters: the energy handler is initialised before the weight
	/// handler that receives it, and eyes is created before its GetLookItem is handed to
	/// EventManager.
	/// </summary>
	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;

			DontDestroyOnLoad(gameObject);

			energyHandler.Init(this);

			weightHandler.Init(this, energyHandler);

			weaponHolder.Init(this);

			hideWeaponLayer = LayerMask.NameToLayer("CameraHide");
			showWeaponLayer = LayerMask.NameToLayer("Weapon");

			m_input = GetComponent<FPInputMobile>();

			// The input's starting sensitivity becomes the baseline here; Load in Start may
			// replace it with the saved setting.
			m_sensivity = m_input.MouseLookSensitivity;

			m_input.OnDefaultState = SetupMouseLook;

			RadiationHandler = GetComponentInChildren<RadiationHandler>();
			ToxicityHandler = GetComponentInChildren<ToxicityHandler>();
			HungryHandler = GetComponentInChildren<HungryHandler>();
			BleedingHandler = GetComponentInChildren<BleedingHandler>();

			eyes = new PlayerEyes(this, itemLookDistance, itemBlockingMask, itemMask);

			EventManager.Instance.GetLookItem = eyes.GetLookItem;

			FPPlayer.Run.StartCallbacks += OnStartRun;
			FPPlayer.Run.StopCallbacks += OnStopRun;
			FPPlayer.Run.StartConditions += CanStartRun;

			FPPlayer.Climb.StartConditions += CanClimb;
			FPPlayer.Climb.StartCallbacks += HideWeapon;
			FPPlayer.Climb.StopCallbacks += UnHideWeapon;

			FPPlayer.Reload.StartConditions += CanReload;
			FPPlayer.Reload.StartCallbacks += ReloadWeapon;
			FPPlayer.Reload.FailStartCallbacks += FireEmpty;

			FPPlayer.Zoom.StartConditions += CanZoomOn;
			FPPlayer.Zoom.StopConditions += CanZoomOff;
			FPPlayer.Zoom.StartCallbacks += ZoomOn;
			FPPlayer.Zoom.StopCallbacks += ZoomOff;

			FPPlayer.Binoculars.StartConditions += CanUseBinoculars;
			// The same check guards both starting and stopping binoculars, so they cannot be
			// lowered while zoom is active or the weapon is in the middle of hiding.
			FPPlayer.Binoculars.StopConditions += CanUseBinoculars;
			FPPlayer.Binoculars.StartCallbacks += OnBinocularsOn;
			FPPlayer.Binoculars.StopCallbacks += OnBinocularsOff;

			FPPlayer.Jump.StartConditions += CanJump;
			FPPlayer.Jump.StartCallbacks += OnJump;

			FPPlayer.Interact.StartConditions += CanInteract;
			FPPlayer.Interact.StartCallbacks += OnInteract;

			FPPlayer.Attack.StartConditions += CanAttack;
			FPPlayer.Attack.StartCallbacks += FireOn;
			FPPlayer.Attack.StopCallbacks += FireOff;
			FPPlayer.Attack.FailStartCallbacks += FireEmpty;

			FPPlayer.WearWeapon.StartConditions += CanSetWeapon;
			FPPlayer.WearWeapon.StartCallbacks += WearWeapon;

			// FPPlayer is given a predicate here rather than a callback list; it reports whether
			// the held weapon has a sight.
			FPPlayer.IsSniper = IsSniper;

			FPPlayer.Dead.StartCallbacks += OnDead;
		}
	}

	// Use this for initialization
	void Start()
	{
		// Footstep playback reads this field directly rather than going through the lazy getter,
		// so it is filled here.
		m_AudioSource = GetComponent<AudioSource>();

		Load();

		var cheatManagers = FindObjectsOfType<CheatManager>();

		foreach (var cheatManager in cheatManagers)
		{
			cheatManager.OnCheatEntered.AddListener(OnCheat);
		}
	}

	/// <summary>
	/// Accepts exactly two tokens, the cheat name and a value, for example the energy cheat name
	/// followed by "0.5", which sets the energy drain speed to 0.5. Any other count or an
	/// unparsable value is ignored without calling onResult; this parse uses the current culture,
	/// unlike the invariant parsing in Heal.
	/// </summary>
	private void OnCheat(string[] parameters, Action<string> onResult)
	{
		if (parameters.Length != 2)
		{
			return;
		}
		if (parameters[0] == Cheats.EnergyCheat)
		{
			float value = 0f;
			if (float.TryParse(parameters[1], out value))
			{
				OnEnergyCheat(value, onResult);
			}
		}
	}

	private void OnEnergyCheat(float value, Action<string> onResult)
	{
		energyHandler.ReduceEnergySpeed = value;

		if (onResult != null)
		{
			onResult($"Energy reduce was set to {value}");
		}
	}

	void OnEnable()
	{
		// Runs after Awake and before Start, so on first enable this captures the serialized
		// amount before Load overwrites money; Load falls back to it when no save exists.
		defaultMoneyAmount = money;

		// eyes exists only on the instance that passed Awake; a duplicate is destroyed at the end
		// of the frame but still gets OnEnable, and this check keeps it from dereferencing null.
		if (eyes != null)
		{
			EventManager.Instance.OnViewFieldEnter += eyes.AddInteractionObject;
			EventManager.Instance.OnViewFieldExit += eyes.RemoveInteractionObject;
			EventManager.Instance.OnDestroyPickUpItem += eyes.UpdateLookItem;
		}

		EventManager.Instance.OnFreezeInput += PlayerFreeze;

		EventManager.Instance.OnUseItem += UseItem;

		Equpment.Instance.OnWearItem += Equpment_OnWearItem;
		Equpment.Instance.OnCreateItem += Equpment_OnCreateItem;
		Equpment.Instance.OnTakeOffItem += Equpment_OnRemoveItem;
		Equpment.Instance.OnDropItem += Equpment_OnDropItem;

		Inventory.OnAddItem += Inventory_OnAddItem;
		Inventory.OnDropItem += Inventory_OnDropItem;

		DropBag.Instance.OnGetItem += DropBag_OnGetItem;

		Window.OnShopAction += Window_OnShopAction;

		// This getter call also fills the fpCamera field that TryDropItem reads directly.
		FPCamera.BobStepCallback += PlayFootStepSound;

		EventManager.Instance.OnSniperZoom += HideSniper;
		EventManager.Instance.OnSceneChanged += UpdateTransform;

		EventManager.Instance.OnLevelReloadEnd += Reborn;

		EventManager.Instance.OnSaveGame += Save;
	}

	void OnDisable()
	{
		if (eyes != null)
		{
			EventManager.Instance.OnViewFieldEnter -= eyes.AddInteractionObject;
			EventManager.Instance.OnViewFieldExit -= eyes.RemoveInteractionObject;
			EventManager.Instance.OnDestroyPickUpItem -= eyes.UpdateLookItem;
		}

		EventManager.Instance.OnFreezeInput -= PlayerFreeze;

		EventManager.Instance.OnUseItem -= UseItem;

		Equpment.Instance.OnWearItem -= Equpment_OnWearItem;
		Equpment.Instance.OnCreateItem -= Equpment_OnCreateItem;
		Equpment.Instance.OnTakeOffItem -= Equpment_OnRemoveItem;
		Equpment.Instance.OnDropItem -= Equpment_OnDropItem;

		Inventory.OnAddItem -= Inventory_OnAddItem;
		Inventory.OnDropItem -= Inventory_OnDropItem;

		DropBag.Instance.OnGetItem -= DropBag_OnGetItem;

		Window.OnShopAction -= Window_OnShopAction;

		FPCamera.BobStepCallback -= PlayFootStepSound;

		EventManager.Instance.OnSniperZoom -= HideSniper;
		EventManager.Instance.OnSceneChanged -= UpdateTransform;

		EventManager.Instance.OnLevelReloadEnd -= Reborn;

		EventManager.Instance.OnSaveGame -= Save;
	}

	/// <summary>
	/// Vertical velocity is dropped so that jumping and falling do not count as movement; a
	/// velocity of (3, -2, 4) becomes (3, 0, 4) with speed 5.
	/// </summary>
	void Update()
	{
		flatVelocity = FPController.Velocity;
		flatVelocity.y = 0;

		float speed = flatVelocity.magnitude;
		MoveWeapon(speed);

		energyHandler.ReduceEnergy(speed);
	}

	void OnStartRun()
	{
		var weapon = weaponHolder.UsedWeapon;
		if (weapon != null && weapon.gameObject.activeSelf)
		{
			weapon.Run(true);
		}
	}

	void OnStopRun()
	{
		var weapon = weaponHolder.UsedWeapon;
		if (weapon != null && weapon.gameObject.activeSelf)
		{
			weapon.Run(false);
		}
	}

	bool CanSetWeapon(int cellIndex)
	{
		if (FPPlayer.Binoculars.Active)
			return false;
		if (!weaponHolder.CanSetWeapon(cellIndex))
			return false;
		return true;
	}

	/// <summary>
	/// Any reload in progress is cancelled and zoom is reset before the swap coroutine starts. The
	/// WearWeapon activity is then stopped at once, so it works as a one-shot trigger while the
	/// change itself runs in the coroutine.
	/// </summary>
	void WearWeapon(int cellIndex)
	{
		if (FPPlayer.Reload.Active)
		{
			FPPlayer.Reload.Stop(0f);
		}

		ResetZoom();
		StartCoroutine(weaponHolder.Change(PlayerWeapon.UpdateType.Set, cellIndex));

		FPPlayer.WearWeapon.TryStop(cellIndex, true);
	}

	bool IsSniper()
	{
		if (weaponHolder.UsedWeapon != null)
		{
			return weaponHolder.UsedWeapon.Sight != null;
		}
		return false;
	}

	private bool CanClimb()
	{
		// Climbing is refused while zoom, binoculars or reload is active, because starting a climb
		// hides the weapon.
		return !FPPlayer.Zoom.Active && !FPPlayer.Binoculars.Active && !FPPlayer.Reload.Active;
	}

	/// <summary>
	/// Clears the Dead state, resets view rotation and camera state, restores health and energy,
	/// re-enables input and the weapon, then calls Load so saved health, energy and money override
	/// the fresh defaults.
	/// </summary>
	private void Reborn()
	{
		FPPlayer.SetState("Dead", false, true, false);
		FPPlayer.Rotation.Set.Invoke(Vector2.zero);
		FPCamera.SetRotation(new Vector2(FPCamera.Transform.eulerAngles.x, FPCamera.Transform.eulerAngles.y));

		FPCamera.ResetState();

		DamageHandler.NewSpawn();
		energyHandler.ResetEnergy();
		FPPlayer.Stop.Send.Invoke();

		m_input.AllowGameplayInput = true;

		EnableWeapon();
		weaponHolder.Retrive();
		flashLight.Reset();

		Load();
	}

	/// <summary>
	/// Zoom is stopped before the death event is raised. StopAllCoroutines then cancels any heal,
	/// deradiation or binocular coroutines that this component has running.
	/// </summary>
	private void OnDead()
	{
		if (FPPlayer.Zoom.Active)
		{
			FPPlayer.Zoom.Stop(0f);
		}

		EventManager.Instance.PlayerDie(this);
		DisableWeapon();
		StopAllCoroutines();
	}

	private void UpdateTransform(SpawnPoint point)
	{
		FPController.SetPosition(point.playerPosition);
		FPCamera.SetRotation(point.playerRotation.eulerAngles);
	}

	private void SetupMouseLook()
	{
		// Registered as the input's OnDefaultState callback in Awake, and restores the unzoomed
		// sensitivity.
		m_input.MouseLookSensitivity = m_sensivity;
	}

	private void Equpment_OnCreateItem(IconItem icon)
	{
		// Hand items go to the weapon holder, and head, body, leg and armour-slot items count as armour.
		// Anything else only plays a generic sound. The check uses flags, so an item with several
		// wear bits matches the first branch that fits.
		if ((icon.Item.WearType & (WearTypes.LeftHand | WearTypes.RightHand)) != 0)
		{
			weaponHolder.CreateWeapon(icon);
		}
		else
		if ((icon.Item.WearType & (WearTypes.Head | WearTypes.Body | WearTypes.Legs | WearTypes.ArmorSlot)) != 0)
		{
			equipment.Add(icon.Item);
			UpdateEqupmentArmor();
			PlayArmorSound(icon.Item.WearType, true);
		}
		else
		{
			AudioManager.Instance.PlaySound("wearItem");
		}
	}

	private void Equpment_OnWearItem(IconItem icon)
	{
		if ((icon.Item.WearType & (WearTypes.LeftHand | WearTypes.RightHand)) != 0)
		{
			weaponHolder.EquipWeapon(icon);
		}
		else
		if ((icon.Item.WearType & (WearTypes.Head | WearTypes.Body | WearTypes.Legs | WearTypes.ArmorSlot)) != 0)
		{
			equipment.Add(icon.Item);
			UpdateEqupmentArmor();
			PlayArmorSound(icon.Item.WearType, true);
		}
		else
		{
			AudioManager.Instance.PlaySound("wearItem");
		}
	}

	private void Equpment_OnRemoveItem(IconItem icon)
	{
		if ((icon.Item.WearType & (WearTypes.LeftHand | WearTypes.RightHand)) != 0)
		{
			weaponHolder.RemoveWeapon(icon);
		}
		else
		if ((icon.Item.WearType & (WearTypes.Head | WearTypes.Body | WearTypes.Legs | WearTypes.ArmorSlot)) != 0)
		{
			equipment.Remove(icon.Item);
			UpdateEqupmentArmor();
			PlayArmorSound(icon.Item.WearType, false);
		}
		else
		{
			AudioManager.Instance.PlaySound("removeItem");
		}
	}

	/// <summary>
	/// The switch compares the whole value, so an item whose WearType combines several flags
	/// matches no case and plays no sound.
	/// </summary>
	private void PlayArmorSound(WearTypes wearType, bool wear)
	{
		switch (wearType)
		{
			case WearTypes.Head:
				if (wear)
				{
					AudioManager.Instance.PlaySound("onWearHelmet");
				}
				else
				{
					AudioManager.Instance.PlaySound("onRemoveHelmet");
				}
				break;
			case WearTypes.Body:
				if (wear)
				{
					AudioManager.Instance.PlaySound("onWearBodyArmor");
				}
				else
				{
					AudioManager.Instance.PlaySound("onRemoveBodyArmor");
				}
				break;
			case WearTypes.Legs:
				if (wear)
				{
					AudioManager.Instance.PlaySound("onWearBoots");
				}
				else
				{
					AudioManager.Instance.PlaySound("onRemoveBoots");
				}
				break;
			case WearTypes.ArmorSlot:
				if (wear)
				{
					AudioManager.instance.PlaySound("onWearBodyArmor");
				}
				else
				{
					AudioManager.instance.PlaySound("onRemoveBodyArmor");
				}
				break;
		}
	}

	/// <summary>
	/// Rebuilds the armor total from the whole list on every change rather than adjusting it
	/// incrementally; items that are not ArmorItem are skipped. For example, a helmet of Strength
	/// 10 and body armor of 25 give 35. The capacity of twice the item count is only a starting
	/// size for the feature list.
	/// </summary>
	private void UpdateEqupmentArmor()
	{
		int armor = 0;

		var armorFeatures = new List<ArmorFeature>(equipment.Count * 2);

		ArmorItem armorItem = null;
		foreach (var item in equipment)
		{
			armorItem = item as ArmorItem;

			if (armorItem != null)
			{
				armor += armorItem.Strength;
				if (armorItem.Features != null)
				{
					armorFeatures.AddRange(armorItem.Features);
				}
			}
		}

		Equpment.Instance.UpdateArmor(armor);
		Equpment.Instance.UpdateArmorFeatureView(armorFeatures);
	}

	/// <summary>
	/// Weapons stop zoom before leaving the holder, and armor goes through the take-off path so the
	/// armor total and sound update. Every dropped item then spawns its world pickup, and the icon
	/// is destroyed.
	/// </summary>
	private void Equpment_OnDropItem(IconItem icon)
	{
		if (icon.Item is WeaponItem)
		{
			FPPlayer.Zoom.Stop(0f);
			weaponHolder.DropWeapon(icon);
		}
		else
		if (icon.Item is ArmorItem)
		{
			Equpment_OnRemoveItem(icon);
		}

		DropItem(icon.Item);
		Destroy(icon.gameObject);
	}

	private void Inventory_OnAddItem(BaseItem item)
	{
		AmmoItem ammo = item as AmmoItem;
		if (ammo != null)
		{
			UpdateAmmoCount(ammo);
		}
	}

	/// <summary>
	/// The ammo count is refreshed before the drop, so the held weapon can take the reduced supply
	/// into account.
	/// </summary>
	private void Inventory_OnDropItem(BaseItem item)
	{
		AmmoItem ammo = item as AmmoItem;
		if (ammo != null)
		{
			UpdateAmmoCount(ammo);
		}
		DropItem(item);
	}

	private void DropBag_OnGetItem(BaseItem item)
	{
		AmmoItem ammo = item as AmmoItem;
		if (ammo != null)
		{
			UpdateAmmoCount(ammo);
		}
	}

	/// <summary>
	/// Only one item kind applies per use, tested in the order drug, energy, battery. The energy
	/// boost applies only below 100 energy and is removed by DisableEnergyKit after energy.Energy
	/// seconds, so that field acts as a duration; repeated uses stack the boost.
	/// </summary>
	private void UseItem(IconItem icon)
	{
		DrugItem drug = icon.Item as DrugItem;
		if (drug != null)
		{
			ScriptExecutor executor = FindObjectOfType<ScriptExecutor>();
			if (executor)
			{
				executor.ExecuteScript(drug.HealPower);
			}
		}
		else
		{
			EnergyItem energy = icon.Item as EnergyItem;
			if (energy != null)
			{
				if (energyHandler.Energy < 100)
				{
					energyHandler.GrowthSpeed += Config.energyKit;
					Invoke("DisableEnergyKit", energy.Energy);
				}
			}
			else
			{
				BatteryItem battery = icon.Item as BatteryItem;
				if (battery != null)
				{
					flashLight.Recharge(Config.flashlightTime);
				}
			}
		}

		// The use sound is looked up by the item's runtime type name and is skipped while a clip
		// of that name is still playing, so rapid repeated uses do not layer sounds.
		string clipName = AudioManager.Instance.GetClipName(icon.Item.GetType().Name);

		if (!AudioManager.Instance.isPlaying(clipName))
		{
			AudioManager.Instance.PlaySound(transform, icon.Item.GetType().Name);
		}
	}
	/// <summary>
	/// Both arguments arrive as strings and are parsed with the invariant culture, so "1.5" reads
	/// the same in every locale. This coroutine ends as soon as DoHeal is started, so a caller that
	/// yields on it does not wait for the healing to finish.
	/// </summary>
	public IEnumerator Heal(string amount, string time)
	{
		float delay = 0f;

		if (!float.TryParse(time, NumberStyles.Float, CultureInfo.InvariantCulture, out delay))
		{
			Debug.LogError("Heal should take float parameter as delay");
			yield break;
		}

		float amountValue = 0;
		if (!float.TryParse(amount, NumberStyles.Float, CultureInfo.InvariantCulture, out amountValue))
		{
			Debug.LogError("Value should be float");
			yield break;
		}

		StartCoroutine(DoHeal(amountValue, delay));
	}

	/// <summary>
	/// Heals at amount/time per second; for example, 50 over 5 seconds gives 10 HP per second,
	/// about 0.17 per frame at 60 fps. A heal is applied before the elapsed-time check, so the
	/// final frame can add slightly more than the requested amount.
	/// </summary>
	private IEnumerator DoHeal(float amount, float time)
	{
		float startTime = Time.time;
		while (true)
		{
			DamageHandler.Heal(amount / time * Time.deltaTime);

			if (Time.time - startTime >= time)
			{
				yield break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Unlike Heal, this one does the waiting itself, so a caller that yields on it is held for the
	/// parsed number of seconds.
	/// </summary>
	public IEnumerator Wait(string amount)
	{
		float parameter = 0f;
		if (!float.TryParse(amount, NumberStyles.Float, CultureInfo.InvariantCulture, out parameter))
		{
			Debug.LogError("Wait should take float parameter");
			yield break;
		}

		Debug.Log("Waiting");
		yield return new WaitForSeconds(parameter);
	}

	public IEnumerator Deradiate(string amount, string time)
	{
		float delay = 0f;

		if (!float.TryParse(time, NumberStyles.Float, CultureInfo.InvariantCulture, out delay))
		{
			Debug.LogError("Damage should take float parameter as delay");
			yield break;
		}

		float amountValue = 0;
		if (!float.TryParse(amount, NumberStyles.Float, CultureInfo.InvariantCulture, out amountValue))
		{
			Debug.LogError("Value should be float");
			yield break;
		}

		StartCoroutine(DoDeradiate(amountValue, delay));
	}

	/// <summary>
	/// Works like DoHeal at amount/time per second, but it ends only once elapsed time strictly
	/// exceeds the duration.
	/// </summary>
	private IEnumerator DoDeradiate(float amount, float time)
	{
		float startTime = Time.time;
		while (true)
		{
			RadiationHandler.Deradiate(amount / time * Time.deltaTime);

			if (Time.time - startTime > time)
			{
				yield break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Called by name through Invoke in UseItem, which undoes exactly one energy kit boost.
	/// </summary>
	private void DisableEnergyKit()
	{
		energyHandler.GrowthSpeed -= Config.energyKit;
	}

	private void UpdateAmmoCount(AmmoItem ammo)
	{
		if (weaponHolder.UsedWeapon != null)
		{
			weaponHolder.UsedWeapon.CheckAmmo(ammo);
		}
	}

	bool CanJump()
	{
		if (FPController.StateEnabled("Freeze"))
		{
			return false;
		}
		if (FPController.StateEnabled("Crouch"))
		{
			return false;
		}
		if (FPController.StateEnabled("Stuck"))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The 0.2 threshold uses the full velocity, including its vertical part, unlike the flattened
	/// speed in Update.
	/// </summary>
	bool CanStartRun()
	{
		if (energyHandler.Energy < Config.minRunEnergy)
			return false;
		if (FPController.Velocity.magnitude < 0.2f)
			return false;

		return true;
	}
	bool CanUseBinoculars()
	{
		if (FPPlayer.Zoom.Active)
		{
			Debug.Log("[Binoculars] Can't use Zoom Active");
			return false;
		}
		if (weaponHolder.HideWeaponNow)
		{
			Debug.Log("[Binoculars] Can't use HideWeaponNow");
			return false;
		}

		return true;
	}
	/// <summary>
	/// If the weapon is already hidden it stays hidden afterwards (unhideWeapon false). If it is
	/// visible, EnableBinoculars hides it first and the flag ensures OnBinocularsOff brings it
	/// back. A frozen camera is unfrozen so the binocular view can be used.
	/// </summary>
	void OnBinocularsOn()
	{
		if (weaponHolder.UsedWeapon != null)
		{
			if (weaponHolder.UsedWeapon.InHideState)
			{
				unhideWeapon = false;
				UIManager.Instance.OnBinocularsOn();
				if (FPCamera.StateEnabled("Freeze"))
				{
					EventManager.Instance.FreezeInput(false);
				}
				FPCamera.SetState("Binocular", true, false, false);
				FPController.SetState("Zoom", true, false, false);
			}
			else
			{
				unhideWeapon = true;
				StartCoroutine(EnableBinoculars());
			}
		}
		else
		{
			unhideWeapon = false;
			UIManager.Instance.OnBinocularsOn();
			if (FPCamera.StateEnabled("Freeze"))
			{
				EventManager.Instance.FreezeInput(false);
			}
			FPCamera.SetState("Binocular", true, false, false);
			FPController.SetState("Zoom", true, false, false);
		}
	}

	void OnBinocularsOff()
	{
		// The flag is copied before UnHideWeapon clears it, so the UI is still told whether a
		// weapon was restored.
		var weaponRestored = unhideWeapon;
		if (unhideWeapon)
		{
			UnHideWeapon();
		}
		FPCamera.SetState("Binocular", false, false, false);
		FPController.SetState("Zoom", false, false, false);
		UIManager.Instance.OnBinocularsOff(weaponRestored, weaponRestored);
	}

	/// <summary>
	/// Waits for the hide animation coroutine to finish before switching the camera to the
	/// binocular state.
	/// </summary>
	IEnumerator EnableBinoculars()
	{
		yield return StartCoroutine(weaponHolder.Hide());
		UIManager.Instance.OnBinocularsOn();
		if (FPCamera.StateEnabled("Freeze"))
		{
			EventManager.Instance.FreezeInput(false);
		}
		FPCamera.SetState("Binocular", true, false, false);
		FPController.SetState("Zoom", true, false, false);
	}

	/// <summary>
	/// Only Buy actions are handled; the price is deducted when money covers it exactly or more, so
	/// 100 money buys a 100 item and leaves 0. The shop is told the result through the success
	/// callback.
	/// </summary>
	private void Window_OnShopAction(object sender, ShopArgs shopAction)
	{
		if (shopAction.type == Window.Type.Buy)
		{
			if (money >= shopAction.price)
			{
				money -= shopAction.price;
				shopAction.success(true);
			}
			else
			{
				shopAction.success(false);
			}
		}
	}

	/// <summary>
	/// The controller is stopped on both freeze and unfreeze. On unfreeze, sensitivity is restored
	/// to match the input's zoom state, using the same 0.2 factor as ZoomOn; for example, a zoom
	/// sensitivity of (1, 1) becomes (0.2, 0.2).
	/// </summary>
	private void PlayerFreeze(bool enable)
	{
		m_input.AllowGameplayInput = !enable;

		FPController.Stop();

		if (!enable)
		{
			if (m_input.StateEnabled("Zoom"))
			{
				m_input.MouseLookSensitivity = zoomSensivity * 0.2f;
			}
			else
			{
				m_input.MouseLookSensitivity = m_sensivity;
			}
		}
	}

	private void EnableDamage()
	{
		DamageHandler.enabled = true;
	}

	private void PlayFootStepSound()
	{
		if (FPPlayer.Dead.Active)
			return;

		if (!FPController.Grounded)
			return;

		RaycastHit hitInfo;
		Ray ray = new Ray(transform.position, Vector3.down);

		// The footstep surface is chosen by priority: a SurfaceIdentifier id, then the hit
		// renderer's main texture, then the terrain splat texture under the player after an index
		// bounds check. FootStepManager receives id -1 whenever no identifier was found.
		if (Physics.Raycast(ray, out hitInfo))
		{
			Texture texture = null;
			int id = -1;

			SurfaceIdentifier surfaceId = hitInfo.transform.gameObject.GetComponent<SurfaceIdentifier>();

			if (surfaceId != null)
			{
				id = surfaceId.Id;
			}
			else
			{
				Renderer renderer = hitInfo.transform.gameObject.GetComponent<Renderer>();
				if (renderer != null)
				{
					texture = renderer.material.mainTexture;
				}
				else
				{
					if (FPController.Terrain != null)
					{
						int textureId = FootStepManager.GetTerrainTextureId(transform.position, FPController.Terrain);
						if (textureId >= 0 && textureId < FPController.Terrain.terrainData.splatPrototypes.Length)
						{
							texture = FPController.Terrain.terrainData.splatPrototypes[textureId].texture;
						}
					}
				}
			}

			float pitch = 0;
			// The fpController field is read directly; it has already been filled by the
			// FPController property calls in Update and in the Grounded check above.
			m_AudioSource.clip = FootStepManager.Instance.GetClip(id, texture, fpController.MoveDirection.magnitude, out pitch);
			if (m_AudioSource.clip != null)
			{
				m_AudioSource.pitch = pitch;
				m_AudioSource.Play();
			}
		}
		else
		{
			Debug.Log("Err");
		}
	}

	private void MoveWeapon(float speed)
	{
		if (weaponHolder.UsedWeapon != null)
		{
			weaponHolder.Move(speed);
		}
	}

	private void EnableWeapon()
	{
		if (weaponHolder.UsedWeapon != null)
		{
			weaponHolder.UsedWeapon.gameObject.SetActive(true);
		}
	}

	private void DisableWeapon()
	{
		if (weaponHolder.UsedWeapon != null)
		{
			weaponHolder.UsedWeapon.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Moves every child of the sight-equipped weapon between the hide and show layers, so the
	/// scoped view can hide the weapon model. Weapons without a sight are left untouched.
	/// </summary>
	private void HideSniper(bool enable)
	{
		if (IsSniper())
		{
			var transforms = new List<Transform>();
			weaponHolder.UsedWeapon.gameObject.GetComponentsInChildren(transforms);

			if (enable)
			{
				foreach (var transform in transforms)
				{
					transform.gameObject.layer = hideWeaponLayer;
				}
			}
			else
			{
				foreach (var transform in transforms)
				{
					transform.gameObject.layer = showWeaponLayer;
				}
			}
		}
	}

	private void Save()
	{
		PlayerSaveManager.AddSave("hp", DamageHandler.CurrentHealth);
		PlayerSaveManager.AddSave("energy", energyHandler.Energy);
		PlayerSaveManager.AddSave("playermoney", money);
	}

	/// <summary>
	/// Health and energy load only when both a saved key and the handler exist. Sensitivity values
	/// come from the separate settings store. Money falls back to the amount captured in OnEnable
	/// when no save exists.
	/// </summary>
	private void Load()
	{
		if (PlayerSaveManager.HasKey("hp") && DamageHandler != null)
		{
			DamageHandler.SetCurrentHealth(PlayerSaveManager.LoadSave<float>("hp"));
		}

		if (PlayerSaveManager.HasKey("energy") && energyHandler != null)
		{
			energyHandler.Energy = PlayerSaveManager.LoadSave<float>("energy");
		}

		if (PlayerSaveManager.HasSettings("sensivity"))
		{
			m_sensivity = m_input.MouseLookSensitivity = PlayerSaveManager.GetSettings<Vector2>("sensivity");
		}

		if (PlayerSaveManager.HasSettings("zoomsensivity"))
		{
			ZoomSensivity = PlayerSaveManager.GetSettings<float>("zoomsensivity");
		}

		if (PlayerSaveManager.HasKey("playermoney"))
		{
			money = PlayerSaveManager.LoadSave<float>("playermoney");
		}
		else
		{
			money = defaultMoneyAmount;
		}
	}

	bool CanAttack()
	{
		if (weaponHolder.UsedWeapon == null)
			return false;

		if (!weaponHolder.UsedWeapon.CanFire())
			return false;

		if (FPController.StateEnabled("Freeze"))
			return false;

		return true;
	}

	/// <summary>
	/// Running is stopped before firing starts, and the camera snaps its zoom at the moment the
	/// shot begins.
	/// </summary>
	void FireOn()
	{
		FPPlayer.Run.TryStop(true);
		weaponHolder.FireWeapon(true);
		FPCamera.SnapZoom();
	}

	void FireOff()
	{
		weaponHolder.FireWeapon(false);
	}

	/// <summary>
	/// Serves as the failure callback for both Attack and Reload, so a refused shot or reload plays
	/// the empty-fire reaction on a visible weapon.
	/// </summary>
	void FireEmpty()
	{
		var weapon = weaponHolder.UsedWeapon;
		if (weapon != null && weapon.gameObject.activeSelf)
		{
			weapon.OnEmptyFire();
		}
	}

	bool CanReload()
	{
		if (weaponHolder.UsedWeapon == null)
			return false;
		if (weaponHolder.UsedWeapon.InHideState)
			return false;
		if (!weaponHolder.UsedWeapon.CanReload())
			return false;
		return true;
	}

	void ReloadWeapon()
	{
		FPPlayer.Zoom.Stop(0f);
		weaponHolder.Reload();
	}

	/// <summary>
	/// Ignored while binoculars are active, a hide is already running, no weapon is held or the
	/// player is climbing. A manual toggle does not touch unhideWeapon, so climbing and binoculars
	/// keep their own record.
	/// </summary>
	public void SwitchWeaponHideState()
	{
		if (FPPlayer.Binoculars.Active)
			return;
		if (weaponHolder.HideWeaponNow)
			return;
		if (weaponHolder.UsedWeapon == null)
			return;
		if (FPPlayer.Climb.Active)
			return;

		if (weaponHolder.UsedWeapon.InHideState)
		{
			weaponHolder.Unhide();
		}
		else
		{
			ResetZoom();
			StartCoroutine(weaponHolder.Hide());
		}
	}

	/// <summary>
	/// Attached to the start of climbing; it records whether the weapon was visible so UnHideWeapon
	/// restores only a weapon that was hidden here.
	/// </summary>
	private void HideWeapon()
	{
		if (weaponHolder.UsedWeapon == null)
			return;

		if (weaponHolder.UsedWeapon.InHideState)
		{
			unhideWeapon = false;
		}
		else
		{
			unhideWeapon = true;
			ResetZoom();
			StartCoroutine(weaponHolder.Hide());
		}
	}

	private void UnHideWeapon()
	{
		if (weaponHolder.UsedWeapon == null)
			return;

		// No weapon is shown while Climb is still active.
		if (FPPlayer.Climb.Active)
			return;

		if (unhideWeapon)
		{
			weaponHolder.Unhide();
			unhideWeapon = false;
		}
	}

	/// <summary>
	/// NextWeapon and PreviosWeapon both use UpdateType.Next, with a step of +1 or -1 through the
	/// weapon cells; a change already in progress causes the call to be ignored rather than queued.
	/// </summary>
	public void NextWeapon()
	{
		if (weaponHolder.ChangeWeaponNow)
			return;
		if (FPPlayer.Binoculars.Active)
			return;

		if (FPPlayer.Reload.Active)
		{
			FPPlayer.Reload.Stop(0f);
		}

		ResetZoom();
		this.StartCoroutine(weaponHolder.Change(PlayerWeapon.UpdateType.Next, 1));
	}

	public void PreviosWeapon()
	{
		if (weaponHolder.ChangeWeaponNow)
			return;
		if (FPPlayer.Binoculars.Active)
			return;

		if (FPPlayer.Reload.Active)
		{
			FPPlayer.Reload.Stop(0f);
		}

		ResetZoom();
		this.StartCoroutine(weaponHolder.Change(PlayerWeapon.UpdateType.Next, -1));
	}

	void ResetZoom()
	{
		FPPlayer.Zoom.Stop(0f);
	}

	void DropItem(BaseItem item)
	{
		Debug.Log("Trying to drop signel item");
		var pickUpItem = PickUpManager.Instance.GetPickUp(item);
		if (pickUpItem != null)
		{
			// Trying to drop straigt forward
			float itemDistance = 2;
			// Eight candidate directions are tried in order: forward first, then the forward
			// diagonals, then behind, and finally straight left and right. Each is scaled by 2, so
			// the diagonals have a length of about 2.83, which also scales the throw force in
			// TryDropItem.
			Vector3[] directions = new Vector3[]
			{
				transform.forward,
				transform.forward + transform.right,
				transform.forward - transform.right,
				-transform.forward,
				-transform.forward + transform.right,
				-transform.forward - transform.right,
				transform.right,
				-transform.right
			};

			var dropped = false;
			for (int i = 0; i < directions.Length; ++i)
			{
				if (TryDropItem(pickUpItem, directions[i] * itemDistance, item))
				{
					dropped = true;
					break;
				}
			}

			// When every direction is blocked, the item is still dropped forward with collision
			// ignored, so every found pickup ends up in the world.
			if (!dropped)
			{
				TryDropItem(pickUpItem, transform.forward, item, true);
			}

			AudioManager.Instance.PlaySound("dropItem");
		}
	}

	/// <summary>
	/// The sphere cast starts one radius behind and one unit below the camera and reaches up to 2
	/// units. With itemRadius 1, any hit is within 2 and so below the limit of 3, so a direction is
	/// accepted only when its path is clear, unless the drop is forced. A forced hit shortens the
	/// vector to the hit distance.
	/// </summary>
	private bool TryDropItem(PickUpItem pickUpItem, Vector3 direction, BaseItem item, bool forcedToDrop = false)
	{
		RaycastHit hit;
		float verticalDist = 1;
		Vector3 rayStartPosition = fpCamera.transform.position - direction.normalized * itemRadius + Vector3.down * verticalDist;
		if (Physics.SphereCast(new Ray(rayStartPosition, direction.normalized), itemRadius, out hit, 2f, dropItemLayerMask.value))
		{
			if (!forcedToDrop && hit.distance < itemRadius * 3)
			{
				return false;
			}

			direction = direction.normalized * hit.distance;
		}

		// The pickup is always placed half a unit along the direction from a point one unit below
		// the camera; only the force depends on the direction's length.
		pickUpItem.transform.position = fpCamera.transform.position + Vector3.down * verticalDist + direction.normalized * 0.5f;
		// The throw power range has equal int ends, so Random.Range always returns 1 and the
		// impulse equals the direction vector.
		pickUpItem.Body.AddForce(direction * UnityEngine.Random.Range(Config.minThrowPower, Config.maxThrowPower), ForceMode.Impulse);
		int side = UnityEngine.Random.value > 0.5f ? 1 : -1;
		// Adds a spin of random direction; the integer Range excludes its upper bound, giving a
		// magnitude from 10 to 99.
		pickUpItem.Body.AddRelativeTorque(UnityEngine.Vector3.up * side * UnityEngine.Random.Range(10, 100), ForceMode.Impulse);

		EventManager.Instance.DropItem(item);

		return true;
	}

	/// <summary>
	/// Zoom stays on while a sniper rifle is still firing or while the controller is frozen.
	/// </summary>
	bool CanZoomOff()
	{
		if (weaponHolder.UsedWeapon != null)
		{
			var sniper = weaponHolder.UsedWeapon as SniperRifle;
			if (sniper != null && sniper.FireNow)
			{
				return false;
			}
		}

		if (FPController.StateEnabled("Freeze"))
		{
			return false;
		}
		return true;
	}

	bool CanZoomOn()
	{
		if (weaponHolder.UsedWeapon == null)
			return false;
		if (weaponHolder.UsedWeapon.InHideState)
			return false;
		if (FPPlayer.Reload.Active)
			return false;
		if (FPController.StateEnabled("Freeze"))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sets the look sensitivity to 20% of the zoom sensitivity. ZoomOff does not set it back, so
	/// that is left to SetupMouseLook or PlayerFreeze.
	/// </summary>
	void ZoomOn()
	{
		EventManager.Instance.WeaponZoom(true);
		weaponHolder.Zoom(true);
		m_input.MouseLookSensitivity = zoomSensivity * 0.2f;
	}

	void ZoomOff()
	{
		EventManager.Instance.WeaponZoom(false);
		if (IsSniper())
		{
			EventManager.Instance.SniperZoom(false);
		}
		weaponHolder.Zoom(false);
	}

	void OnJump()
	{
		AudioManager.Instance.PlaySound(transform, "jump");
	}

	bool CanInteract()
	{
		if (FPPlayer.Zoom.Active)
			return false;

		return true;
	}

	void OnInteract()
	{
		var look = eyes.GetLookItem();
		if (look != null)
		{
			look.OnUse(this);
		}
		// Interact is a one-shot action and ends after one use.
		FPPlayer.Interact.Stop(0f);
	}

	public void FlashlightSwitch()
	{
		// The Blink state counts as on, so a blinking light is switched off.
		if (flashLight.State == FlashLight.STATE.On || flashLight.State == FlashLight.STATE.Blink)
		{
			flashLight.SetState(FlashLight.STATE.Off);
		}
		else
		{
			flashLight.SetState(FlashLight.STATE.On);
		}

		AudioManager.Instance.PlaySound(transform, "flashLightSwitch");
	}

	public void RebuildWeaponIndex()
	{
		weaponHolder.CreateWeaponIndex();
	}
}
