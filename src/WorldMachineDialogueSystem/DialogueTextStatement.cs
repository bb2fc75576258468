/*
 * Holds a statement's text as language/string pairs and resolves it for the current language.
 * SetLocalization updates the pair for a language, or appends one if none exists.
 * EqualizeLocalizationsWithParentGroup reshapes the list to hold exactly the languages of the
 * statement group that contains this statement, sorted by language.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using WorldMachine;

namespace WorldMachineDialogueSystem
{
	[System.Serializable]
	public class LanguageStringPair
	{
		[HideName][SerializeField][TextArea(1,1000)] private string localizedString;
		[SerializeField] private SystemLanguage language = SystemLanguage.English;

		public LanguageStringPair(SystemLanguage inLanguage)
		{
			language = inLanguage;
		}
        
		public LanguageStringPair(SystemLanguage inLanguage, string content)
		{
			language = inLanguage;
			localizedString = content;
		}

		public string LocalizedString
		{
			get { return localizedString; }
			set { localizedString = value; }
		}
		
		public SystemLanguage Language
		{
			get { return language; }
		}
	}

	[MenuLocation("Dialogue system/Text statement")]
	[Serializable] public class DialogueTextStatement : DialogueStatement
	{
		[SerializeField] private List<LanguageStringPair> pairs = new List<LanguageStringPair>();

		public DialogueStatementsGroup ParentGroup
		{
			get
			{
				// Searches the owner for a group that contains this statement. It is null when no
				// group does, which makes EqualizeLocalizationsWithParentGroup return without
				// changes.
				return Owner.Find<DialogueStatementsGroup>(x => x.Contains(this, false));
			}
		}
		
		/// <summary>
		/// returns localized string for current language. If there is no field for current language, returns string for Default language. If there is no default language for some reason, returns null!!!
		/// </summary>
		public string Localized
		{
			get
			{
				// List.Find returns the first match, so if two pairs share a language, the earlier
				// one wins.
				var pair = pairs.Find(x => x.Language == Localization.LocalizationManager.CurrentLanguage);
				if (pair == null)
				{
					pair = pairs.Find(x => x.Language == Localization.LocalizationManager.DefaultLanguage);
				}

				if (pair == null)
				{
					return null;
				}

				return pair.LocalizedString;
			}
		}

		public void SetLocalization(string localization, SystemLanguage language)
		{
			// Updating in place keeps one pair per language, as long as pairs are added only
			// through this method.
			var pair = pairs.Find(x => x.Language == language);
			if (pair != null)
			{
				pair.LocalizedString = localization;
			}
			else
			{
				pairs.Add(new LanguageStringPair(language,localization));
			}
		}

		public override void EqualizeLocalizationsWithParentGroup()
		{
			var group = ParentGroup;
			if (group == null)
			{
				return;
			}
			// Removing unsupported languages first means the loop below only has to add missing
			// ones. Text already stored for kept languages survives.
			pairs.RemoveAll(x => !group.HasLocalization(x.Language));
			
			for (int i = 0; i < group.LocalizationsCount; i++)
			{
				var localization = group.GetLocalization(i);
				if (pairs.Find(x => x.Language == localization) == null)
				{
					// Pairs added for a new language start with no text until SetLocalization
					// fills them.
					pairs.Add(new LanguageStringPair(localization));
				}
			}
			
			// Sorts ascending by the numeric enum value, so the order does not depend on the order
			// pairs were added.
			pairs.Sort((x,y)=>(int)x.Language - (int)y.Language);
		}
	}
}
