/*
 * State machine for one dialogue that holds an ID, the window it is shown in, and two default
 * author statements. Initialize builds the starting layout: the two author variables, a root
 * layers group with a dialogue actions layer and an event layer, a root variables group, and a
 * unique "Dialogue N" ID. The default authors are kept out of collection and out of in-place
 * variables. When the machine is copied, they are remapped to their copies.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
    public class DialogueStateMachine : StateMachine
    {
        [SerializeField] string dialogueID;
        [SerializeField] DialogueTextStatement defaultStatementAuthor;
        [SerializeField] DialogueTextStatement defaultVariantAuthor;

        /// <summary>
        /// The selected window is not serialized. It is set at run time through SelectedWindow.
        /// </summary>
        DialogueWindow selectedWindow;

        public string DialogueID { get { return dialogueID; } }
        public DialogueWindow SelectedWindow { get { return selectedWindow; } set { selectedWindow = value; } }
        public DialogueTextStatement DefaultVariantAuthor { get { return defaultVariantAuthor; } }
        public DialogueTextStatement DefaultStatementAuthor { get { return defaultStatementAuthor; } }

        protected override void Initialize()
        {
            defaultStatementAuthor = this.CreateStateMachineObject<DialogueTextStatement>();
            defaultStatementAuthor.VariableName = "Default statement author";
            defaultVariantAuthor = this.CreateStateMachineObject<DialogueTextStatement>();
            defaultVariantAuthor.VariableName = "Default variant author";

            layersGroup = this.CreateStateMachineObject<LayersGroup>();
            layersGroup.GroupName = "Root";

            DialogueLayer actionLayer = layersGroup.CreateSubObject<DialogueLayer>();
            actionLayer.LayerName = "Actions layer";

            EventLayer eventLayer = layersGroup.CreateSubObject<EventLayer>();
            eventLayer.LayerName = "Event layer";

            variablesGroup = this.CreateStateMachineObject<DialogueSystemVariablesGroup>();
            variablesGroup.GroupName = "Root";

            // Generate unique id
            DialogueStateMachine[] dialogues = Resources.LoadAll<DialogueStateMachine>(string.Empty);
            int startIndex = 0;
            // This uses the same scheme as quest IDs. If "Dialogue 0" is already taken by an asset
            // under Resources, the ID becomes "Dialogue 1".
            while (true) {
                string dialogueIdToBeSet = "Dialogue " + startIndex;

                if (Array.Find(dialogues, x => x.dialogueID == dialogueIdToBeSet) != null) {
                    ++startIndex;
                    continue;
                }

                dialogueID = dialogueIdToBeSet;
                break;
            }
        }

        /// <summary>
        /// Extends the base's not-collectable set with the two default authors.
        /// </summary>
        public override bool IsNotCollectable(StateMachineObject obj)
        {
            return base.IsNotCollectable(obj) || obj == defaultVariantAuthor || obj == defaultStatementAuthor;
        }

        /// <summary>
        /// The default authors never count as in-place variables, even when the base would say yes.
        /// </summary>
        public override bool IsInPlaceVariable(Variable variable)
        {
            return base.IsInPlaceVariable(variable) && variable != defaultStatementAuthor && variable != defaultVariantAuthor;
        }

        /// <summary>
        /// During a copy, the created variable replaces whichever default author of the original it
        /// came from. This makes the copy's defaults point at its own variables instead of the
        /// original's.
        /// </summary>
        protected override void TrySetAsStateMachineVariable(Variable variable, StateMachine original, Variable created)
        {
            base.TrySetAsStateMachineVariable(variable, original, created);

            if(variable == (original as DialogueStateMachine).defaultVariantAuthor) {
                defaultVariantAuthor = created as DialogueTextStatement;
            }
            else if(variable == (original as DialogueStateMachine).defaultStatementAuthor) {
                defaultStatementAuthor = created as DialogueTextStatement;
            }
        }
    }
}
