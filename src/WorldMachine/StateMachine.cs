/*
 * Runs a graph of ScriptableObject parts: each one is made by CreateStateMachineObject, which sets
 * its owner and lists it in objects, and each Update advances every layer through the root
 * LayersGroup. Clone copies the machine with its references rewired to the copies; ToJson and
 * FromJson save and restore the running state by indexes into objects. Delete flags the machine
 * before destroying it, so loops that are still running stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace WorldMachine
{
    public class StateMachine : ScriptableObject
    {
        /// <summary>
        /// Machines that have started and not been deleted; InvokeEventGlobal reaches only these.
        /// </summary>
        static List<StateMachine> runningMachines = new List<StateMachine>();

        [SerializeField] protected LayersGroup layersGroup;
        [SerializeField] protected VariablesGroup variablesGroup;
        [SerializeField] List<StateMachineObject> objects = new List<StateMachineObject>();

        /// <summary>
        /// started means the machine has joined runningMachines; deleted halts Update, the layer
        /// loops and events once Delete runs.
        /// </summary>
        bool started;
        bool deleted;

        internal bool IsDeleted { get { return deleted; } }

        /// <summary>
        /// A loaded or copied machine already has its groups; only a new one is initialized.
        /// </summary>
        void Awake()
        {
            if (layersGroup == null) {
                Initialize();
            }
        }

        protected virtual void Initialize()
        {
            // The layers group is created through CreateStateMachineObject first, because
            // CreateSubObject uses the group's Owner to register the layers.
            layersGroup = CreateStateMachineObject<LayersGroup>();
            layersGroup.GroupName = "Root";

            ActionsLayer actionLayer = layersGroup.CreateSubObject<ActionsLayer>();
            actionLayer.LayerName = "Actions layer";

            EventLayer eventLayer = layersGroup.CreateSubObject<EventLayer>();
            eventLayer.LayerName = "Event layer";

            variablesGroup = CreateStateMachineObject<VariablesGroup>();
            variablesGroup.GroupName = "Root";
        }

        /// <summary>
        /// True only for the two root groups.
        /// </summary>
        public virtual bool IsNotCollectable(StateMachineObject obj)
        {
            return obj == layersGroup || obj == variablesGroup;
        }

        /// <summary>
        /// Always true here, so Clone hands no variable to TrySetAsStateMachineVariable unless a
        /// subclass overrides this.
        /// </summary>
        public virtual bool IsInPlaceVariable(Variable variable)
        {
            return true;
        }

        /// <summary>
        /// Receives the original variable, the original machine and the variable's copy; it does
        /// nothing here.
        /// </summary>
        protected virtual void TrySetAsStateMachineVariable(Variable variable, StateMachine original, Variable created)
        {
        }

        public List<Variable> GetAllVariables()
        {
            return objects.FindAll(x => x is Variable).ConvertAll(x => x as Variable);
        }

        public StateMachineObject CreateStateMachineObject(Type type)
        {
            StateMachineObject result = ScriptableObject.CreateInstance(type) as StateMachineObject;
            // Owner is set and the object listed before Initialize, so an initializer can create
            // more objects through its owner.
            result.Owner = this;
            objects.Add(result);

            IInitializableStateMachineObject initializable = result as IInitializableStateMachineObject;

            if (initializable != null) {
                initializable.Initialize();
            }

            return result;
        }

        public T CreateStateMachineObject<T>() where T : StateMachineObject
        {
            return CreateStateMachineObject(typeof(T)) as T;
        }

        public T Find<T>(Predicate<T> match) where T : StateMachineObject
        {
            return objects.Find(x => x is T && match(x as T)) as T;
        }

        internal void Unregister(StateMachineObject obj)
        {
            objects.Remove(obj);
        }

        /// <summary>
        /// Copies the machine and all its objects; references between them point at the copies.
        /// </summary>
        public StateMachine Clone(GameObject owner)
        {
            var copies = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            // The machine itself is mapped too, so each part's owner field ends up pointing at the
            // clone.
            StateMachine clone = Instantiate(this);
            copies.Add(this, clone);

            // Every copy goes into the map before any rewiring, since an object may refer to one
            // later in the list.
            for (int i = 0; i < objects.Count; ++i) {
                copies.Add(objects[i], Instantiate(objects[i]));
            }

            foreach (UnityEngine.Object copy in copies.Values) {
                PointAtCopies(copy, copies);
            }

            List<Variable> variables = GetAllVariables();

            for (int i = 0; i < variables.Count; ++i) {
                if (!IsInPlaceVariable(variables[i])) {
                    clone.TrySetAsStateMachineVariable(variables[i], this, copies[variables[i]] as Variable);
                }
            }

            return clone;
        }

        /// <summary>
        /// Walks every serialized field of target, including private ones declared on base types,
        /// and replaces each reference to an original found in copies with its copy; references
        /// outside the map are left as they are.
        /// </summary>
        static void PointAtCopies(object target, Dictionary<UnityEngine.Object, UnityEngine.Object> copies)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType) {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    // Same rule as Unity serialization: fields marked NonSerialized, and private
                    // fields without SerializeField, are skipped.
                    if (field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true))) {
                        continue;
                    }

                    object value = field.GetValue(target);
                    IList list = value as IList;
                    UnityEngine.Object copy;

                    if (value is UnityEngine.Object) {
                        if (copies.TryGetValue(value as UnityEngine.Object, out copy)) {
                            field.SetValue(target, copy);
                        }
                    }
                    else if (list != null) {
                        for (int i = 0; i < list.Count; ++i) {
                            if (list[i] is UnityEngine.Object && copies.TryGetValue(list[i] as UnityEngine.Object, out copy)) {
                                list[i] = copy;
                            }
                        }
                    }
                    else if (value != null && field.FieldType.IsClass && field.FieldType.IsSerializable && !(value is string)) {
                        // Serializable class values are walked recursively because they may hold
                        // references too; strings are skipped.
                        PointAtCopies(value, copies);
                    }
                }
            }
        }

        /// <summary>
        /// Safe from inside the machine's own update: the update stops at the next step.
        /// </summary>
        public void Delete()
        {
            // Flagged before anything is destroyed, so loops already running see IsDeleted and
            // stop.
            deleted = true;
            runningMachines.Remove(this);
            objects.ForEach(x => Destroy(x));
            Destroy(this);
        }

        public void Update()
        {
            if (deleted) {
                return;
            }

            if (!started) {
                started = true;
                runningMachines.Add(this);
            }

            layersGroup.UpdateGroup();
        }

        /// <summary>
        /// The running state: started, the current node of each actions layer (an index of the
        /// objects, -1 for none) and the variables' values.
        /// </summary>
        [Serializable]
        class RunningState
        {
            public bool started;
            public List<int> currentNodes;
            public List<string> variables;
        }

        public string ToJson()
        {
            // Example: two actions layers, one on the node at objects index 5 and one not yet
            // entered, give currentNodes [5, -1]; each variable is stored as its own JSON string.
            return JsonUtility.ToJson(new RunningState() {
                started = started,
                currentNodes = GetActionsLayers().ConvertAll(x => objects.IndexOf(x.CurrentNode)),
                variables = GetAllVariables().ConvertAll(x => JsonUtility.ToJson(x))
            });
        }

        /// <summary>
        /// Restores the state saved by ToJson on a copy of the same machine; no node is entered.
        /// </summary>
        public void FromJson(string json)
        {
            RunningState state = JsonUtility.FromJson<RunningState>(json);
            List<ActionsLayer> layers = GetActionsLayers();
            List<Variable> variables = GetAllVariables();

            for (int i = 0; i < layers.Count; ++i) {
                // Indexes are read against this machine's objects, so it must hold the same
                // objects in the same order as the saved machine; -1 leaves the layer to enter its
                // entry node on the next update.
                layers[i].CurrentNode = state.currentNodes[i] < 0 ? null : objects[state.currentNodes[i]] as ActionNode;
            }

            for (int i = 0; i < variables.Count; ++i) {
                // Overwrites fields of the existing variable objects, so references to them stay
                // valid.
                JsonUtility.FromJsonOverwrite(state.variables[i], variables[i]);
            }

            if (state.started && !started) {
                runningMachines.Add(this);
            }

            started = state.started;
        }

        List<ActionsLayer> GetActionsLayers()
        {
            return objects.FindAll(x => x is ActionsLayer).ConvertAll(x => x as ActionsLayer);
        }

        public static void InvokeEventGlobal(string eventName)
        {
            // Drops machines that were destroyed without Delete; Unity's bool check is false for a
            // destroyed object.
            runningMachines.RemoveAll(x => !x);

            // Iterates over snapshots of both lists, since a handler may delete a machine or
            // create objects during the loop; a machine deleted earlier in the loop is skipped.
            foreach (StateMachine machine in runningMachines.ToArray()) {
                if (!machine.deleted) {
                    StateMachineObject.Dispatch<IOnEventHandler>(machine.objects.ToArray(), x => x.OnEvent(eventName));
                }
            }
        }
    }
}
