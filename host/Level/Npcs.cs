// The trader (stock, dialogue, shop), the quest it gives (a Resources asset) with its tagged gate, the dialogue window,
// the palmtop's quest log and the ore vein that starts the mining mini-game.
using System.Collections.Generic;
using System.Linq;
using Interactables;
using MiniGames;
using QuestSystem;
using UnityEngine;
using UnityEngine.UI;
using WorldMachine;
using WorldMachineDialogueSystem;

namespace GameHost
{
    public static partial class Level
    {
        /// <summary>
        /// Resources paths for the two assets. DialogueAssets registers them under these paths, and
        /// Npcs loads the dialogue back through TraderDialogue.
        /// </summary>
        public const string TraderDialogue = "Dialogues/Trader", ArtefactQuest = "Quests/Artefact";

        static void DialogueAssets()
        {
            // The quest is built first because the dialogue's StartQuest action holds a reference
            // to this same quest object.
            var quest = Quest();
            Engine.RegisterResource(ArtefactQuest, quest);
            // Npcs loads this dialogue with Resources.Load by the same path, so it relies on this
            // registration having run first.
            Engine.RegisterResource(TraderDialogue, Dialogue(quest));
        }

        static void Npcs()
        {
            // The dialogue UI root carries the Canvas and the DialogueWindowsManager. The main
            // dialogue window is built beneath it.
            var ui = Build.Root("Dialogues", typeof(RectTransform), typeof(Canvas), typeof(DialogueWindowsManager));
            DialogueWindow(ui);

            // The trader stands at (-4, 1, 10). Its SaveKey is set with itemIndex 2.
            var trader = Build.Root("Trader", new Vector3(-4f, 1f, 10f), typeof(SaveKey), typeof(CapsuleCollider), typeof(NPC));
            trader.GetComponent<SaveKey>().Set("itemIndex", 2);
            // The dialogue field receives whatever Resources.Load returns for TraderDialogue,
            // which is the state machine that DialogueAssets built.
            trader.GetComponent<NPC>().Set("NPCId", "Trader").Set("dialogue", Resources.Load<DialogueStateMachine>(TraderDialogue))
                .Set("m_name", Build.Bundle("Trader", "Торговец")).Set("m_icon", Build.Sprite("trader")).Set("m_photo", Build.Sprite("trader photo")).Set("money", 300f).Set("markup", 1.5f);

            // The gate is just a collider and a light with a quest tag. Its objectTag "Gate" must
            // stay equal to the tag string that Quest gives FindObjectWithQuestTag, or the quest
            // will not find it.
            var gate = Build.Root("Gate", new Vector3(10f, 1f, 6f), typeof(BoxCollider), typeof(Light), typeof(QuestSystem.Tag));
            gate.GetComponent<QuestSystem.Tag>().Set("objectTag", "Gate");

            var ore = Build.Root("Ore", new Vector3(4f, 0.5f, 10f), typeof(BoxCollider), typeof(InteractableObject), typeof(MiniGameController));
            // The Result label starts empty and only receives text from the three outcome events
            // below.
            var result = ore.Text("Result", "");
            var game = ore.GetComponent<MiniGameController>().Set("miniGamePrefab", MineGame());
            ore.GetComponent<InteractableObject>().Set("objectName", Build.Bundle("Ore vein", "Рудная жила")).Set("sprite", Build.Sprite("ore"));
            // Interacting with the ore vein calls StartGame on the MiniGameController, whose
            // prefab is the MineGame canvas.
            Engine.AddPersistentListener(ore.GetComponent<InteractableObject>().OnInteraction, game, "StartGame");
            // Each entry is "eventField:message". Splitting on ':' gives the UnityEvent field and
            // the text written into Result. For example, "onCancel:Mining cancelled" wires
            // onCancel to "Mining cancelled". Only the part after the first colon and before any
            // second one is used, so a message must not contain a colon.
            foreach (var outcome in new[] { "onSuccess:Ore mined", "onFailure:The vein crumbled", "onCancel:Mining cancelled" })
                Engine.AddPersistentListener(game.Get<UnityEngine.Events.UnityEvent>(outcome.Split(':')[0]), result, "text", outcome.Split(':')[1]);
        }

