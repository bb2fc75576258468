/*
 * Type reference that accepts only strict subclasses of DialogueWindow; IsSubclassOf rejects
 * DialogueWindow itself.
 */
using System;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
	[Serializable]
	public class DialogueWindowTypeReference : TypeReference
	{
		public override bool IsAllowedType(Type type)
		{
			return type.IsSubclassOf(typeof(DialogueWindow));
		}
	}
}
