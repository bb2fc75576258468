/*
 * Plays the level through the GameHost helpers and checks the trader end to end: talking, trading,
 * the quest handed out in dialogue, and mining at the ore. Screens are read back as the texts of
 * the Text components under a named object, in hierarchy order. Free says control is with the
 * player again, with the HUD shown and gameplay input allowed. The save tests save through
 * ApplicationManager, step five frames, and then play again from the same folder to see what came
 * back.
 */
using System.Linq;
using QuestSystem;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using WorldMachineDialogueSystem;
using Xunit;

public class DialogueTests
{
    static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    static string[] Texts(string under) { return GameObject.Find(under).GetComponentsInChildren<Text>().Select(t => t.text).ToArray(); }

    static bool Free { get { return UIManager.Instance.IsVisible && Player.Instance.GetComponent<FPInput>().AllowGameplayInput; } }

    /// <summary>
    /// The player's money first, then the one NPC's, so a trade is checked as a single pair.
    /// </summary>
    static float[] Money() { return new[] { Player.Instance.Money, Find<NPC>().Money }; }

    [Fact]
    public void TalkShowsStatementsAndRepliesAndEnds()
    {
        Game.Play();
        Game.Use("Trader");
        Assert.False(Free);
        // The window lists the speaker, the statement, the replies and the Trade button, in that
        // order.
        Assert.Equal(new[] { "Trader", "Hello, stalker. Trade or work?", "Any work for me?", "Goodbye.", "Trade" }, Texts("DialogueWindow"));
        Game.Run("tap Any work for me?");
        Assert.Equal(new[] { "Trader", "Hello, stalker. Trade or work?", "Stalker", "Any work for me?" }, Texts("Messages").Take(4));
        // The statement shows the artefact's sprite among the window's images.
        Assert.Contains("artefact", Find<MainDialogueWindow>().GetComponentsInChildren<Image>().Where(i => i.sprite != null).Select(i => i.sprite.name));
        Assert.Equal(new[] { "I will bring it." }, Texts("Replies"));
        Game.Run("tap I will bring it.");
        Assert.False(Find<MainDialogueWindow>().IsVisible);
        // Only the Trade button's label may stay under the window once the talk ends.
        Assert.Empty(Texts("DialogueWindow").Except(new[] { "Trade" }));
        Assert.True(Free);
        // Ending the talk leaves the NPC with no running state machine.
        Assert.Null(Find<NPC>().RuntimeStateMachine);
    }

    [Fact]
    public void TradeBuysAndSellsAtMarkupWithAForcedSaleThenLeaves()
    {
        Game.Play();
        // Using the helmet lying in the level gives the player something to sell later.
        Game.Use("Helmet(Clone)");
        Game.Use("Trader");
        Game.Run("tap Trade", "tap BuyWindow/AllItems/Water(Clone)", "tap BuyItem", "tap Less", "tap Less", "tap Less", "tap Less", "tap Ok", "tap Buy");
        // The player's 470 and the trader's 330 still add up to 800, so the money only changed
        // hands.
        Assert.Equal(new[] { 470f, 330f }, Money());
        Game.Run("tap SellWindow/AllItems/Helmet(Clone)", "tap SellItem", "tap Sell");
        // The helmet is worth more than the trader has, so a pop-up offers the sale for the
        // trader's whole 330.
        Assert.Equal("The trader has only 330.00 RU. Sell everything for it?", Texts("SellPopUp")[0]);
        Game.Run("tap SellPopUp/No");
        Assert.False(Game.Shown("SellPopUp"));
        Assert.Equal(new[] { 470f, 330f }, Money());
        Game.Run("tap Sell", "tap SellPopUp/Yes");
        // With Yes all of the trader's 330 goes to the player: 470 + 330 = 800, leaving the trader
        // with 0.
        Assert.Equal(new[] { 800f, 0f }, Money());
        // The sold helmet is now on offer in the buy window.
        Assert.Contains("Helmet(Clone)", Find<UIManager>().transform.Find("BuyWindow/AllItems").Cast<Transform>().Select(t => t.name));
        Game.Run("tap CloseEquipment");
        Assert.False(UIManager.Instance.ShopActive);
        Assert.True(Find<MainDialogueWindow>().IsVisible);
        Assert.Contains(Find<NPC>().Items, i => i.PrefabName == "Helmet");
        Assert.Contains(Inventory.Instance.GetIcons(), i => i.Item.PrefabName == "Water");
        Game.Run("tap Goodbye.");
        Assert.True(Free);
    }