        // The main dialogue window: messages, reply variants, the trade button, and the prefab of a message with a picture.
        static void DialogueWindow(GameObject ui)
        {
            // This is the prefab for a message with a picture. DialogueStatementSizeProvider gives
            // it a height of 80, and its Text and Image children carry the tags "Text" and
            // "Image".
            var item = Build.UiPrefab("ImageMessage", typeof(VerticalLayoutGroup), typeof(LayoutElement));
            item.AddComponent<DialogueStatementSizeProvider>().Height = 80f;
            item.Ui("Text", typeof(Text)).tag = "Text";
            item.Ui("Image", typeof(Image)).tag = "Image";

            var window = Hidden(ui, "DialogueWindow", typeof(MainDialogueWindow));
            var content = window.Ui("Messages", typeof(VerticalLayoutGroup));
            var variants = window.Ui("Replies", typeof(VerticalLayoutGroup));
            // Both panels are set 800 wide along the horizontal axis while keeping their current
            // anchors.
            foreach (var panel in new[] { content, variants }) ((RectTransform)panel.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 800f);
            var scroll = window.AddComponent<ScrollRect>();
            // Only the messages panel scrolls. The replies panel stays outside the ScrollRect.
            scroll.content = (RectTransform)content.transform;
            // Trading is offered only through this button with StartTradingButton. No dialogue
            // node leads to the shop.
            window.Button("Trade", "Trade").gameObject.AddComponent<StartTradingButton>();
            window.GetComponent<MainDialogueWindow>().Set("textAndImageItemPrefab", item).Set("contentPanel", content.transform).Set("contentRect", scroll).Set("variantPanel", variants.transform);
        }

        /// <summary>
        /// Creates a new text statement in the group unless one is passed in, then sets its English
        /// and Russian text. Passing an existing statement lets a subtype, such as the
        /// ImageAndTextDialogueStatement in Dialogue, get the same localization.
        /// </summary>
        static DialogueTextStatement Say(DialogueStatementsGroup texts, string en, string ru, DialogueTextStatement statement = null)
        {
            statement = statement ?? texts.CreateSubObject<DialogueTextStatement>();
            statement.SetLocalization(en, SystemLanguage.English);
            statement.SetLocalization(ru, SystemLanguage.Russian);
            return statement;
        }

        // A machine object as its asset holds it: made by the machine, fields as deserialized.
        public static T Act<T>(StateMachine m, params object[] fieldsAndValues) where T : StateMachineObject
        {
            // The object comes from the machine itself. The arguments are then read in name/value
            // pairs, so Act<Transition>(m, "target", node) sets a single field.
            var obj = m.CreateStateMachineObject<T>();
            // i steps by 2. An odd-length argument list throws at fieldsAndValues[i + 1], and a
            // name that is not a string throws at the cast.
            for (int i = 0; i < fieldsAndValues.Length; i += 2) obj.Set((string)fieldsAndValues[i], fieldsAndValues[i + 1]);
            return obj;
        }

        /// <summary>
        /// The given actions are stored as a list in the node's "actions" field, in the order they
        /// are passed.
        /// </summary>
        static T Node<T>(StateMachine m, params WorldMachine.Action[] actions) where T : ActionNode { return Act<T>(m, "actions", actions.ToList()); }

        static Transition To(StateMachine m, ActionNode target) { return Act<Transition>(m, "target", target); }

        // A dialogue node whose statements the NPC says, with the player's replies and the node each leads to.
        static DialogueStatementNode Says(DialogueStateMachine m, WorldMachine.Action extra, params DialogueStatement[] statements)
        {
            // The ShowStatement comes first in the node's action list, so an extra action such as
            // StartQuest or FinishDialogue sits after the statements are shown.
            var show = Act<ShowStatement>(m, "statements", statements.ToList());
            return Node<DialogueStatementNode>(m, extra == null ? new WorldMachine.Action[] { show } : new[] { show, extra });
        }

