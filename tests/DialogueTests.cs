using System.IO;
using System.Linq;
using System.Reflection;
using GameHost;
using QuestSystem;
using UnityEngine;
using UnityEngine.UI;
using WorldMachineDialogueSystem;
using Xunit;

public class DialogueTests
{
    // Level1 through the host: a new game on a fresh data folder, or the saved game of `dir` resumed.
    static string Play(string dir = null, System.Action assets = null)
    {
        bool resume = dir != null;
        dir = dir ?? Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        Engine.Reset();
        Localization.LocalizationManager.OnLanguageChanged.RemoveAllListeners();
        // A new session here: no listeners of the last one's objects (Reset calls no OnDisable), no quests found in its Resources.
        foreach (var type in new[] { typeof(EventManager), typeof(Window), typeof(Inventory), typeof(QuestHolderSerializedData), typeof(Tag) })
            foreach (var f in type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
                if (typeof(System.Delegate).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(QuestStateMachine[]))
                    f.SetValue(f.IsStatic ? null : EventManager.Instance, null);
                else if (f.IsStatic && f.GetValue(null) is System.Collections.IDictionary)
                    ((System.Collections.IDictionary)f.GetValue(null)).Clear();
        Program.Start(dir, Path.Combine(dir, "app"));
        if (assets != null) assets();
        Engine.Step(2);
        Commands.Run(resume ? "tap Resume" : "tap NewGame");
        Engine.Step(60);
        return dir;
    }

    static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    static string[] Texts(string under) { return GameObject.Find(under).GetComponentsInChildren<Text>().Select(t => t.text).ToArray(); }

    static bool Free { get { return UIManager.Instance.IsVisible && Player.Instance.GetComponent<FPInput>().AllowGameplayInput; } }

    static void Run(params string[] commands) { foreach (var c in commands) Commands.Run(c); }

    static void Talk() { Run("walkto Trader", "face Trader", "tap Look"); }

    static float[] Money() { return new[] { Player.Instance.Money, Find<NPC>().Money }; }

    [Fact]
    public void J46_TalkShowsStatementsAndRepliesAndEnds()
    {
        Play();
        Talk();
        Assert.False(Free);
        Assert.Equal(new[] { "Trader", "Hello, stalker. Trade or work?", "Any work for me?", "Goodbye.", "Trade" }, Texts("DialogueWindow"));
        Run("tap Any work for me?");
        Assert.Equal(new[] { "Trader", "Hello, stalker. Trade or work?", "Stalker", "Any work for me?" }, Texts("Messages").Take(4));
        Assert.Contains("artefact", Find<MainDialogueWindow>().GetComponentsInChildren<Image>().Where(i => i.sprite != null).Select(i => i.sprite.name));
        Assert.Equal(new[] { "I will bring it." }, Texts("Replies"));
        Run("tap I will bring it.");
        Assert.False(Find<MainDialogueWindow>().IsVisible);
        Assert.Empty(Texts("DialogueWindow").Except(new[] { "Trade" }));
        Assert.True(Free);
        Assert.Null(Find<NPC>().RuntimeStateMachine);
    }

    [Fact]
    public void J47_TradeBuysAndSellsAtMarkupWithAForcedSaleThenLeaves()
    {
        Play();
        Run("walkto Helmet(Clone)", "face Helmet(Clone)", "tap Look");
        Talk();
        Run("tap Trade", "tap BuyWindow/AllItems/Water(Clone)", "tap BuyItem", "tap Less", "tap Less", "tap Less", "tap Less", "tap Ok", "tap Buy");
        Assert.Equal(new[] { 470f, 330f }, Money());
        Run("tap SellWindow/AllItems/Helmet(Clone)", "tap SellItem", "tap Sell");
        Assert.Equal("The trader has only 330.00 RU. Sell everything for it?", Texts("SellPopUp")[0]);
        Run("tap SellPopUp/Yes");
        Assert.Equal(new[] { 800f, 0f }, Money());
        Assert.Contains("Helmet(Clone)", Find<UIManager>().transform.Find("BuyWindow/AllItems").Cast<Transform>().Select(t => t.name));
        Run("tap CloseEquipment");
        Assert.False(UIManager.Instance.ShopActive);
        Assert.True(Find<MainDialogueWindow>().IsVisible);
        Assert.Contains(Find<NPC>().Items, i => i.PrefabName == "Helmet");
        Assert.Contains(Inventory.Instance.GetIcons(), i => i.Item.PrefabName == "Water");
        Run("tap Goodbye.");
        Assert.True(Free);
    }

    static DialogueStateMachine OtherDialogue()
    {
        var dialogue = ScriptableObject.CreateInstance<DialogueStateMachine>();
        Engine.RegisterResource("Dialogues/Other", dialogue.Set("dialogueID", "Other"));
        return dialogue;
    }

    [Fact]
    public void J48_TraderMoneyMarkupAndDialogueAreSavedAndRestored()
    {
        var dir = Play();
        var npc = Find<NPC>();
        npc.Money = 123f;
        npc.Markup = 2f;
        npc.Dialogue = OtherDialogue();
        ApplicationManager.Instance.SaveGame();
        Engine.Step(5);

        Play(dir, () => OtherDialogue());
        npc = Find<NPC>();
        Assert.Equal(new[] { 123f, 2f }, new[] { npc.Money, npc.Markup });
        Assert.Equal("Other", npc.Dialogue.DialogueID);
    }

    [Fact]
    public void J49_QuestStartsFromDialogueRunsCompletesAndIsSavedAndListed()
    {
        var dir = Play();
        Talk();
        Run("tap Any work for me?");
        Run("tap I will bring it.");
        Engine.Step(30);
        var holder = Find<PlayerQuestsHolder>();
        Assert.Equal(1, holder.ActiveQuestsCount);
        Assert.False(GameObject.Find("Gate"));
        ApplicationManager.Instance.SaveGame();
        Engine.Step(5);

        Play(dir);
        holder = Find<PlayerQuestsHolder>();
        Assert.Equal("Quest 0", holder.GetActiveQuest(0).Key.QuestId);
        var logs = new System.Collections.Generic.List<string>();
        Application.LogCallback log = (text, stack, type) => logs.Add(text);
        Application.logMessageReceived += log;
        Run("walkto Artefact(Clone)", "face Artefact(Clone)", "tap Look");
        Application.logMessageReceived -= log;
        Assert.Contains("5000", logs);
        Assert.Equal(new[] { 0, 1 }, new[] { holder.ActiveQuestsCount, holder.CompletedQuestsCount });
        Assert.True(holder.HasCompletedQuest(Resources.Load<QuestStateMachine>(Level.ArtefactQuest)));
        ApplicationManager.Instance.SaveGame();
        Engine.Step(5);

        Play(dir);
        Run("tap Palmtop");
        Assert.Equal(new[] { "Find the artefact" }, Texts("CompletedQuests"));
        Assert.Empty(Texts("ActiveQuests"));
        Run("tap Find the artefact");
        Assert.Equal(new[] { "Find the artefact", "Bring the trader the artefact from behind the gate." }, Texts("QuestDescription"));
        Run("tap ClosePalmtop");
        Assert.True(UIManager.Instance.IsVisible);
    }

    static string Mine(params string[] commands)
    {
        Run("walkto Ore", "face Ore", "tap Look");
        Assert.False(Free);
        Run(commands);
        return GameObject.Find("Ore/Result").GetComponent<Text>().text;
    }

    [Fact]
    public void J53_J54_MiningEndsBySuccessTimeoutOrCancelWithTheHudBack()
    {
        Play();
        Assert.Equal("Ore mined", Mine("frames 70", "pull Knob 40 0", "frames 300"));
        Assert.True(Free);
        Assert.Equal("The vein crumbled", Mine("frames 400"));
        Assert.True(Free);
        Assert.Equal("Mining cancelled", Mine("tap CancelMining"));
        Assert.True(Free);
        Assert.Null(Find<MiniGames.MineMiniGame>());
    }
}
