/*
 * Manages resource texts: named entries that map language names to strings. Each entry lives
 * either at database level in _texts or inside a named resource set's Texts, and a null or empty
 * set name always selects the database level. Delete, rename, replace and reference queries walk
 * the template collections, _templates plus each resource set's Templates, and most wrap that walk
 * in NotifyBeginLoadingTemplates and NotifyEndLoadingTemplates. Template helpers go through
 * TemplateTarget, then ResourceTemplate, then the TemplateWrapper per language, and hand each
 * Template a ResourceKind and a name to test, rename, delete or count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Resource.DataLayer;
using PritaNor.Blaise.Layout.Resource.Import;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Resource
{
	public partial class ResourceDatabase
	{
		#region ResourceTexts

		public List<string> GetResourceTextNames(string resourceSetName, bool includeDatabaseLevelTexts)
		{
			// The names come out in the key order of the SortedDictionary that
			// GetResourceTextsDictionary returns. The TextType overload below passes its filter on
			// to the same helper.
			return this.GetResourceTextsDictionary(resourceSetName, includeDatabaseLevelTexts).Keys.ToList();
		}

		public List<string> GetResourceTextNames(string resourceSetName, bool includeDatabaseLevelTexts, TextType textType)
		{
			return this.GetResourceTextsDictionary(resourceSetName, includeDatabaseLevelTexts, textType).Keys.ToList();
		}

		public List<ResourceText> GetResourceTexts(string resourceSetName, bool includeDatabaseLevelTexts)
		{
			return this.GetResourceTextsDictionary(resourceSetName, includeDatabaseLevelTexts).Values.ToList<ResourceText>();
		}

		public List<ResourceText> GetResourceTexts(string resourceSetName, bool includeDatabaseLevelTexts, TextType textType)
		{
			return this.GetResourceTextsDictionary(resourceSetName, includeDatabaseLevelTexts, textType).Values.ToList<ResourceText>();
		}

		/// <summary>
		/// Validates the name, then appends to the scope chosen by resourceSetName. No duplicate
		/// check is made here; AddText looks the name up first. If the named set is not found, the
		/// text is dropped without error.
		/// </summary>
		private void AddResourceText(string resourceSetName, ResourceText resourceText)
		{
			if (Utils.IsValidIdentifier(resourceText.Name))
			{
				if (string.IsNullOrEmpty(resourceSetName))
				{
					_texts.Add(resourceText);
				}
				else
				{
					ResourceSet resourceSet = this.GetResourceSet(resourceSetName);
					if (resourceSet != null)
						resourceSet.Texts.Add(resourceText);
				}
			}
			else
				throw new ArgumentException("Not a valid identifier", resourceText.Name);
		}

		/// <summary>
		/// The lookup passes false, so a set-level delete never touches a database-level text of
		/// the same name.
		/// </summary>
		public void DeleteResourceText(string resourceSetName, string resourceTextName)
		{
			ResourceText resourceText = this.GetResourceText(resourceSetName, resourceTextName, false);
			if (resourceText != null)
			{
				if (string.IsNullOrEmpty(resourceSetName))
				{
					// A database-level text can be referenced from the database templates and from
					// every resource set's templates, so all of them are purged.
					_texts.Remove(resourceText);
					NotifyBeginLoadingTemplates();
					this.DeleteTextInTemplates(_templates, resourceTextName);
					foreach (ResourceSet resourceSet in _resourceSets)
						this.DeleteTextInTemplates(resourceSet.Templates, resourceTextName);
					NotifyEndLoadingTemplates();
				}
				else
				{
					// A set-level text is purged only from that set's templates, and this branch
					// has no Begin/End notification.
					ResourceSet resourceSet = this.GetResourceSet(resourceSetName);
					if (resourceSet != null)
					{
						resourceSet.Texts.Remove(resourceText);
						this.DeleteTextInTemplates(resourceSet.Templates, resourceTextName);
					}
				}
			}
		}

		/// <summary>
		/// Set texts are searched before database-level texts, so a set text hides a database-level
		/// text with the same name. Example: set "S" holds "Title" and the database holds "Title"
		/// and "Footer". ("S", "Footer", false) returns null, while ("S", "Footer", true) returns
		/// the database Footer. If the set does not exist and includeDatabaseLevelTexts is false,
		/// the result is null.
		/// </summary>
		public ResourceText GetResourceText(string resourceSetName, string resourceTextName, bool includeDatabaseLevelTexts)
		{
			if (!string.IsNullOrEmpty(resourceSetName))
			{
				ResourceSet resourceSet = this.GetResourceSet(resourceSetName);
				if (resourceSet != null)
				{
					foreach (ResourceText resourceText in resourceSet.Texts)
					{
						// Names match case-insensitively under the current culture.
						if (resourceText.Name.Equals(resourceTextName, StringComparison.CurrentCultureIgnoreCase))
							return resourceText;
					}
				}
			}

			// Search in database level texts if resourceSetName is an empty string or the database level texts
			// are to be included (i.e. includeDatabaseLevelTexts is true)
			if (string.IsNullOrEmpty(resourceSetName) | includeDatabaseLevelTexts)
			{
				foreach (ResourceText resourceText in _texts)
				{
					if (resourceText.Name.Equals(resourceTextName, StringComparison.CurrentCultureIgnoreCase))
						return resourceText;
				}
			}

			// No text found
			return null;
		}

		public bool ResourceTextExists(string resourceSetName, string resourceTextName, bool includeDatabaseLevelTexts)
		{
			return this.GetResourceText(resourceSetName, resourceTextName, includeDatabaseLevelTexts) != null;
		}

		public string GetUniqueResourceTextName(string resourceSetName, string baseName)
		{
			if (Utils.IsValidIdentifier(baseName))
			{
				int id = 1;
				// Database-level names are always included, so the returned name is free in both
				// the set and the database.
				List<string> resourceTextNames = this.GetResourceTextNames(resourceSetName, true);
				if (resourceTextNames.Contains(baseName, StringComparer.OrdinalIgnoreCase))
				{
					// Numbers are appended starting at 1 until a free name is found: with "Q" and
					// "Q1" taken, "Q2" is returned. The check ignores case, like GetResourceText.
					string name = baseName + string.Format("{0}", id);
					while (resourceTextNames.Contains(name, StringComparer.OrdinalIgnoreCase))
					{
						name = baseName + string.Format("{0}", ++id);
					}
					return name;
				}
				else
					return baseName;
			}
			else
				throw new ArgumentException("Not a valid identifier", baseName);
		}

		/// <summary>
		/// Existence is checked only at the given scope, with database-level texts excluded, before
		/// any templates are scanned.
		/// </summary>
		public bool ResourceTextIsUsed(string resourceSetName, string resourceTextName)
		{
			if (this.GetResourceText(resourceSetName, resourceTextName, false) != null)
			{
				if (string.IsNullOrEmpty(resourceSetName))
				{
					NotifyBeginLoadingTemplates();

					// The finally block makes NotifyEndLoadingTemplates run on the early true
					// returns as well.
					try
					{
						if (this.TextIsUsedInTemplates(_templates, resourceTextName))
							return true;

						foreach (ResourceSet resourceSet in _resourceSets)
						{
							if (this.TextIsUsedInTemplates(resourceSet.Templates, resourceTextName))
								return true;
						}
					}
					finally
					{
						NotifyEndLoadingTemplates();
					}
				}
				else
				{
					ResourceSet resourceSet = this.GetResourceSet(resourceSetName);
					if (resourceSet != null)
					{
						if (this.TextIsUsedInTemplates(resourceSet.Templates, resourceTextName))
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Counts references by resourceText.Name alone, without looking the text up. Example: 2
		/// references in database templates and 1 in set A's templates give 3 at database scope. An
		/// unknown set gives 0.
		/// </summary>
		public int GetResourceTextReferenceCount(string resourceSetName, ResourceText resourceText)
		{
			// Return the number of references
			int referenceCount = 0;
			if (string.IsNullOrEmpty(resourceSetName))
			{
				NotifyBeginLoadingTemplates();

				referenceCount += this.GetTextReferenceCountInTemplates(_templates, resourceText.Name);
				foreach (ResourceSet resourceSet in _resourceSets)
					referenceCount += this.GetTextReferenceCountInTemplates(resourceSet.Templates, resourceText.Name);

				NotifyEndLoadingTemplates();
			}
			else
			{
				ResourceSet resourceSet = this.GetResourceSet(resourceSetName);
				if (resourceSet != null)
				{
					NotifyBeginLoadingTemplates();

					referenceCount += this.GetTextReferenceCountInTemplates(resourceSet.Templates, resourceText.Name);

					NotifyEndLoadingTemplates();
				}
			}
			return referenceCount;
		}

		/// <summary>
		/// All matches go into one list. Database templates are tagged with set name "" and set
		/// templates with their own set name.
		/// </summary>
		public List<ResourceReference> GetResourceTextReferences(string resourceSetName, ResourceText resourceText)
		{
			List<ResourceReference> references = new List<ResourceReference>();
			if (string.IsNullOrEmpty(resourceSetName))
			{
				NotifyBeginLoadingTemplates();

				this.GetTextReferencesInTemplates("", _templates, resourceText.Name, references);
				foreach (ResourceSet resourceSet in _resourceSets)
					this.GetTextReferencesInTemplates(resourceSet.Name, resourceSet.Templates, resourceText.Name, references);
				NotifyEndLoadingTemplates();
			}
			else
			{
				ResourceSet resourceSet = this.GetResourceSet(resourceSetName);
				if (resourceSet != null)
				{
					NotifyBeginLoadingTemplates();

					this.GetTextReferencesInTemplates(resourceSet.Name, resourceSet.Templates, resourceText.Name, references);
					NotifyEndLoadingTemplates();
				}
			}
			return references;
		}

		public void RenameResourceText(string resourceSetName, string oldResourceTextName, string newResourceTextName)
		{
			if (Utils.IsValidIdentifier(newResourceTextName))
			{
				// Names equal under a case-insensitive comparison count as the same name, so a
				// case-only rename such as "title" to "Title" does nothing.
				if (!oldResourceTextName.Equals(newResourceTextName, StringComparison.CurrentCultureIgnoreCase))
				{
					ResourceText resourceText = this.GetResourceText(resourceSetName, oldResourceTextName, false);
					if (resourceText != null)
					{
						// If a resource with the new name already exists, delete it
						if (this.ResourceTextExists(resourceSetName, newResourceTextName, false))
							this.DeleteResourceText(resourceSetName, newResourceTextName);

						// The object keeps its place in its list; only its Name changes.
						resourceText.Name = newResourceTextName;

						if (string.IsNullOrEmpty(resourceSetName))
						{
							NotifyBeginLoadingTemplates();

							this.RenameTextInTemplates(_templates, oldResourceTextName, newResourceTextName);
							foreach (ResourceSet resourceSet in _resourceSets)
								this.RenameTextInTemplates(resourceSet.Templates, oldResourceTextName, newResourceTextName);
							NotifyEndLoadingTemplates();
						}
						else
						{
							ResourceSet resourceSet = this.GetResourceSet(resourceSetName);
							if (resourceSet != null)
								this.RenameTextInTemplates(resourceSet.Templates, oldResourceTextName, newResourceTextName);
						}
					}
				}
			}
			else
				throw new ArgumentException("Not a valid identifier", newResourceTextName);
		}

		public void ReplaceResourceTextReferences(string resourceSetName, string oldResourceTextName, string newResourceTextName)
		{
			// Existing references to oldResourceTextName are replaced with references to newResourceTextName.
			// The previously referenced resource text is not removed, though.
			// If the new or the old resource text is not present in the resource database, nothing will be changed.
			if (this.ResourceTextExists(resourceSetName, oldResourceTextName, true) && this.ResourceTextExists(resourceSetName, newResourceTextName, true))
			{
				if (string.IsNullOrEmpty(resourceSetName))
				{
					NotifyBeginLoadingTemplates();

					this.RenameTextInTemplates(_templates, oldResourceTextName, newResourceTextName);
					foreach (ResourceSet resourceSet in _resourceSets)
						this.RenameTextInTemplates(resourceSet.Templates, oldResourceTextName, newResourceTextName);
					NotifyEndLoadingTemplates();
				}
				else
				{
					ResourceSet resourceSet = this.GetResourceSet(resourceSetName);
					if (resourceSet != null)
					{
						NotifyBeginLoadingTemplates();

						this.RenameTextInTemplates(resourceSet.Templates, oldResourceTextName, newResourceTextName);

						NotifyEndLoadingTemplates();
					}
				}
			}
		}

		#endregion

		#region Languages

		/// <summary>
		/// Returns false at the first non-default key that names a language the database lacks.
		/// Texts with zero or one key return true.
		/// </summary>
		public bool CheckResourceTextLanguages(ResourceText resourceText)
		{
			// Only the default language must exist, other languages are optional
			if (resourceText.Keys.Count > 1)
			{
				List<string> keys = resourceText.Keys.ToList<string>();
				for (int i = 1; i < keys.Count; i++)	// Key at list index 0 is always the default language key
				{
					if (!this.ResourceLanguageExists(keys[i]))
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Example: default "EN" and a text {"FR": "Bonjour"} become {"EN": "Bonjour"}. An empty
		/// text makes First() throw.
		/// </summary>
		public void UpdateResourceText(ResourceText resourceText)
		{
			// Each ResourceText must contain a text in the default language
			if (!resourceText.ContainsKey(_defaultLanguageName))
			{
				string value = resourceText.First().Value;
				resourceText.Remove(resourceText.First().Key);
				resourceText.Add(_defaultLanguageName, value);
			}

			// Remove all languages that have not been created
			List<string> languages = new List<string>();
			foreach (KeyValuePair<string, string> kvp in resourceText)
			{
				if (!this.ResourceLanguageExists(kvp.Key))
					languages.Add(kvp.Key);
			}
			foreach (string language in languages)
				resourceText.Remove(language);
		}

		#endregion

		#region Texts by language

		/// <summary>
		/// A text is omitted when it has no value in languageName and the default-language fallback
		/// is off. The result uses the default key comparer, which is case-sensitive.
		/// </summary>
		public Dictionary<string, string> GetTextsDictionary(string resourceSetName, string languageName, bool includeDatabaseLevelTexts, bool includeDefaultLanguageText)
		{
			Dictionary<string, string> textsDict = new Dictionary<string, string>();

			foreach (ResourceText resourceText in this.GetResourceTexts(resourceSetName, includeDatabaseLevelTexts))
			{
				string text = GetText(resourceText, languageName, includeDefaultLanguageText);
				if (text != null)
					textsDict.Add(resourceText.Name, text);
			}

			return textsDict;
		}

		public Dictionary<string, string> GetTextsDictionary(string resourceSetName, string languageName, bool includeDatabaseLevelTexts, bool includeDefaultLanguageText, TextType textType)
		{
			Dictionary<string, string> textsDict = new Dictionary<string, string>();

			foreach (ResourceText resourceText in this.GetResourceTexts(resourceSetName, includeDatabaseLevelTexts, textType))
			{
				string text = GetText(resourceText, languageName, includeDefaultLanguageText);
				if (text != null)
					textsDict.Add(resourceText.Name, text);
			}

			return textsDict;
		}

		/// <summary>
		/// Only names of texts that produced a value under the language and fallback rules are
		/// returned.
		/// </summary>
		public List<string> GetTextNames(string resourceSetName, string languageName, bool includeDatabaseLevelTexts, bool includeDefaultLanguageText)
		{
			return this.GetTextsDictionary(resourceSetName, languageName, includeDatabaseLevelTexts, includeDefaultLanguageText).Keys.ToList();
		}

		public List<string> GetTextNames(string resourceSetName, string languageName, bool includeDatabaseLevelTexts, bool includeDefaultLanguageText, TextType textType)
		{
			return this.GetTextsDictionary(resourceSetName, languageName, includeDatabaseLevelTexts, includeDefaultLanguageText, textType).Keys.ToList();
		}

		public List<string> GetTexts(string resourceSetName, string languageName, bool includeDatabaseLevelTexts, bool includeDefaultLanguageText)
		{
			return this.GetTextsDictionary(resourceSetName, languageName, includeDatabaseLevelTexts, includeDefaultLanguageText).Values.ToList();
		}

		public List<string> GetTexts(string resourceSetName, string languageName, bool includeDatabaseLevelTexts, bool includeDefaultLanguageText, TextType textType)
		{
			return this.GetTextsDictionary(resourceSetName, languageName, includeDatabaseLevelTexts, includeDefaultLanguageText, textType).Values.ToList();
		}

		/// <summary>
		/// If languageName is not a known language, nothing happens and no exception is raised. The
		/// lookup passes false, so adding in a set creates a set text even when the database has
		/// one of the same name.
		/// </summary>
		public void AddText(string resourceSetName, string textName, string languageName, TextType textType, string s)
		{
			if (Utils.IsValidIdentifier(textName))
			{
				if (this.ResourceLanguageExists(languageName))
				{
					ResourceText resourceText = this.GetResourceText(resourceSetName, textName, false);
					if (resourceText == null)
					{
						resourceText = new ResourceText();
						resourceText.Name = textName;
						resourceText.TextType = textType;
						// A new text always gets a default-language entry. Example: with default
						// "ENG", AddText(…, "FRA", …, "Oui") stores {"ENG": "Oui", "FRA": "Oui"}.
						if (!_defaultLanguageName.Equals(languageName, StringComparison.CurrentCultureIgnoreCase))
						{
							// First add the default language text as a required language
							resourceText.Add(_defaultLanguageName, s);
						}

						resourceText.Add(languageName, s);
						this.AddResourceText(resourceSetName, resourceText);
					}
					else
					{
						// An existing text keeps its TextType; only the language value is set or
						// added.
						if (resourceText.ContainsKey(languageName))
							resourceText[languageName] = s;
						else
							resourceText.Add(languageName, s);
					}
				}
			}
			else
				throw new ArgumentException("Not a valid identifier", textName);
		}

		/// <summary>
		/// Works only at the given scope. A missing text or language is a no-op.
		/// </summary>
		public void DeleteText(string resourceSetName, string textName, string languageName)
		{
			ResourceText resourceText = this.GetResourceText(resourceSetName, textName, false);
			if (resourceText != null)
			{
				if (resourceText.ContainsKey(languageName))
					resourceText.Remove(languageName);
			}
		}

		/// <summary>
		/// Lookup order: the exact language, then the default language if
		/// includeDefaultLanguageText is set; otherwise null. A null resourceText also gives null.
		/// </summary>
		public string GetText(ResourceText resourceText, string languageName, bool includeDefaultLanguageText)
		{
			string text = null;
			if (resourceText != null)
			{
				if (resourceText.ContainsKey(languageName))
					text = resourceText[languageName];
				else if (includeDefaultLanguageText)
					text = resourceText[_defaultLanguageName];
			}
			return text;
		}

		public string GetText(string resourceSetName, string textName, string languageName, bool includeDatabaseLevelTexts, bool includeDefaultLanguageText)
		{
			ResourceText resourceText = this.GetResourceText(resourceSetName, textName, includeDatabaseLevelTexts);
			if (resourceText != null)
				return this.GetText(resourceText, languageName, includeDefaultLanguageText);
			else
				return null;
		}

		/// <summary>
		/// The result ignores case, so the first spelling of a repeated name wins, and null or
		/// empty names are skipped. With includeDummyTexts, a name with no value maps to a marker:
		/// missing "Intro" gives "?Intro?". Null textNames gives an empty dictionary.
		/// </summary>
		public Dictionary<string, string> GetTexts(string resourceSetName, IEnumerable<string> textNames, string languageName, bool includeDatabaseLevelTexts, bool includeDefaultLanguageText, bool includeDummyTexts)
		{
			Dictionary<string, string> texts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

			if (textNames != null)
			{
				SortedDictionary<string, ResourceText> resourceTexts = this.GetResourceTextsDictionary(resourceSetName, includeDatabaseLevelTexts);
				foreach (string textName in textNames)
				{
					if (!string.IsNullOrEmpty(textName) && !texts.ContainsKey(textName))
					{
						string text = null;
						// This lookup uses the comparer of the dictionary that
						// GetResourceTextsDictionary returns.
						if (resourceTexts.ContainsKey(textName))
							text = GetText(resourceTexts[textName], languageName, includeDefaultLanguageText);

						if (text != null)
							texts.Add(textName, text);
						else if (includeDummyTexts)
							texts.Add(textName, string.Format("?{0}?", textName));
					}
				}
			}
			return texts;
		}

		/// <summary>
		/// True only when GetText finds a value under the same scope, language and fallback rules.
		/// </summary>
		public bool TextExists(string resourceSetName, string textName, string languageName, bool includeDatabaseLevelTexts, bool includeDefaultLanguageText)
		{
			return this.GetText(resourceSetName, textName, languageName, includeDatabaseLevelTexts, includeDefaultLanguageText) != null;
		}

		#endregion	// texts by language

		#region Resource templates

		// ---------------------------------------------------------------------
		//							Resource Templates
		// ---------------------------------------------------------------------

		private Dictionary<TemplateTarget, List<ResourceTemplate>> CreateTemplates()
		{
			Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates = new Dictionary<TemplateTarget, List<ResourceTemplate>>();
			foreach (TemplateTarget templateType in Enum.GetValues(typeof(TemplateTarget)))
				allTemplates.Add(templateType, new List<ResourceTemplate>());

			return allTemplates;
		}

		/// <summary>
		/// Runs the per-target generation for every TemplateTarget value.
		/// </summary>
		private void GenerateDefaultTemplates()
		{
			foreach (TemplateTarget templateType in Enum.GetValues(typeof(TemplateTarget)))
				GenerateDefaultTemplates(templateType);
		}

		/// <summary>
		/// The catch covers the whole loop, so an ArgumentException raised by AddTemplate also ends
		/// that target's loop silently. Templates added before it are kept. Defaults go to the
		/// database level ("") under the default language.
		/// </summary>
		private void GenerateDefaultTemplates(TemplateTarget templateTarget)
		{
			// A target that names no template class (Template.Create refuses it) gets no defaults.
			try
			{
			foreach (Template template in Template.GetDefaultTemplates(templateTarget))
			{
				AddTemplate("", templateTarget, template.Name, template.Description, template.Image, 0, _defaultLanguageName, template);
			}
			}
			catch (ArgumentException) { }
		}

		/// <summary>
		/// A language counts as used when a template has a variant keyed by it, or when any
		/// variant's Template references it.
		/// </summary>
		private bool LanguageIsUsedInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string languageName)
		{
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate resourceTemplate in kvp.Value)
				{
					if (resourceTemplate.ContainsKey(languageName))
						return true;

					foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
					{
						if (templateWrapper.Template.HasResource(ResourceKind.RK_Language, languageName, null))
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A variant moves from the old key to the new one. If the new key is already taken, the
		/// old variant is dropped and the existing one is kept.
		/// </summary>
		private void RenameLanguageInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string oldLanguageName, string newLanguageName)
		{
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate resourceTemplate in kvp.Value)
				{
					// Rename resource template texts
					if (resourceTemplate.ContainsKey(oldLanguageName))
					{
						TemplateWrapper templateWrapper = resourceTemplate[oldLanguageName];
						resourceTemplate.Remove(oldLanguageName);
						if (!resourceTemplate.ContainsKey(newLanguageName))
							((Dictionary<string, TemplateWrapper>)resourceTemplate).Add(newLanguageName, templateWrapper);
					}

					// Rename language references
					foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
						templateWrapper.Template.RenameResource(ResourceKind.RK_Language, oldLanguageName, newLanguageName, null);
				}
			}
		}

		/// <summary>
		/// Unlike the rename, this changes only the references inside templates and leaves the
		/// variant keys as they are.
		/// </summary>
		private void ReplaceLanguageInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string oldLanguageName, string newLanguageName)
		{
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate resourceTemplate in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
						templateWrapper.Template.RenameResource(ResourceKind.RK_Language, oldLanguageName, newLanguageName, null);
				}
			}
		}

		/// <summary>
		/// The variant for the language is removed first, so only the remaining variants have their
		/// references deleted.
		/// </summary>
		private void DeleteLanguageInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string languageName)
		{
			// Remove texts in resource templates and resource language references
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate resourceTemplate in kvp.Value)
				{
					if (resourceTemplate.ContainsKey(languageName))
						resourceTemplate.Remove(languageName);

					foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
						templateWrapper.Template.DeleteResource(ResourceKind.RK_Language, languageName, null);
				}
			}
		}

		/// <summary>
		/// Sums the counts that each variant's Template reports for the language.
		/// </summary>
		private int GetLanguageReferenceCountInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string languageName)
		{
			int referenceCount = 0;
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate resourceTemplate in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
						referenceCount += templateWrapper.Template.GetResourceReferenceCount(ResourceKind.RK_Language, languageName, null);
				}
			}
			return referenceCount;
		}

		/// <summary>
		/// Each reference is recorded with the set name, the target's ToString() value and the
		/// template name as its location.
		/// </summary>
		private void GetLanguageReferencesInTemplates(string resourceSetName, Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string languageName, List<ResourceReference> result)
		{
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate resourceTemplate in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
					{
						templateWrapper.Template.GetResourceReferences(resourceSetName, ResourceElementType.RET_Template, resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name, ResourceKind.RK_Language, languageName, null, result);
					}
				}
			}
		}

		/// <summary>
		/// Text roles are matched only through references inside templates; template keys are not
		/// consulted.
		/// </summary>
		private bool TextRoleIsUsedInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string textRoleName)
		{
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate panel in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in panel.Values)
					{
						if (templateWrapper.Template.HasResource(ResourceKind.RK_TextRole, textRoleName, null))
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Every variant of every template is updated, whatever its language.
		/// </summary>
		private void RenameTextRoleInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string oldTextRoleName, string newTextRoleName)
		{
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate panel in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in panel.Values)
						templateWrapper.Template.RenameResource(ResourceKind.RK_TextRole, oldTextRoleName, newTextRoleName, null);
				}
			}
		}

		private void DeleteTextRoleInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string textRoleName)
		{
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate panel in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in panel.Values)
						templateWrapper.Template.DeleteResource(ResourceKind.RK_TextRole, textRoleName, null);
				}
			}
		}

		/// <summary>
		/// Adds up per-variant counts, so a role used in two language variants of one template
		/// counts twice.
		/// </summary>
		private int GetTextRoleReferenceCountInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string textRoleName)
		{
			int referenceCount = 0;
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate resourceTemplate in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
						referenceCount += templateWrapper.Template.GetResourceReferenceCount(ResourceKind.RK_TextRole, textRoleName, null);
				}
			}
			return referenceCount;
		}

		/// <summary>
		/// Same location tagging as the language references above, with ResourceKind.RK_TextRole.
		/// </summary>
		private void GetTextRoleReferencesInTemplates(string resourceSetName, Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string textRoleName, List<ResourceReference> result)
		{
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate resourceTemplate in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
					{
						templateWrapper.Template.GetResourceReferences(resourceSetName, ResourceElementType.RET_Template, resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name, ResourceKind.RK_TextRole, textRoleName, null, result);
					}
				}
			}
		}

		/// <summary>
		/// True at the first variant whose Template references the type name.
		/// </summary>
		private bool TypeReferenceIsUsedInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string typeReferenceName)
		{
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate panel in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in panel.Values)
					{
						if (templateWrapper.Template.HasResource(ResourceKind.RK_TypeReference, typeReferenceName, null))
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Renames type references in every variant of every template in the collection.
		/// </summary>
		private void RenameTypeReferenceInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string oldTypeReferenceName, string newTypeReferenceName)
		{
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate panel in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in panel.Values)
						templateWrapper.Template.RenameResource(ResourceKind.RK_TypeReference, oldTypeReferenceName, newTypeReferenceName, null);
				}
			}
		}

		/// <summary>
		/// Deletes type references from every variant of every template in the collection.
		/// </summary>
		private void DeleteTypeReferenceInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string typeReferenceName)
		{
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate panel in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in panel.Values)
						templateWrapper.Template.DeleteResource(ResourceKind.RK_TypeReference, typeReferenceName, null);
				}
			}
		}

		/// <summary>
		/// Sums the per-variant counts reported for the type name across all targets and templates.
		/// </summary>
		private int GetTypeReferenceReferenceCountInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates, string TypeReferenceName)
		{
			int referenceCount = 0;
			foreach (KeyValuePair<TemplateTarget, List<ResourceTemplate>> kvp in allTemplates)
			{
				foreach (ResourceTemplate resourceTemplate in kvp.Value)
				{
					foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
						referenceCount += templateWrapper.Template.GetResourceReferenceCount(ResourceKind.RK_TypeReference, TypeReferenceName, null);
				}
			}
			return referenceCount;
		}

		#endregion	// resource templates
	}
}
