// Stand-in for Unity's player loop: lifecycle messages, coroutines, Invoke and the order of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<MonoBehaviour> s_Invokers = new List<MonoBehaviour>();
        internal static int s_Defer;
        static bool s_InEndOfFrame;
        static int s_FixedSteps;

        internal static void Reset()
        {
            s_Behaviours.Clear(); s_StartQueue.Clear(); s_Coroutines.Clear(); s_Invokers.Clear();
            s_Defer = 0; s_InEndOfFrame = false; s_FixedSteps = 0;
        }

        // A message as Unity finds it: an instance method of that name, public or not, declared by the script's classes.
        // Messages with an argument (OnTriggerEnter(Collider)) may also be declared without it.
        internal static MethodInfo Find(Type type, string name, int argCount = 0)
        {
            Dictionary<string, MethodInfo> known;
            if (!s_Methods.TryGetValue(type, out known)) s_Methods[type] = known = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (known.TryGetValue(name, out m)) return m;
            for (var t = type; m == null && t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                var all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name).ToList();
                m = all.FirstOrDefault(x => x.GetParameters().Length == argCount) ?? all.FirstOrDefault(x => x.GetParameters().Length == 0);
            }
            return known[name] = m;
        }

        internal static object Call(object target, MethodInfo m, params object[] args)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static object Send(object target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            return m == null ? null : Call(target, m, args);
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Brings the lifecycle of the object's (and its children's) behaviours in line with activeInHierarchy.
        internal static void Sync(GameObject go)
        {
            if (s_Defer > 0 || !Object.IsAlive(go) || go.m_IsAsset) return;
            foreach (var c in go.m_Components.ToArray())
            {
                var b = c as Behaviour;
                if (!Object.IsAlive(b)) continue;
                if (go.activeInHierarchy) Wake(b);
                else
                {
                    if (b.m_Live) Disable(b);
                    if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
                }
            }
            foreach (var child in go.transform.m_Children.ToArray()) Sync(child.gameObject);
        }

        internal static void SyncAll()
        {
            foreach (var go in GameObject.s_All.ToArray())
                if (Object.IsAlive(go) && (object)go.transform.m_Parent == null) Sync(go);
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                var mb = b as MonoBehaviour;
                if ((object)mb != null) { s_Behaviours.Add(mb); Send(mb, "Awake"); }
            }
            if (Object.IsAlive(b) && b.enabled && !b.m_Live && b.gameObject.activeInHierarchy) Enable(b);
        }

        // After enabled changed: OnEnable/OnDisable when the object is awake and active.
        internal static void SyncBehaviour(Behaviour b)
        {
            if (s_Defer > 0 || !Object.IsAlive(b) || !b.m_Awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.m_Live) Enable(b);
            else if (!b.enabled && b.m_Live) Disable(b);
        }

        static void Enable(Behaviour b)
        {
            b.m_Live = true;
            b.EngineEnable();
            var mb = b as MonoBehaviour;
            if ((object)mb != null && !mb.m_Started && !mb.m_StartQueued) { mb.m_StartQueued = true; s_StartQueue.Add(mb); }
        }

        internal static void Disable(Behaviour b)
        {
            b.m_Live = false;
            b.EngineDisable();
        }

        // OnDisable and OnDestroy of a component that goes away.
        internal static void Destroying(Component c)
        {
            var b = c as Behaviour;
            if ((object)b == null) return;
            if (b.m_Live) Disable(b);
            var mb = b as MonoBehaviour;
            if ((object)mb == null) return;
            mb.StopAllCoroutines();
            mb.m_Invokes.Clear();
            if (mb.m_Awoken) Send(mb, "OnDestroy");
        }

        internal static void Frame()
        {
            RunStarts();
            double fixedStep = Time.fixedDeltaTime;
            // The stub runs as many fixed steps as it takes to catch up with Time.s_Time, with no
            // cap on the steps of one frame like Unity's Time.maximumDeltaTime.
            while (fixedStep > 0 && Time.s_FixedTime + fixedStep <= Time.s_Time + 1e-7)
            {
                Time.s_FixedTime += fixedStep;
                Time.deltaTime = (float)fixedStep;
                Dispatch("FixedUpdate");
                Physics.Step((float)fixedStep);
                s_FixedSteps++;
                RunCoroutines(Wait.FixedUpdate);
            }
            Time.deltaTime = Time.s_FrameDelta;
            Dispatch("Update");
            RunInvokes();
            RunCoroutines(Wait.Frame);
            foreach (var a in Engine.Live<Animator>()) if (a.m_Live) a.Advance(Time.deltaTime);
            Dispatch("LateUpdate");
            AudioSource.Advance(Time.unscaledDeltaTime);
            Engine.DestroyDue();
            s_InEndOfFrame = true;
            RunCoroutines(Wait.EndOfFrame);
            s_InEndOfFrame = false;
            Engine.DestroyDue();
            s_Behaviours.RemoveAll(b => !Object.IsAlive(b));
        }

        static void RunStarts()
        {
            var batch = s_StartQueue.ToArray();
            s_StartQueue.Clear();
            foreach (var mb in batch)
            {
                mb.m_StartQueued = false;
                if (mb.m_Started || !Object.IsAlive(mb) || !mb.m_Live) continue;
                mb.m_Started = true;
                var routine = Send(mb, "Start") as IEnumerator;
                if (routine != null) mb.StartCoroutine(routine);
            }
        }

        static void Dispatch(string message)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started || !mb.m_Live || !Object.IsAlive(mb)) continue;
                var m = Find(mb.GetType(), message);
                if (m != null) Call(mb, m);
            }
        }

        static void RunInvokes()
        {
            foreach (var mb in s_Invokers.ToArray())
            {
                foreach (var inv in mb.m_Invokes.ToArray())
                {
                    if (!Object.IsAlive(mb) || !mb.m_Invokes.Contains(inv) || inv.time > Time.s_Time + 1e-6) continue;
                    if (inv.repeatRate > 0f) inv.time += inv.repeatRate;
                    else mb.m_Invokes.Remove(inv);
                    var m = mb.FindMethod(inv.methodName);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.methodName + " couldn't be called.");
                    else Call(mb, m);
                }
            }
            s_Invokers.RemoveAll(mb => !Object.IsAlive(mb) || mb.m_Invokes.Count == 0);
        }

        internal enum Wait { Frame, FixedUpdate, EndOfFrame, Coroutine }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null"); return null; }
            if (!Object.IsAlive(owner) || owner.gameObject.m_IsAsset || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine) { m_MethodName = methodName };
            c.m_Stack.Push(routine);
            owner.m_Coroutines.Add(c);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs the routine up to its next yield and notes what it waits for.
        static void Step(Coroutine c)
        {
            // Routines below this depth were waited for since an earlier frame.
            int waited = c.m_Stack.Count;
            while (!c.m_Done)
            {
                var top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(c); return; }
                if (c.m_Done) return;
                if (!more)
                {
                    bool atOnce = c.m_Stack.Count > waited;
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { Stop(c); return; }
                    // As in Unity, a routine that yields one which ends at once goes on next frame.
                    if (atOnce) { NextFrame(c); return; }
                    waited = c.m_Stack.Count;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator) { c.m_Stack.Push((IEnumerator)y); continue; }
                var other = y as Coroutine;
                if (other != null)
                {
                    if (other.m_Done) { NextFrame(c); return; }
                    c.m_Wait = Wait.Coroutine;
                    other.m_Waiters.Add(c);
                    return;
                }
                c.m_Yield = y;
                c.m_Frame = Time.frameCount + 1;
                c.m_Wait = Wait.Frame;
                if (y is WaitForSeconds) c.m_Until = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
                else if (y is WaitForFixedUpdate) { c.m_Wait = Wait.FixedUpdate; c.m_Frame = s_FixedSteps + 1; }
                else if (y is WaitForEndOfFrame) { c.m_Wait = Wait.EndOfFrame; c.m_Frame = s_InEndOfFrame ? Time.frameCount + 1 : Time.frameCount; }
                return;
            }
        }

        static void NextFrame(Coroutine c)
        {
            c.m_Yield = null;
            c.m_Frame = Time.frameCount + 1;
            c.m_Wait = Wait.Frame;
        }

        // Ends the coroutine (finished, stopped or thrown); whoever waits for it goes on.
        internal static void Stop(Coroutine c)
        {
            if (c.m_Done) return;
            c.m_Done = true;
            c.m_Owner.m_Coroutines.Remove(c);
            foreach (var w in c.m_Waiters.ToArray()) if (!w.m_Done) Step(w);
            c.m_Waiters.Clear();
        }

        static void RunCoroutines(Wait phase)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_Wait != phase) continue;
                if (phase == Wait.FixedUpdate ? s_FixedSteps < c.m_Frame : Time.frameCount < c.m_Frame) continue;
                if (c.m_Yield is WaitForSeconds && Time.s_Time + 1e-6 < c.m_Until) continue;
                if (c.m_Yield is AsyncOperation && !((AsyncOperation)c.m_Yield).isDone) continue;
                Step(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }
    }
}
