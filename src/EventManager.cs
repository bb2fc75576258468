/*
 * A process-wide hub that lets game systems talk without holding references to each other. A
 * sender calls a method such as PickUp or SaveGame, and that method raises the matching event or
 * delegate for whoever subscribed. Each dispatch method checks for null first, so with no
 * subscribers it does nothing. Most members are events, which outside code can only add to or
 * remove from. Several are plain public delegate fields, which any caller may overwrite with = or
 * invoke directly. The single instance is created once, when the type is first used, and is
 * reached through Instance.
 */
using System;
using UnityEngine;

public class EventManager
{   
    public event Action OnCloseShop;
    public event Action OnHideWeapon;
    public event Action<Player> OnPlayerDie;
    public event Action<bool> OnFreezeInput;
    public event Action<bool> OnWeaponZoom;
    public event Action<float> OnUpdatePlayerItemsWeight;
    public event Action<CrosshairSetup> OnUpdateCrosshair;
    public event Action OnGameSaved;
    public event Action OnSaveGame;
    public event Action<SpawnPoint> OnSceneChanged;
    public event Action OnLevelReloadStart;
    public event Action OnLevelReloadEnd;
    public event Action<int> OnUpdateZoom;
    public event Action<int> OnUseSlot;
    /// <summary>
    /// Like the other public delegate fields that have no dispatch method below, GetLookItem is
    /// invoked by callers directly, and they must check it for null; assigning with = replaces
    /// every earlier handler.
    /// </summary>
    public Func<InteractionObject> GetLookItem;
    public Action<Collider, Collider> OnViewFieldEnter;
    public Action<Collider, Collider> OnViewFieldExit;
    public Action<InteractionObject> OnGetInteractionObject;
    public event ItemAction OnPickUpItem;
    public event ItemAction OnDropItem;
    public event ItemActionBool OnItemBacklight;
    public event ItemActionBool OnHighlightWeaponItemForAmmo;
    public event IconAction OnUseItem;
    public Action<InteractionObject> OnDestroyPickUpItem;
    public event Action OnEnterFireState;
    public event Action OnExitFireState;
    public event Action OnEnterReloadState;
    public event Action OnExitReloadState;
    public event Action OnEnterZoomState;
    public event Action<bool> OnSniperZoom;
    public event Action OnExitZoomState;
    public event Action OnExitPutAwayState;
    public event Action<string> OnMessage;
    public Action<bool> OnPropertiesPopupStateChanged;
    public Action OnConversationTrade;
    public Action OnStartConversation;
    public Action OnStopConversation;
    public event Action<Action, float> OnTryForceSell;
    public Action<Bullet> OnFireBullet;
    public GetItemHolder GetBox;

    /// <summary>
    /// Set by the static initializer, so every caller shares one instance and its creation needs no
    /// lock.
    /// </summary>
    private static readonly EventManager instance = new EventManager();
    public static EventManager Instance
    {
        get { return instance;} 
    }

    public void ConversationTrade()
    {
        // Invoking a null delegate throws NullReferenceException, which is why every dispatch
        // method checks before raising.
        if (OnConversationTrade != null)
            OnConversationTrade();
    }

    public void SendOnPropertiesPopupStateChanged(bool state)
    {
        if (OnPropertiesPopupStateChanged != null)
            OnPropertiesPopupStateChanged(state);
    }

    public void SendStartConversation() {
        if (OnStartConversation != null)
            OnStartConversation();
    }

    public void SendStopConversation() {
        if (OnStopConversation != null)
            OnStopConversation();
    }

    public void CloseShop()
    {
        if (OnCloseShop != null)
            OnCloseShop();
    }

    public void HideWeapon()
    {
        if (OnHideWeapon != null)
            OnHideWeapon();
    }

    public void PlayerDie(Player player)
    {
        if (OnPlayerDie != null)
            OnPlayerDie(player);
    }

    public void FreezeInput(bool enable)
    {
        if (OnFreezeInput != null)
            OnFreezeInput(enable);
    }

    public void WeaponZoom(bool enable)
    {
        if (OnWeaponZoom != null)
            OnWeaponZoom(enable);
    }