    static DialogueStateMachine OtherDialogue()
    {
        var dialogue = ScriptableObject.CreateInstance<DialogueStateMachine>();
        // Registered under Dialogues/Other, so a load by that path finds it.
        Engine.RegisterResource("Dialogues/Other", dialogue.Set("dialogueID", "Other"));
        return dialogue;
    }

    [Fact]
    public void TraderMoneyMarkupAndDialogueAreSavedAndRestored()
    {
        var dir = Game.Play();
        var npc = Find<NPC>();
        npc.Money = 123f;
        npc.Markup = 2f;
        npc.Dialogue = OtherDialogue();
        ApplicationManager.Instance.SaveGame();
        Engine.Step(5);

        Game.Start(dir, () => OtherDialogue());
        Game.Run("tap Resume", "frames 30");
        npc = Find<NPC>();
        Assert.Equal(new[] { 123f, 2f }, new[] { npc.Money, npc.Markup });
        Assert.Equal("Other", npc.Dialogue.DialogueID);
    }

    [Fact]
    public void QuestStartsFromDialogueRunsCompletesAndIsSavedAndListed()
    {
        var dir = Game.Play();
        Game.Use("Trader");
        Game.Run("tap Any work for me?", "tap I will bring it.");
        Engine.Step(30);
        var holder = Find<PlayerQuestsHolder>();
        Assert.Equal(1, holder.ActiveQuestsCount);
        // Taking the quest removes the object named Gate.
        Assert.False(GameObject.Find("Gate"));
        ApplicationManager.Instance.SaveGame();
        Engine.Step(5);

        Game.Play(dir, "tap Resume");
        holder = Find<PlayerQuestsHolder>();
        Assert.Equal("Quest 0", holder.GetActiveQuest(0).Key.QuestId);
        var logs = new System.Collections.Generic.List<string>();
        Application.LogCallback log = (text, stack, type) => logs.Add(text);
        Application.logMessageReceived += log;
        Game.Use("Artefact(Clone)");
        Application.logMessageReceived -= log;
        // Handing over the artefact logs a message that is exactly 5000.
        Assert.Contains("5000", logs);
        Assert.Equal(new[] { 0, 1 }, new[] { holder.ActiveQuestsCount, holder.CompletedQuestsCount });
        Assert.True(holder.HasCompletedQuest(Resources.Load<QuestStateMachine>(Level.ArtefactQuest)));
        ApplicationManager.Instance.SaveGame();
        Engine.Step(5);

        Game.Play(dir, "tap Resume");
        Game.Run("tap Palmtop");
        // After the next reload the palmtop lists the quest only as completed.
        Assert.Equal(new[] { "Find the artefact" }, Texts("CompletedQuests"));
        Assert.Empty(Texts("ActiveQuests"));
        Game.Run("tap Find the artefact");
        Assert.Equal(new[] { "Find the artefact", "Bring the trader the artefact from behind the gate." }, Texts("QuestDescription"));
        Game.Run("tap ClosePalmtop");
        Assert.True(UIManager.Instance.IsVisible);
    }

    // Mining at the ore, played by `play`; the result it shows.
    static string Mine(System.Action play)
    {
        Game.Use("Ore");
        Assert.False(Free);
        play();
        return Game.Text("Ore/Result");
    }

    [Fact]
    public void MiningEndsBySuccessTimeoutOrCancelWithTheHudBack()
    {
        Game.Play();
        // After 70 frames the knob is pulled 40 along x; the helper then waits up to 300 frames
        // for control to come back.
        Assert.Equal("Ore mined", Mine(() => { Game.Run("frames 70", "pull Knob 40 0"); Game.Until(() => Free, 300); }));
        Assert.True(Free);
        // The clock runs out in game time, 400 frames of it; the knob resting on its pad (off its anchor) mines nothing.
        Assert.Equal("The vein crumbled", Mine(() => Game.Pass(400 / 30f)));
        Assert.True(Free);
        Assert.Equal("Mining cancelled", Mine(() => Game.Run("tap CancelMining")));
        Assert.True(Free);
        // Every round tears the mini-game down again.
        Assert.Null(Find<MiniGames.MineMiniGame>());
    }
}
