/*
 * An interactable character that can run a dialogue, trade with the player, and save and restore
 * its money, markup and dialogue state. OnUse starts a runtime clone of the dialogue, or opens the
 * shop directly when there is none. The dialogue's trading button can hide the dialogue window,
 * open the shop, and bring the dialogue back when the shop closes. Shop handlers are added when
 * the shop opens and removed on OnCloseShop. Money, markup and dialogue are written on OnSaveGame
 * and read back once after the base Start finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using WorldMachine;
using WorldMachineDialogueSystem;

public class NPC : ItemHolder, IStateMachineOwner, InteractionObject
{
    // Properties
    public string CharacterId
    {
        get
        {
            return NPCId;
        }
    }

    public DialogueStateMachine Dialogue
    {
        get
        {
            return dialogue;
        }
        set
        {
            dialogue = value;
        }
    }

    public float Markup
    {
        get
        {
            return markup;
        }
        set
        {
            markup = value;
        }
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

            // Negative values are clamped to zero, so setting -5 stores 0.
            if (money < 0)
                money = 0;
        }
    }

    public Sprite GetPhoto
    {
        get
        {
            return m_photo;
        }
    }

    public Sprite GetSprite
    {
        get
        {
            return m_icon;
        }
    }

    public string GetName
    {
        get
        {
            return m_name;
        }
    }

    public StateMachine StateMachine
    {
        get
        {
            // Returns the template asset; the clone that is actually running is
            // RuntimeStateMachine.
            return Dialogue;
        }
    }

    public StateMachine RuntimeStateMachine
    {
        get
        {
            return runtimeDialogue;
        }
    }

    // Interaction
    public void OnConversationStart(Transform actor)
    {
        m_player = actor.GetComponent<Player>();

        if (m_player != null)
        {
            // Subscribes only when the actor has a Player component; End and Cancelled undo it
            // under the same condition.
            EventManager.Instance.OnConversationTrade += OnConversationAction;
        }
    }

    public void OnConversationEnd(Transform actor)
    {
        if (m_player != null)
        {
            EventManager.Instance.OnConversationTrade -= OnConversationAction;
            m_player = null;
        }
    }

    public void OnConversationCancelled(Transform actor)
    {
        if (m_player != null)
        {
            EventManager.Instance.OnConversationTrade -= OnConversationAction;
            m_player = null;
        }
    }

    public void OnConversationAction()
    {
        if (m_player != null)
        {
            EventManager.Instance.OnCloseShop += UnsubscribeFromShop;
            Window.OnShopAction += Window_OnShopAction;

            UIManager.Instance.ShowShop(this);
            AudioManager.Instance.PlaySound(m_openSound);
        }
    }

    public List<BaseItem> GetItems()
    {
        // The caller takes ownership of the items and the holder is emptied, so a second call
        // returns an empty list.
        List<BaseItem> items = new List<BaseItem>(m_holder);
        m_holder.Clear();

        return items;
    }

    private void UnsubscribeFromShop()
    {
        EventManager.Instance.OnCloseShop -= UnsubscribeFromShop;

        Window.OnShopAction -= Window_OnShopAction;
        AudioManager.Instance.PlaySound(m_closeSound);
    }

    private void Window_OnShopAction(object sender, ShopArgs shopAction)
    {
        // buy
        if (shopAction.type == Window.Type.Sell)
        {
            // Only Sell actions are handled, and the NPC pays the price from its own money. With
            // 100 and a price of 30, money becomes 70 and success(true) is reported; with a price
            // of 150, money stays at 100 and success(false) is reported. The field is changed
            // directly, but the check above already keeps it from going negative.
            if (money >= shopAction.price)
            {
                money -= shopAction.price;
                shopAction.success(true);
            }
            // not enough money
            else
            {
                shopAction.success(false);
            }

            return;
        }
    }

    protected override IEnumerator Start()
    {
        // Load runs only after the base coroutine has finished.
        yield return StartCoroutine(base.Start());
        
        Load();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        EventManager.Instance.OnSaveGame += MakeSave;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Unsubscribe from this event to prevent errors
        EventManager.Instance.OnSaveGame -= MakeSave;
    }

    // Save system
    protected virtual void MakeSave()
    {
        // Money is keyed by SaveKey, while markup and dialogue are keyed by NPCId. Load must use
        // the same keys.
        PlayerSaveManager.AddSave(this.SaveKey + " money", money);

        DialogueSaveData saveData = new DialogueSaveData();
        saveData.CurrentDialogue = dialogue;
        PlayerSaveManager.AddSave(NPCId, saveData.Serialize());
        PlayerSaveManager.AddSave(NPCId + " markup", markup);
    }

    protected virtual void Load()
    {
        string key = this.SaveKey + " money";
        if (PlayerSaveManager.HasKey(key))
        {
            Money = PlayerSaveManager.LoadSave<float>(key);
        }

        // CharacterId returns NPCId, so this matches the key written in MakeSave.
        key = CharacterId + " markup";
        if (PlayerSaveManager.HasKey(key))
        {
            Markup = PlayerSaveManager.LoadSave<float>(key);
        }

        key = NPCId;
        if (PlayerSaveManager.HasKey(key))
        {
            DialogueStateMachine loadedDialogue = DialogueSaveData.Deserialize(PlayerSaveManager.LoadSave<string>(key));
            // The saved dialogue replaces the template only when deserialization yields an object;
            // otherwise the serialized one is kept.
            if (loadedDialogue)
            {
                dialogue = loadedDialogue;
            }
        }
    }

    public void OnUse(Player player)
    {
        // Input stays frozen until OnDialogueFinished unfreezes it in the dialogue path.
        EventManager.Instance.FreezeInput(true);

        if (Dialogue)
        {
            StartDialogue(player);
        }
        else
        {
            StartTrading();
        }
    }

    private void StartDialogue(Player player)
    {
        // Deletes any earlier clone, so only one runtime dialogue exists at a time.
        if (runtimeDialogue)
        {
            runtimeDialogue.Delete();
            runtimeDialogue = null;
        }

        UIManager.Instance.IsVisible = false;

        // The dialogue runs on a clone bound to this GameObject, which leaves the template
        // untouched.
        runtimeDialogue = Dialogue.Clone(gameObject) as DialogueStateMachine;
        runtimeDialogue.SelectedWindow = DialogueWindowsManager.Instance.GetDialogueWindow(typeof(MainDialogueWindow));
        runtimeDialogue.SelectedWindow.IsVisible = true;

        MainDialogueWindow window = runtimeDialogue.SelectedWindow as MainDialogueWindow;

        window.OnDialogueFinished.AddListener(OnDialogueFinished);

        StartTradingButton tradingButton = window.GetComponentInChildren<StartTradingButton>();
        tradingButton.AddListener(StartTrading);

        // Copies every language of the NPC's name into the statement author, and below every
        // language of the player's name into the variant author.
        for (int i = 0; i < m_name.StringsCount; i++)
        {
            Localization.LocalizedString str = m_name.GetString(i);
            runtimeDialogue.DefaultStatementAuthor.SetLocalization(str.Value, str.Language);
        }

        for (int i = 0; i < player.PlayerName.StringsCount; i++)
        {
            Localization.LocalizedString str = player.PlayerName.GetString(i);
            runtimeDialogue.DefaultVariantAuthor.SetLocalization(str.Value, str.Language);
        }
    }

    private void OnDialogueFinished()
    {
        if (runtimeDialogue == null)
            return;

        MainDialogueWindow window = runtimeDialogue.SelectedWindow as MainDialogueWindow;
        // The listener is removed before the clone is deleted, so the window does not keep calling
        // into a dead dialogue.
        window.OnDialogueFinished.RemoveListener(OnDialogueFinished);

        UIManager.Instance.IsVisible = true;

        EventManager.Instance.FreezeInput(false);

        StartTradingButton tradingButton = runtimeDialogue.SelectedWindow.GetComponentInChildren<StartTradingButton>();
        tradingButton.Clear();

        runtimeDialogue.Delete();
        runtimeDialogue = null;
    }

    public void StartTrading()
    {
        UIManager.Instance.IsVisible = true;
        // When called from a dialogue, the dialogue window is hidden and OnShopClosed is
        // subscribed so the dialogue comes back when the shop closes.
        if (runtimeDialogue)
        {
            runtimeDialogue.SelectedWindow.IsVisible = false;
            EventManager.Instance.OnCloseShop += OnShopClosed;
        }

        EventManager.Instance.OnCloseShop += UnsubscribeFromShop;

        Window.OnShopAction += Window_OnShopAction;

        UIManager.Instance.ShowShop(this);
        AudioManager.Instance.PlaySound(m_openSound);
    }

    public void OnShopClosed()
    {
        if (!runtimeDialogue)
            return;

        // Input is frozen again because the dialogue takes control back. The handler then removes
        // itself, so it runs once per shop opening.
        EventManager.Instance.FreezeInput(true);
        runtimeDialogue.SelectedWindow.IsVisible = true;
        UIManager.Instance.IsVisible = false;
        EventManager.Instance.OnCloseShop -= OnShopClosed;
    }

    private void Update()
    {
        if (runtimeDialogue != null)
        {
            // The runtime dialogue is advanced every frame while it exists.
            runtimeDialogue.Update();
        }
    }

    public bool CanInteract(Player player)
    {
        return true;
    }

    // Values
    [SerializeField]
    private string NPCId;

    [SerializeField]
    private DialogueStateMachine dialogue;
    private DialogueStateMachine runtimeDialogue;

    [SerializeField]
    private Localization.LocalizedStringBundle m_name;

    [SerializeField]
    private Sprite m_icon;

    [SerializeField]
    private Sprite m_photo;

    [SerializeField]
    private float money;

    [SerializeField]
    private float markup = 1.1f;

    [SerializeField]
    private AudioClip m_openSound;

    [SerializeField]
    private AudioClip m_closeSound;

    private Player m_player;
}