        /// <summary>
        /// replyThenNode alternates a reply statement with the node it leads to. Each pair becomes
        /// one exit holding a single transition plus a ShowVariant that displays the reply. A
        /// second call for the same node sets exitBehaviour again.
        /// </summary>
        static void Replies(DialogueStateMachine m, ActionNode node, params object[] replyThenNode)
        {
            var exits = new List<MultiTransitionsNodeExit>();
            for (int i = 0; i < replyThenNode.Length; i += 2)
            {
                // The odd-indexed argument is cast to ActionNode, so a misplaced argument throws
                // here.
                var exit = Act<DialogueNodeExit>(m, "transitions", new List<Transition> { To(m, (ActionNode)replyThenNode[i + 1]) });
                exit.CreateAction<ShowVariant>().Set("statement", replyThenNode[i]);
                exits.Add(exit);
            }
            node.Set("exitBehaviour", Act<DialogueNodeExitBehaviour>(m, "exits", exits));
        }

        // Greeting -> "Any work?" -> the quest (StartQuest) -> goodbye, or goodbye at once; trading is the window's button.
        static DialogueStateMachine Dialogue(QuestStateMachine quest)
        {
            var m = ScriptableObject.CreateInstance<DialogueStateMachine>();
            m.name = "Trader";
            // The predicate accepts anything, so the first VariablesGroup found holds the dialogue
            // texts.
            var texts = m.Find<VariablesGroup>(x => true).CreateSubObject<DialogueStatementsGroup>();
            texts.AddLanguage(SystemLanguage.Russian);
            var greeting = Says(m, null, Say(texts, "Hello, stalker. Trade or work?", "Привет, сталкер. Торговля или работа?"));
            // The job line is an image-and-text statement carrying the artefact sprite. Say only
            // fills in its two languages.
            var job = Say(texts, "The artefact lies past the gate. I opened it; bring the artefact back.", "Артефакт за воротами. Я их открыл; принеси артефакт.",
                texts.CreateSubObject<ImageAndTextDialogueStatement>().Set("sprite", Build.Sprite("artefact")));
            var work = Says(m, Act<StartQuest>(m, "quest", quest), job);
            var bye = Says(m, Act<FinishDialogue>(m), Say(texts, "Good hunting.", "Удачной охоты."));
            // The greeting offers two replies: "Any work?" leads to work, and "Goodbye" leads
            // straight to bye.
            Replies(m, greeting, Say(texts, "Any work for me?", "Есть работа?"), work, Say(texts, "Goodbye.", "Пока."), bye);
            // The work node has a single reply leading to bye. Bye has no exits and ends through
            // its FinishDialogue action.
            Replies(m, work, Say(texts, "I will bring it.", "Принесу."), bye);
            // The dialogue always begins at the greeting node.
            m.Find<DialogueLayer>(x => true).Set("entryNode", greeting);
            return m;
        }

        // Its start opens the gate tagged "Gate"; picking up the artefact logs the reward (price x 2 - 1000) and completes it.
        static QuestStateMachine Quest()
        {
            var m = ScriptableObject.CreateInstance<QuestStateMachine>();
            m.name = "Artefact";
            m.Set("questName", Build.Bundle("Find the artefact", "Найти артефакт")).Set("questDescription", Build.Bundle("Bring the trader the artefact from behind the gate.", "Принести торговцу артефакт из-за ворот."));
            var vars = m.Find<VariablesGroup>(x => true);
            // This variable is filled by FindObjectWithQuestTag and then read by SetActive, so
            // their order in the entry node matters.
            var gate = vars.CreateSubObject<GameObjectVariable>();
            var find = Act<FindObjectWithQuestTag>(m, "target", gate);
            // The tag is written into the action's own StringVariable "tag" rather than passed
            // through Act.
            find.Get<StringVariable>("tag").Value = "Gate";
            m.Find<ActionsLayer>(x => true).Set("entryNode", Node<ActionNode>(m, find, Act<SetActive>(m, "target", gate, "state", vars.CreateSubObject<BoolVariable>())));

            // reward is both an operand and the result of the subtraction, and the multiply must
            // run first. With price 3000, two 2 and cost 1000: 3000 × 2 = 6000, then 6000 − 1000 =
            // 5000, which is logged before CompleteQuest.
            IntegerVariable price = vars.CreateSubObject<IntegerVariable>(), two = vars.CreateSubObject<IntegerVariable>(), cost = vars.CreateSubObject<IntegerVariable>(), reward = vars.CreateSubObject<IntegerVariable>();
            price.IntegerValue = 3000;
            two.IntegerValue = 2;
            cost.IntegerValue = 1000;
            var found = Node<ActionNode>(m, Act<MultiplyAction>(m, "first", price, "second", two, "result", reward), Act<SubstractAction>(m, "first", reward, "second", cost, "result", reward),
                Act<LogAction>(m, "valueToPrint", reward), Act<CompleteQuest>(m, "quest", m));
            // The reward steps do not run from the entry path. They run from the event layer named
            // "Added_Artefact".
            m.Find<EventLayer>(x => true).Set("layerName", "Added_Artefact").Set("entryNode", found);
            return m;
        }

