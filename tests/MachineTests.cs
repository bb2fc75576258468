/*
 * Builds small state machines in code and checks how they run. The cases cover arithmetic and
 * scene actions in one node, transition timing, event layers reached by inventory changes,
 * cloning, and saving running state to JSON. The helpers fill the machine's serialized fields by
 * name through Act, Get and Set, giving field and value pairs. Node makes the first node built the
 * layer's entry. MachineProbe logs every callback into one static list, so each test using it
 * clears the list first and asserts on the order of calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameHost;
using static GameHost.Level;
using UnityEngine;
using WorldMachine;
using WorldMachineDialogueSystem;
using Xunit;

// A node action, condition and event handler that records its calls.
public class MachineProbe : WorldMachine.Action, IOnEnterHandler, IOnUpdateHandler, IOnExitHandler, IOnEventHandler, IContinuousAction, IConditional
{
    /// <summary>
    /// Shared by every probe in every machine, so tests clear it before asserting on order.
    /// </summary>
    public static readonly List<string> Calls = new List<string>();
    /// <summary>
    /// One flag is both the readiness of a continuous action and the satisfaction of a condition,
    /// so a probe can hold back either a node or a transition.
    /// </summary>
    public bool ready = true;
    public bool IsReady { get { return ready; } }
    public bool IsSatisfied { get { return ready; } }
    public void OnEnter(Transition transition) { Calls.Add(name + " enter"); }
    public void Update() { Calls.Add(name + " update"); }
    public void OnExit(Transition transition) { Calls.Add(name + " exit"); }
    /// <summary>
    /// Events are logged as the probe name then the event name, for example "p(Clone)
    /// Removed_Bandage".
    /// </summary>
    public void OnEvent(string eventName, object eventData = null) { Calls.Add(name + " " + eventName); }
}

public class MachineTests
{
    static StateMachine NewMachine() { return ScriptableObject.CreateInstance<StateMachine>(); }

    static IntegerVariable Int(StateMachine m, int value, string name = "")
    {
        // The variable is created inside the machine's first variables group, so it belongs to
        // that machine and is copied by Clone.
        var v = m.Find<VariablesGroup>(x => true).CreateSubObject<IntegerVariable>();
        v.IntegerValue = value;
        v.VariableName = name;
        return v;
    }

    static MachineProbe NewProbe(StateMachine m, string name, bool ready = true)
    {
        // The probe is created with its ready field already set, and is named afterwards so its
        // log lines can be told apart.
        var p = Act<MachineProbe>(m, "ready", ready);
        p.name = name;
        return p;
    }

    static ActionNode Node(StateMachine m, params WorldMachine.Action[] actions)
    {
        // Only the first node built becomes the entry of the actions layer; later nodes are
        // reached only through Link.
        var node = Act<ActionNode>(m, "actions", actions.ToList());
        var layer = m.Find<ActionsLayer>(x => true);
        if (layer.Get<ActionNode>("entryNode") == null) layer.Set("entryNode", node);
        return node;
    }

    static void Link(StateMachine m, ActionNode from, ActionNode to, params StateMachineObject[] conditions)
    {
        // Builds the chain transition, multi-exit and exit behaviour. The from node's exit
        // behaviour is set anew on each call, so a second Link from the same node replaces the
        // first.
        var transition = Act<Transition>(m, "target", to, "conditions", conditions.ToList());
        var exit = Act<MultiTransitionsNodeExit>(m, "transitions", new List<Transition> { transition });
        from.Set("exitBehaviour", Act<MultiNodeExitBehaviour>(m, "exits", new List<MultiTransitionsNodeExit> { exit }));
    }

    static List<StateMachineObject> Objects(StateMachine m) { return m.Get<List<StateMachineObject>>("objects"); }

    [Fact]
    public void NodesAssignComputeLogFindAndSetActive()
    {
        Engine.Reset();
        var door = new GameObject("Door") { tag = "Finish" };
        var logs = new List<string>();
        // Log output is captured through the log callback and unhooked right after the update, so
        // later logging does not add to this list.
        Application.LogCallback log = (text, stack, type) => logs.Add(text);
        Application.logMessageReceived += log;
        var m = NewMachine();
        // With five = 5 and two = 2, the actions compute x = 5, sum = 7, diff = 3, prod = 14 and
        // quot = 14 / 3 = 4 in integer division. Each action reads the one before, so one Update
        // must run them in list order.
        IntegerVariable five = Int(m, 5), two = Int(m, 2), x = Int(m, 0), sum = Int(m, 0), diff = Int(m, 0), prod = Int(m, 0), quot = Int(m, 0);
        var found = m.Find<VariablesGroup>(v => true).CreateSubObject<GameObjectVariable>();
        // Never set by the test, yet SetActive with it is expected to deactivate the door found by
        // the Finish tag.
        var off = m.Find<VariablesGroup>(v => true).CreateSubObject<BoolVariable>();
        Node(m,
            Act<AssignValue>(m, "from", five, "to", x),
            Act<AddAction>(m, "first", x, "second", two, "result", sum),
            Act<SubstractAction>(m, "first", x, "second", two, "result", diff),
            Act<MultiplyAction>(m, "first", sum, "second", two, "result", prod),
            Act<DivideAction>(m, "first", prod, "second", diff, "result", quot),
            Act<LogAction>(m, "valueToPrint", quot),
            Act<FindGameObjectByTag>(m, "tag", "Finish", "target", found),
            Act<SetActive>(m, "target", found, "state", off));

        m.Update();
        Application.logMessageReceived -= log;

        Assert.Equal(new[] { 5, 7, 3, 14, 4 }, new[] { x, sum, diff, prod, quot }.Select(v => v.IntegerValue));
        Assert.Contains("4", logs);
        Assert.Same(door, found.GameObject);
        Assert.False(door.activeSelf);
    }

    [Fact]
    public void TransitionsWaitForConditionsAndContinuousActionsThenExitBeforeEnter()
    {
        Engine.Reset();
        MachineProbe.Calls.Clear();
        var m = NewMachine();
        // Node a holds p1, ready, and p2, not ready. Node b holds p3. The a to b transition is
        // gated by condition probe c, which is also not ready.
        var a = Node(m, NewProbe(m, "p1"), NewProbe(m, "p2", false));
        var b = Node(m, NewProbe(m, "p3"));
        Link(m, a, b, NewProbe(m, "c", false));

        // The first update enters a's actions and the condition, the second updates them, and
        // nothing exits while c and p2 are unready.
        m.Update();
        m.Update();
        Assert.Equal(new[] { "p1 enter", "p2 enter", "c enter", "p1 update", "p2 update", "c update" }, MachineProbe.Calls);
        // A satisfied condition alone does not move on while continuous action p2 is still
        // running.
        m.Find<MachineProbe>(p => p.name == "c").ready = true;
        m.Update();
        Assert.DoesNotContain("p1 exit", MachineProbe.Calls);
        m.Find<MachineProbe>(p => p.name == "p2").ready = true;
        MachineProbe.Calls.Clear();
        // With both ready, one update runs the last updates and exits every object of the old
        // node, condition included. Only after that does it enter p3.
        m.Update();
        Assert.Equal(new[] { "p1 update", "p2 update", "c update", "p1 exit", "p2 exit", "c exit", "p3 enter" }, MachineProbe.Calls);
    }

    [Fact]
    public void InventoryChangesReachTheEventLayersOfRunningMachinesOnly()
    {
        Game.Play();
        MachineProbe.Calls.Clear();
        // All three get an event layer named Removed_Medkit. running is updated and kept, idle is
        // never updated, and deleted is updated and then deleted.
        StateMachine running = NewMachine(), idle = NewMachine(), deleted = NewMachine();
        foreach (var m in new[] { running, idle, deleted })
        {
            var node = Act<ActionNode>(m, "actions", new List<WorldMachine.Action> { NewProbe(m, m == running ? "running" : "other") });
            m.Find<EventLayer>(x => true).Set("layerName", "Removed_Medkit").Set("entryNode", node);
        }
        running.Update();
        deleted.Update();
        deleted.Delete();

        Func<IEnumerable<string>> entered = () => MachineProbe.Calls.Where(c => c.EndsWith(" enter")).ToList();
        // Picking up a medkit must not fire the removal layer.
        EventManager.Instance.PickUp(Game.Item<DrugItem>());
        Assert.Empty(entered());
        // Dropping the medkit must enter only running's probe. The other probes are named "other",
        // so any entry from them would show in the list.
        Game.Run("tap Inventory", "tap Items/Medkit(Clone)", "tap Drop");
        Assert.Equal(new[] { "running enter" }, entered());
    }

    [Fact]
    public void CloneCopiesEveryObjectAndPointsReferencesAtTheCopies()
    {
        Engine.Reset();
        var lamp = new GameObject("Lamp");
        var m = NewMachine();
        var x = Int(m, 1, "x");
        var light = m.Find<VariablesGroup>(v => true).CreateSubObject<GameObjectVariable>();
        light.GameObject = lamp;
        Node(m, Act<AssignValue>(m, "from", Int(m, 5), "to", x));

        // The lamp is passed to Clone, and the copy's game object variable must still point at the
        // lamp.
        var clone = m.Clone(lamp);
        var copies = Objects(clone);

        // The copy has as many objects as the source, and none are shared with it.
        Assert.Equal(Objects(m).Count, copies.Count);
        Assert.Empty(copies.Intersect(Objects(m)));
        // Walks every field of every copied object and of the clone, up each type chain to
        // ScriptableObject. Any ScriptableObject held directly or in a collection must be the
        // clone or one of its copies. A reference left in the source machine fails with the object
        // and field name.
        foreach (var obj in copies.Cast<ScriptableObject>().Concat(new[] { clone }))
            for (var t = obj.GetType(); t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(obj);
                    var refs = value is ScriptableObject ? new[] { value } : (value as System.Collections.IEnumerable ?? new object[0]).Cast<object>();
                    foreach (var r in refs.OfType<ScriptableObject>()) Assert.True(r == clone || copies.Contains(r), obj + "." + f.Name);
                }
        Assert.Same(lamp, clone.Find<GameObjectVariable>(v => true).GameObject);
        // Running the clone assigns 5 into its own x, while the source's x stays 1.
        clone.Update();
        Assert.Equal(5, clone.Find<IntegerVariable>(v => v.VariableName == "x").IntegerValue);
        Assert.Equal(1, x.IntegerValue);

        // Cloning a dialogue machine copies its default authors too. The copied variant author is
        // owned by the runtime machine and listed among its objects.
        var dialogue = ScriptableObject.CreateInstance<DialogueStateMachine>();
        var runtime = (DialogueStateMachine)dialogue.Clone(lamp);
        Assert.NotSame(dialogue.DefaultStatementAuthor, runtime.DefaultStatementAuthor);
        Assert.Same(runtime, runtime.DefaultVariantAuthor.Owner);
        Assert.Contains(runtime.DefaultVariantAuthor, Objects(runtime));
    }

    [Fact]
    public void RunningStateIsSavedAndRestoredWithoutReenteringNodes()
    {
        Engine.Reset();
        MachineProbe.Calls.Clear();
        var m = NewMachine();
        var x = Int(m, 0, "x");
        var a = Node(m, Act<AssignValue>(m, "from", Int(m, 7), "to", x));
        var b = Node(m, NewProbe(m, "p"));
        Link(m, a, b);
        // The run is a clone of m, so a later fresh clone has the same shape for FromJson to fill.
        var run = m.Clone(null);
        // Two updates run node a, setting x to 7, and move on to b.
        run.Update();
        run.Update();

        var json = run.ToJson();
        run.Delete();
        var restored = m.Clone(null);
        // Restoring into a fresh clone brings back x = 7 instead of the clone's 0. The first
        // update only updates p, so the active node resumes without being re-entered.
        restored.FromJson(json);
        MachineProbe.Calls.Clear();
        restored.Update();
        // A global event reaches the restored machine's active probe.
        StateMachine.InvokeEventGlobal("Removed_Bandage");

        Assert.Equal(7, restored.Find<IntegerVariable>(v => v.VariableName == "x").IntegerValue);
        Assert.Equal(new[] { "p(Clone) update", "p(Clone) Removed_Bandage" }, MachineProbe.Calls);
    }
}