    public void UpdatePlayerItemsWeight(float n_weight)
    {
        if (OnUpdatePlayerItemsWeight != null)
            OnUpdatePlayerItemsWeight(n_weight);
    }

    public void UpdateCrosshair(CrosshairSetup view)
    {
        if (OnUpdateCrosshair != null)
            OnUpdateCrosshair(view);
    }

    public void GameSaved()
    {
        if (OnGameSaved != null)
            OnGameSaved();
    }

    public void SaveGame()
    {
        // Listeners run before the write so they can add their data to the pending save first;
        // FlashLight, for example, calls PlayerSaveManager.AddSave from this event. Reversing the
        // order would write the file without their latest state.
        if (OnSaveGame != null)
            OnSaveGame();
        PlayerSaveManager.WriteSave();
    }

    public void SceneChanged(SpawnPoint point)
    {
        if (OnSceneChanged != null)
            OnSceneChanged(point);
    }

    public void RestartGame()
    {
        // Sound is muted before listeners run and before the reload starts; LevelReloadEnd is a
        // separate method and is not called from here.
        Singleton<AudioManager>.Instance.MuteSound(true);
        if (OnLevelReloadStart != null)
            OnLevelReloadStart();
        Singleton<ApplicationManager>.Instance.ReloadLevel();
    }

    public void LevelReloadEnd()
    {
        if (OnLevelReloadEnd != null)
            OnLevelReloadEnd();
    }

    public void UpdateZoom(int step)
    {
        if (OnUpdateZoom != null)
            OnUpdateZoom(step);
    }

    public void UseSlot(int index)
    {
        if (OnUseSlot != null)
            OnUseSlot(index);
    }

    public void PickUp(BaseItem item)
    {
        if (OnPickUpItem != null)
            OnPickUpItem(item);
    }

    public void DropItem(BaseItem item)
    {
        if (OnDropItem != null)
            OnDropItem(item);
    }

    public void ItemBacklight(BaseItem item, bool enable)
    {
        if (OnItemBacklight != null)
            OnItemBacklight(item, enable);
    }

    public void HighllightWeaponForAmmo(AmmoItem item, bool state)
    {
        if (OnHighlightWeaponItemForAmmo != null)
            OnHighlightWeaponItemForAmmo(item, state);
    }

    public void UseItem(IconItem icon)
    {
        if (OnUseItem != null)
            OnUseItem(icon);
    }

    public void EnterFireState()
    {
        if (OnEnterFireState != null)
            OnEnterFireState();
    }

    public void ExitFireState()
    {
        if (OnExitFireState != null)
            OnExitFireState();
    }

    public void EnterReloadState()
    {
        if (OnEnterReloadState != null)
            OnEnterReloadState();
    }

    public void ExitReloadState()
    {
        if (OnExitReloadState != null)
            OnExitReloadState();
    }

    public void EnterZoomState()
    {
        if (OnEnterZoomState != null)
            OnEnterZoomState();
    }

    public void SniperZoom(bool enable)
    {
        if (OnSniperZoom != null)
            OnSniperZoom(enable);
    }

    public void ExitZoomState()
    {
        if (OnExitZoomState != null)
            OnExitZoomState();
    }

    public void ExitPutAwayState()
    {
        if (OnExitPutAwayState != null)
            OnExitPutAwayState();
    }

    public void PostMessage(string msg)
    {
        if (OnMessage != null)
            OnMessage(msg);
    }

    public void TryForceSell(Action callback, float money)
    {
        // The callback and amount are only handed on; whether and when the callback runs is up to
        // the subscriber.
        if (OnTryForceSell != null)
            OnTryForceSell(callback, money);
    }

    #region Delegates
    /// <summary>
    /// Signatures for the item and icon events above; GetItemHolder is the value-returning
    /// signature used by GetBox.
    /// </summary>
    public delegate void ItemAction(BaseItem item);
    public delegate void ItemActionBool(BaseItem item, bool enable);
    public delegate void IconAction(IconItem item);
    public delegate ItemHolder GetItemHolder();
    #endregion
}