        // The palmtop's quest log: active and completed quests (a tap shows the description).
        static void PalmtopQuestLog(GameObject place)
        {
            // One panel and one item prefab are made per log type. Their names come from the enum,
            // e.g. "ActiveQuest" and "ActiveQuests".
            foreach (var type in new[] { QuestLogPanel.QuestLogType.Active, QuestLogPanel.QuestLogType.Completed })
            {
                var quest = Build.UiPrefab(type + "Quest", typeof(Button));
                // Each quest entry is a Button 30 high whose QuestPalmtopItem shows the name in a
                // Name text.
                quest.AddComponent<LayoutElement>().preferredHeight = 30f;
                quest.AddComponent<QuestPalmtopItem>().Set("questName", quest.Text("Name", ""));
                place.Ui(type + "Quests", typeof(VerticalLayoutGroup), typeof(QuestLogPanel)).GetComponent<QuestLogPanel>().Set("questItemPrefab", quest).Set("type", type);
            }
            var description = Hidden(place, "QuestDescription", typeof(QuestDescriptionPanel));
            // The description panel starts hidden. Its name and description texts are empty until
            // a quest fills them.
            description.GetComponent<QuestDescriptionPanel>().Set("questName", description.Text("QuestName", "")).Set("questDescription", description.Text("Description", ""));
        }

        // The mining mini-game: time and progress bars, the spinning arrow, the knob on its pad low down (drag it), a cancel button.
        static GameObject MineGame()
        {
            var game = Build.UiPrefab("MineMiniGame", typeof(Canvas));
            var time = game.Ui("Time", typeof(Slider)).GetComponent<Slider>();
            // The time bar has a maximum of 10 and starts full at 10. The progress bar only gets a
            // maximum of 30.
            time.maxValue = 10f;
            time.value = 10f;
            game.Ui("Progress", typeof(Slider)).GetComponent<Slider>().maxValue = 30f;
            var pad = game.Ui("Pad", typeof(Image), typeof(ScrollRect));
            // The pad sits 150 below the canvas centre. Its ScrollRect has the knob as content,
            // which is what lets the knob be dragged.
            pad.transform.localPosition = new Vector3(0f, -150f, 0f);
            var knob = pad.Icon("Knob", "knob");
            pad.GetComponent<ScrollRect>().content = knob.rectTransform;
            // The progress slider is found again by the child name "Progress", so renaming that
            // child breaks this lookup.
            var mine = game.AddComponent<MineMiniGame>().Set("timeSlider", time).Set("progressSlider", game.transform.Find("Progress").GetComponent<Slider>())
                .Set("knob", knob.rectTransform).Set("arrow", game.Icon("Arrow", "arrow").rectTransform);
            // The cancel button calls CancelGame on the MineMiniGame component, not on the
            // MiniGameController.
            Engine.AddPersistentListener(game.Button("CancelMining", "Cancel").onClick, mine, "CancelGame");
            return game;
        }
    }
}
