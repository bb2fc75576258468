using System;
using System.Collections.Generic;
using UnityEngine;

namespace WorldMachine
{
    public class StateMachine : ScriptableObject
    {
        [SerializeField] protected LayersGroup layersGroup;
        [SerializeField] protected VariablesGroup variablesGroup;
        [SerializeField] List<StateMachineObject> objects = new List<StateMachineObject>();

        protected virtual void Initialize()
        {
            layersGroup = CreateStateMachineObject<LayersGroup>();
            layersGroup.GroupName = "Root";

            ActionsLayer actionLayer = layersGroup.CreateSubObject<ActionsLayer>();
            actionLayer.LayerName = "Actions layer";

            EventLayer eventLayer = layersGroup.CreateSubObject<EventLayer>();
            eventLayer.LayerName = "Event layer";

            variablesGroup = CreateStateMachineObject<VariablesGroup>();
            variablesGroup.GroupName = "Root";
        }

        public virtual bool IsNotCollectable(StateMachineObject obj)
        {
            throw new NotImplementedException();
        }

        public virtual bool IsInPlaceVariable(Variable variable)
        {
            throw new NotImplementedException();
        }

        protected virtual void TrySetAsStateMachineVariable(Variable variable, StateMachine original, Variable created)
        {
            throw new NotImplementedException();
        }

        public List<Variable> GetAllVariables()
        {
            return objects.FindAll(x => x is Variable).ConvertAll(x => x as Variable);
        }

        public StateMachineObject CreateStateMachineObject(Type type)
        {
            StateMachineObject result = ScriptableObject.CreateInstance(type) as StateMachineObject;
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

        public StateMachine Clone(GameObject owner)
        {
            throw new NotImplementedException();
        }

        public void Delete()
        {
            throw new NotImplementedException();
        }

        public void Update()
        {
            throw new NotImplementedException();
        }

        public string ToJson()
        {
            throw new NotImplementedException();
        }

        public void FromJson(string json)
        {
            throw new NotImplementedException();
        }

        public static void InvokeEventGlobal(string eventName)
        {
            throw new NotImplementedException();
        }
    }
}
