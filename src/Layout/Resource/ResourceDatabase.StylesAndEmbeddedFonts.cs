/*
 * Manages three collections kept by the resource database: the ordered list of style elements, the
 * named styles (each holding one Style per language), and the embedded fonts, with lookup, add,
 * rename, delete, reorder and reference queries for each. Style and font names are compared
 * case-insensitively everywhere, so two names differing only in case count as one. Renames,
 * deletes and reference queries walk both the database's own templates or font definitions and
 * those of every resource set, and are bracketed by NotifyBeginLoadingTemplates and
 * NotifyEndLoadingTemplates. Reordering a style element updates the shared element list and then
 * the same element in every style, so the two orders move together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Resource.Import;

namespace PritaNor.Blaise.Layout.Resource
{
	public partial class ResourceDatabase
	{
		#region StyleElements

		/// <summary>
		/// Moves the element one place earlier in the shared list, and then asks every style to do
		/// the same. Nothing happens for an unknown name; at index 0 the list stays as it is, but
		/// the per-style calls still run.
		/// </summary>
		public void MoveResourceStyleElementUp(String resourceStyleElementName)
		{
			ResourceStyleElement resourceStyleElement = GetResourceStyleElement(resourceStyleElementName);

			if (resourceStyleElement != null)
			{
				Int32 styleElementIndex = _styleElements.IndexOf(resourceStyleElement);

				// Remove then insert at index-1 swaps it with its predecessor, e.g. [A,B,C] with B
				// at 1 becomes [B,A,C].
				if (styleElementIndex > 0)
				{
					_styleElements.RemoveAt(styleElementIndex);
					_styleElements.Insert(styleElementIndex - 1, resourceStyleElement);
				}

				foreach (ResourceStyle resourceStyle in _styles)
					resourceStyle.MoveStyleElementUp(resourceStyleElementName);
			}
		}

		public void MoveResourceStyleElementDown(String resourceStyleElementName)
		{
			ResourceStyleElement resourceStyleElement = GetResourceStyleElement(resourceStyleElementName);

			if (resourceStyleElement != null)
			{
				Int32 styleElementIndex = _styleElements.IndexOf(resourceStyleElement);

				// The upper bound stops the last element from moving, and the lower bound excludes
				// -1 from IndexOf.
				if ((styleElementIndex >= 0) && (styleElementIndex < _styleElements.Count - 1))
				{
					_styleElements.RemoveAt(styleElementIndex);
					_styleElements.Insert(styleElementIndex + 1, resourceStyleElement);
				}

				foreach (ResourceStyle resourceStyle in _styles)
					resourceStyle.MoveStyleElementDown(resourceStyleElementName);
			}
		}

		public void MoveResourceStyleElementBottom(String resourceStyleElementName)
		{
			ResourceStyleElement resourceStyleElement = GetResourceStyleElement(resourceStyleElementName);

			if (resourceStyleElement != null)
			{
				Int32 styleElementIndex = _styleElements.IndexOf(resourceStyleElement);

				// Like moving down, the element already at the end is left in place.
				if ((styleElementIndex >= 0) && (styleElementIndex < _styleElements.Count - 1))
				{
					_styleElements.RemoveAt(styleElementIndex);
					// After RemoveAt the count is one smaller, so inserting at Count appends. For
					// example, with 4 elements and index 1, removal leaves 3 and the element is
					// inserted at 3, the last slot.
					_styleElements.Insert(_styleElements.Count, resourceStyleElement);
				}

				foreach (ResourceStyle resourceStyle in _styles)
					resourceStyle.MoveStyleElementBottom(resourceStyleElementName);
			}
		}

		#endregion

		#region Styles

		/// <summary>
		/// Creates five starter styles, each with its own empty Style under the default language.
		/// If the default language does not exist, AddStyle silently adds nothing.
		/// </summary>
		private void GenerateDefaultStyles()
		{
			AddStyle("Default", _defaultLanguageName, null, new Style());
			AddStyle("Classic", _defaultLanguageName, null, new Style());
			AddStyle("Green", _defaultLanguageName, null, new Style());
			AddStyle("Orange", _defaultLanguageName, null, new Style());
			AddStyle("Blue", _defaultLanguageName, null, new Style());
		}

		/// <summary>
		/// Reports whether any style has an entry for the language, matching the key the way
		/// ResourceStyle compares keys.
		/// </summary>
		private Boolean LanguageIsUsedInStyles(List<ResourceStyle> resourceStyles, String languageName)
		{
			foreach (ResourceStyle resourceStyle in resourceStyles)
				if (resourceStyle.ContainsKey(languageName))
					return true;

			return false;
		}

		/// <summary>
		/// Moves a language's Style to the new language key in each style. If a style already has
		/// the new key, the old entry is dropped and the existing new one is kept.
		/// </summary>
		private void RenameLanguageInStyles(List<ResourceStyle> resourceStyles, String oldLanguageName, String newLanguageName)
		{
			foreach (ResourceStyle resourceStyle in resourceStyles)
				if (resourceStyle.ContainsKey(oldLanguageName))
				{
					Style style = resourceStyle[oldLanguageName];
					resourceStyle.Remove(oldLanguageName);

					if (!resourceStyle.ContainsKey(newLanguageName))
						resourceStyle.Add(newLanguageName, style);
				}
		}

		private void DeleteLanguageInStyles(List<ResourceStyle> resourceStyles, String languageName)
		{
			foreach (ResourceStyle resourceStyle in resourceStyles)
				if (resourceStyle.ContainsKey(languageName))
					resourceStyle.Remove(languageName);
		}

		/// <summary>
		/// Returns true as soon as any language version of any style holds a value for the element
		/// name.
		/// </summary>
		private Boolean StyleElementIsUsedInStyles(List<ResourceStyle> resourceStyles, String styleElementName)
		{
			foreach (ResourceStyle resourceStyle in resourceStyles)
				foreach (Style style in resourceStyle.Values)
					if (style.Items.ContainsKey(styleElementName))
						return true;

			return false;
		}

		/// <summary>
		/// Rekeys the element's value in every language version that holds it; versions without the
		/// old name are filtered out and left untouched.
		/// </summary>
		private void RenameStyleElementInStyles(List<ResourceStyle> resourceStyles, String oldStyleElementName, String newStyleElementName)
		{
			foreach (ResourceStyle resourceStyle in resourceStyles)
				foreach (Style style in resourceStyle.Values.Where(s => s.Items.ContainsKey(oldStyleElementName)))
				{
					Object value = style.Items[oldStyleElementName];
					style.Items.Remove(oldStyleElementName);
					style.Items.Add(newStyleElementName, value);
				}
		}

		/// <summary>
		/// Removes the element from every language version of every style, whether or not it is
		/// present there.
		/// </summary>
		private void DeleteStyleElementInStyles(List<ResourceStyle> resourceStyles, String styleElementName)
		{
			foreach (ResourceStyle resourceStyle in resourceStyles)
				foreach (Style style in resourceStyle.Values)
					style.Items.Remove(styleElementName);
		}

		/// <summary>
		/// The medium checks, renames and deletes below go through each Style's own medium methods
		/// for every language version of every style.
		/// </summary>
		private Boolean MediumIsUsedInStyles(List<ResourceStyle> resourceStyles, MediumType mediumType, String mediumName)
		{
			foreach (ResourceStyle resourceStyle in resourceStyles)
				foreach (Style style in resourceStyle.Values)
					if (style.ContainsMedium(mediumType, mediumName))
						return true;

			return false;
		}

		private void RenameMediumInStyles(List<ResourceStyle> resourceStyles, MediumType mediumType, String oldmediumName, String newmediumName)
		{
			foreach (ResourceStyle resourceStyle in resourceStyles)
				foreach (Style style in resourceStyle.Values)
					style.RenameMedium(mediumType, oldmediumName, newmediumName);
		}

		private void DeleteMediumInStyles(List<ResourceStyle> resourceStyles, MediumType mediumType, String mediumName)
		{
			foreach (ResourceStyle resourceStyle in resourceStyles)
				foreach (Style style in resourceStyle.Values)
					style.DeleteMedium(mediumType, mediumName);
		}

		/// <summary>
		/// Builds a fresh snapshot sorted by name, ignoring case, on every call. Names that differ
		/// only in case would collide here, which is why AddResourceStyle refuses a name that
		/// already exists.
		/// </summary>
		public SortedDictionary<String, ResourceStyle> GetResourceStylesDictionary()
		{
			SortedDictionary<String, ResourceStyle> resourceStylesDictionary = new SortedDictionary<String, ResourceStyle>(StringComparer.OrdinalIgnoreCase);

			foreach (ResourceStyle resourceStyle in _styles)
				resourceStylesDictionary.Add(resourceStyle.Name, resourceStyle);

			return resourceStylesDictionary;
		}

		/// <summary>
		/// Returns names in case-insensitive sorted order, not in the order of the underlying list.
		/// </summary>
		public List<String> GetResourceStyleNames()
		{
			return GetResourceStylesDictionary().Keys.ToList();
		}

		/// <summary>
		/// Returns styles in name order. Use the underlying list order only through the Move
		/// methods.
		/// </summary>
		public List<ResourceStyle> GetResourceStyles()
		{
			return GetResourceStylesDictionary().Values.ToList();
		}

		/// <summary>
		/// Throws for a name that is not a valid identifier. A name that already exists is ignored
		/// without error, so the first style added under a name wins.
		/// </summary>
		public void AddResourceStyle(ResourceStyle resourceStyle)
		{
			if (Utils.IsValidIdentifier(resourceStyle.Name))
			{
				if (!ResourceStyleExists(resourceStyle.Name))
					_styles.Add(resourceStyle);
			}
			else
				throw new ArgumentException("Not a valid identifier", resourceStyle.Name);
		}

		/// <summary>
		/// Appends an increasing counter to a taken name until it is free. For example, if "Blue"
		/// and "Blue1" exist, the result is "Blue2". A free base name is returned unchanged.
		/// </summary>
		public String GetUniqueResourceStyleName(String baseName)
		{
			if (Utils.IsValidIdentifier(baseName))
			{
				Int32 x = 1;

				if (ResourceStyleExists(baseName))
				{
					String styleName = baseName + String.Format("{0}", x);

					while (ResourceStyleExists(styleName))
						styleName = baseName + String.Format("{0}", ++x);

					return styleName;
				}
				else
					return baseName;
			}
			else
				throw new ArgumentException("Not a valid identifier", baseName);
		}

		public Boolean ResourceStyleExists(String styleName)
		{
			return GetResourceStyle(styleName) != null;
		}

		/// <summary>
		/// Linear, case-insensitive scan of the list that returns the first match, or null when
		/// none is found.
		/// </summary>
		public ResourceStyle GetResourceStyle(String styleName)
		{
			foreach (ResourceStyle resourceStyle in _styles)
				if (resourceStyle.Name.Equals(styleName, StringComparison.OrdinalIgnoreCase))
					return resourceStyle;

			return null;
		}

		/// <summary>
		/// Checks the database's templates first, then each resource set's own references and
		/// templates, stopping at the first hit. The finally block pairs the end notification with
		/// the begin notification even on an early return.
		/// </summary>
		public Boolean ResourceStyleIsUsed(String resourceStyleName)
		{
			NotifyBeginLoadingTemplates();

			try
			{
				if (StyleIsUsedInTemplates(_templates, resourceStyleName))
					return true;

				foreach (ResourceSet resourceSet in _resourceSets)
				{
					if (StyleIsUsedInResourceSet(resourceSet, resourceStyleName))
						return true;

					if (StyleIsUsedInTemplates(resourceSet.Templates, resourceStyleName))
						return true;
				}
			}
			finally
			{
				NotifyEndLoadingTemplates();
			}

			return false;
		}

		/// <summary>
		/// Sums matches in the database's templates and, for each resource set, in both its own
		/// content and its templates.
		/// </summary>
		public Int32 GetResourceStyleReferenceCount(ResourceStyle resourceStyle)
		{
			Int32 references = 0;
			NotifyBeginLoadingTemplates();

			references += GetStyleReferenceCountInTemplates(_templates, resourceStyle.Name);

			foreach (ResourceSet resourceSet in _resourceSets)
			{
				references += GetStyleReferenceCountInResourceSet(resourceSet, resourceStyle.Name);
				references += GetStyleReferenceCountInTemplates(resourceSet.Templates, resourceStyle.Name);
			}

			NotifyEndLoadingTemplates();
			return references;
		}

		/// <summary>
		/// Collects references into one list. Top-level templates are tagged with an empty set
		/// name, and everything else with the owning resource set's name.
		/// </summary>
		public List<ResourceReference> GetResourceStyleReferences(ResourceStyle resourceStyle)
		{
			List<ResourceReference> references = new List<ResourceReference>();
			NotifyBeginLoadingTemplates();

			GetStyleReferencesInTemplates(String.Empty, _templates, resourceStyle.Name, references);

			foreach (ResourceSet resourceSet in _resourceSets)
			{
				GetStyleReferencesInResourceSet(resourceSet, resourceStyle.Name, references);
				GetStyleReferencesInTemplates(resourceSet.Name, resourceSet.Templates, resourceStyle.Name, references);
			}

			NotifyEndLoadingTemplates();
			return references;
		}

		/// <summary>
		/// Throws if the new name is not a valid identifier, and does nothing when the names differ
		/// only in case. If another style already has the new name, it is deleted first, together
		/// with its references in templates and sets, so the rename leaves one style with that
		/// name.
		/// </summary>
		public void RenameResourceStyle(String oldResourceStyleName, String newResourceStyleName)
		{
			if (Utils.IsValidIdentifier(newResourceStyleName))
			{
				if (!oldResourceStyleName.Equals(newResourceStyleName, StringComparison.OrdinalIgnoreCase))
				{
					if (ResourceStyleExists(newResourceStyleName))
						DeleteResourceStyle(newResourceStyleName);

					// Every list entry matching the old name is renamed, then every template and
					// resource-set reference is rewritten to the new name.
					foreach (ResourceStyle resourceStyle in _styles)
						if (resourceStyle.Name.Equals(oldResourceStyleName, StringComparison.OrdinalIgnoreCase))
							resourceStyle.Name = newResourceStyleName;

					NotifyBeginLoadingTemplates();
					RenameStyleInTemplates(_templates, oldResourceStyleName, newResourceStyleName);

					foreach (ResourceSet resourceSet in _resourceSets)
					{
						RenameStyleInResourceSet(resourceSet, oldResourceStyleName, newResourceStyleName);
						RenameStyleInTemplates(resourceSet.Templates, oldResourceStyleName, newResourceStyleName);
					}

					NotifyEndLoadingTemplates();
				}
			}
			else
				throw new ArgumentException("Not a valid identifier", newResourceStyleName);
		}

		/// <summary>
		/// Unlike rename, both styles must exist and both stay in the list; only references
		/// pointing at the old style are redirected to the new one.
		/// </summary>
		public void ReplaceResourceStyleReferences(String oldResourceStyleName, String newResourceStyleName)
		{
			if (ResourceStyleExists(oldResourceStyleName) && ResourceStyleExists(newResourceStyleName))
			{
				NotifyBeginLoadingTemplates();
				RenameStyleInTemplates(_templates, oldResourceStyleName, newResourceStyleName);

				foreach (ResourceSet resourceSet in _resourceSets)
				{
					RenameStyleInResourceSet(resourceSet, oldResourceStyleName, newResourceStyleName);
					RenameStyleInTemplates(resourceSet.Templates, oldResourceStyleName, newResourceStyleName);
				}

				NotifyEndLoadingTemplates();
			}
		}

		/// <summary>
		/// Removes the style from the list, then removes its uses from the database's templates and
		/// every resource set. An unknown name does nothing.
		/// </summary>
		public void DeleteResourceStyle(String resourceStyleName)
		{
			ResourceStyle resourceStyle = GetResourceStyle(resourceStyleName);

			if (resourceStyle != null)
			{
				_styles.Remove(resourceStyle);

				NotifyBeginLoadingTemplates();
				DeleteStyleInTemplates(_templates, resourceStyleName);

				foreach (ResourceSet resourceSet in _resourceSets)
				{
					DeleteStyleInResourceSet(resourceSet, resourceStyleName);
					DeleteStyleInTemplates(resourceSet.Templates, resourceStyleName);
				}

				NotifyEndLoadingTemplates();
			}
		}

		/// <summary>
		/// The style was found in _styles, so IndexOf is never -1 here. Index 0 means it is already
		/// on top.
		/// </summary>
		public void MoveResourceStyleTop(String resourceStyleName)
		{
			ResourceStyle resourceStyle = GetResourceStyle(resourceStyleName);

			if (resourceStyle != null)
			{
				Int32 resourceStyleIndex = _styles.IndexOf(resourceStyle);

				if (resourceStyleIndex > 0)
				{
					_styles.RemoveAt(resourceStyleIndex);
					_styles.Insert(0, resourceStyle);
				}
			}
		}

		public void MoveResourceStyleUp(String resourceStyleName)
		{
			ResourceStyle resourceStyle = GetResourceStyle(resourceStyleName);

			if (resourceStyle != null)
			{
				Int32 resourceStyleIndex = _styles.IndexOf(resourceStyle);

				if (resourceStyleIndex > 0)
				{
					_styles.RemoveAt(resourceStyleIndex);
					_styles.Insert(resourceStyleIndex - 1, resourceStyle);
				}
			}
		}

		public void MoveResourceStyleDown(String resourceStyleName)
		{
			ResourceStyle resourceStyle = GetResourceStyle(resourceStyleName);

			if (resourceStyle != null)
			{
				Int32 resourceStyleIndex = _styles.IndexOf(resourceStyle);

				// The last style, at Count-1, stays where it is.
				if (resourceStyleIndex < _styles.Count - 1)
				{
					_styles.RemoveAt(resourceStyleIndex);
					_styles.Insert(resourceStyleIndex + 1, resourceStyle);
				}
			}
		}

		public void MoveResourceStyleBottom(String resourceStyleName)
		{
			ResourceStyle resourceStyle = GetResourceStyle(resourceStyleName);

			if (resourceStyle != null)
			{
				Int32 resourceStyleIndex = _styles.IndexOf(resourceStyle);

				if (resourceStyleIndex < _styles.Count - 1)
				{
					_styles.RemoveAt(resourceStyleIndex);
					// Count has already dropped by one after RemoveAt, so this insert appends the
					// style at the end.
					_styles.Insert(_styles.Count, resourceStyle);
				}
			}
		}

		/// <summary>
		/// Checks every language key except the first one enumerated, returning false if any such
		/// language is missing from the database. A style with zero or one key always passes.
		/// </summary>
		public Boolean CheckResourceStyleLanguages(ResourceStyle resourceStyle)
		{
			if (resourceStyle.Keys.Count > 1)
			{
				List<String> languageNames = resourceStyle.Keys.ToList();

				for (Int32 x = 1; x < languageNames.Count; x++)
					if (!ResourceLanguageExists(languageNames[x]))
						return false;
			}

			return true;
		}

		/// <summary>
		/// Compares only the first language version's values. Each value's runtime type name is
		/// converted through Style's name helpers and must equal the registered element's TypeName;
		/// element names the database does not know are skipped.
		/// </summary>
		public Boolean CheckResourceStyleStyleElements(ResourceStyle resourceStyle)
		{
			KeyValuePair<String, Style> x = resourceStyle.First();

			foreach (KeyValuePair<String, Object> styleElement in x.Value.Items)
			{
				ResourceStyleElement resourceStyleElement = GetResourceStyleElement(styleElement.Key);

				if (resourceStyleElement != null)
					if (resourceStyleElement.TypeName != Style.GetShortTypeName(Style.GetFullTypeName(styleElement.Value.GetType().Name)))
						return false;
			}

			return true;
		}

		/// <summary>
		/// Brings an incoming style in line with the database in four steps: make the default
		/// language present, drop unknown languages, register unknown elements, then fill in
		/// missing elements. The first entry's Style is captured as tempStyle before any change,
		/// and it serves as the reference for both element steps.
		/// </summary>
		public void UpdateResourceStyle(ResourceStyle resourceStyle)
		{
			Style tempStyle;
			List<String> languagesToRemove;

			KeyValuePair<String, Style> x = resourceStyle.First();
			tempStyle = x.Value;

			// With no default-language entry, the first entry is removed and its Style is re-added
			// under the default language name. For example, a style holding only "fr" ends up
			// holding the same Style under the default name.
			if (!resourceStyle.ContainsKey(_defaultLanguageName))
			{
				x = resourceStyle.First();
				Style style = x.Value;
				ResourceStyle test = resourceStyle;
				x = resourceStyle.First();
				test.Remove(x.Key);

				resourceStyle.Add(_defaultLanguageName, style);
			}

			// Languages to drop are collected first so that the style is not changed while it is
			// being enumerated.
			languagesToRemove = new List<String>();

			foreach (KeyValuePair<String, Style> resourceStyleLanguages in resourceStyle)
				if (!ResourceLanguageExists(resourceStyleLanguages.Key))
					languagesToRemove.Add(resourceStyleLanguages.Key);

			foreach (String languageToRemove in languagesToRemove)
				resourceStyle.Remove(languageToRemove);

			// Elements present in tempStyle but unknown to the database are registered, with a
			// type name derived from the value's runtime type.
			foreach (KeyValuePair<String, Object> styleElement in tempStyle.Items)
			{
				if (!ResourceStyleElementExists(styleElement.Key))
				{
					ResourceStyleElement resourceStyleElement = new ResourceStyleElement(styleElement.Key, Style.GetShortTypeName(Style.GetFullTypeName(styleElement.Value.GetType().Name)));
					AddResourceStyleElement(resourceStyleElement, String.Empty);
				}
			}

			// This runs after registration, so newly registered elements are already in tempStyle
			// and are skipped. Every other database element absent from tempStyle gets a freshly
			// created default value in each language version.
			foreach (ResourceStyleElement resourceStyleElement in _styleElements)
			{
				if (!tempStyle.Items.ContainsKey(resourceStyleElement.Name))
				{
					foreach (KeyValuePair<String, Style> style in resourceStyle)
						style.Value.Items.Add(resourceStyleElement.Name, Style.CreateStyleObject(resourceStyleElement.Type, String.Empty));
				}
			}
		}

		/// <summary>
		/// Throws for an invalid identifier and silently does nothing for an unknown language. A
		/// new style gets a cloned copy of the image. When the language is not the default, the
		/// same Style object is also stored under the default language, so both keys share one
		/// instance.
		/// </summary>
		public void AddStyle(String styleName, String languageName, Byte[] styleImage, Style style)
		{
			if (Utils.IsValidIdentifier(styleName))
			{
				if (ResourceLanguageExists(languageName))
				{
					ResourceStyle resourceStyle = GetResourceStyle(styleName);

					if (resourceStyle == null)
					{
						resourceStyle = new ResourceStyle();
						resourceStyle.Name = styleName;
						resourceStyle.Image = styleImage != null ? (Byte[])styleImage.Clone() : null;

						if (!_defaultLanguageName.Equals(languageName, StringComparison.OrdinalIgnoreCase))
							resourceStyle.Add(_defaultLanguageName, style);

						resourceStyle.Add(languageName, style);
						AddResourceStyle(resourceStyle);
					}
					else
					{
						// For an existing style, the image is left unchanged and only this
						// language's entry is replaced or added.
						if (resourceStyle.ContainsKey(languageName))
							resourceStyle[languageName] = style;
						else
							resourceStyle.Add(languageName, style);
					}
				}
			}
			else
				throw new ArgumentException("Not a valid identifier", styleName);
		}

		/// <summary>
		/// Returns null for an unknown style. A language with no entry of its own falls back to the
		/// default-language Style.
		/// </summary>
		public Style GetStyle(String styleName, String languageName)
		{
			Style style = null;
			ResourceStyle resourceStyle = GetResourceStyle(styleName);

			if (resourceStyle != null)
			{
				if (resourceStyle.ContainsKey(languageName))
					style = resourceStyle[languageName];
				else
					style = resourceStyle[_defaultLanguageName];
			}

			return style;
		}

		/// <summary>
		/// Removes only one language version. The style itself stays in the list even if no
		/// versions remain.
		/// </summary>
		public void DeleteStyle(String styleName, String languageName)
		{
			ResourceStyle resourceStyle = GetResourceStyle(styleName);

			if ((resourceStyle != null) && resourceStyle.ContainsKey(languageName))
				resourceStyle.Remove(languageName);
		}

		#endregion

		#region EmbeddedFonts

		/// <summary>
		/// Like the style snapshot, this is rebuilt per call, sorted by name without case;
		/// AddResourceEmbeddedFont keeps names unique so the adds cannot collide.
		/// </summary>
		public SortedDictionary<String, ResourceEmbeddedFont> GetResourceEmbeddedFontsDictionary()
		{
			SortedDictionary<String, ResourceEmbeddedFont> embeddedFontsDictionary = new SortedDictionary<String, ResourceEmbeddedFont>(StringComparer.OrdinalIgnoreCase);

			foreach (ResourceEmbeddedFont embeddedFont in _embeddedFonts)
				embeddedFontsDictionary.Add(embeddedFont.Name, embeddedFont);

			return embeddedFontsDictionary;
		}

		public List<String> GetResourceEmbeddedFontNames()
		{
			return GetResourceEmbeddedFontsDictionary().Keys.ToList();
		}

		public List<ResourceEmbeddedFont> GetResourceEmbeddedFonts()
		{
			return GetResourceEmbeddedFontsDictionary().Values.ToList();
		}

		/// <summary>
		/// Only rejects a null or empty name. Unlike the other add methods it does not check for a
		/// valid identifier, and a name already taken is ignored.
		/// </summary>
		public void AddResourceEmbeddedFont(ResourceEmbeddedFont resourceEmbeddedFont)
		{
			if (!String.IsNullOrEmpty(resourceEmbeddedFont.Name))
			{
				if (!ResourceEmbeddedFontExists(resourceEmbeddedFont.Name))
					_embeddedFonts.Add(resourceEmbeddedFont);
			}
			else
				throw new ArgumentException("Not a valid identifier", resourceEmbeddedFont.Name);
		}

		/// <summary>
		/// Removes the font's uses from the database's font definitions and from each resource
		/// set's definitions before removing the font from the list.
		/// </summary>
		public void DeleteResourceEmbeddedFont(String resourceEmbeddedFontName)
		{
			ResourceEmbeddedFont resourceEmbeddedFont = GetResourceEmbeddedFont(resourceEmbeddedFontName);

			if (resourceEmbeddedFont != null)
			{
				NotifyBeginLoadingTemplates();

				DeleteEmbeddedFontInFontDefinitions(_fontDefinitions, resourceEmbeddedFontName);

				foreach (ResourceSet resourceSet in _resourceSets)
					DeleteEmbeddedFontInFontDefinitions(resourceSet.FontDefinitions, resourceEmbeddedFontName);

				NotifyEndLoadingTemplates();
				_embeddedFonts.Remove(resourceEmbeddedFont);
			}
		}

		/// <summary>
		/// Searches the sorted snapshot, so each lookup rebuilds the whole dictionary.
		/// </summary>
		public ResourceEmbeddedFont GetResourceEmbeddedFont(String resourceEmbeddedFontName)
		{
			foreach (ResourceEmbeddedFont resourceEmbeddedFont in GetResourceEmbeddedFonts())
				if (resourceEmbeddedFont.Name.Equals(resourceEmbeddedFontName, StringComparison.OrdinalIgnoreCase))
					return resourceEmbeddedFont;

			return null;
		}

		public Boolean ResourceEmbeddedFontExists(String resourceEmbeddedFontName)
		{
			return GetResourceEmbeddedFont(resourceEmbeddedFontName) != null;
		}

		/// <summary>
		/// Takes the name list once and then appends a counter, as for styles. For example, with
		/// "Sans" and "Sans1" taken, the result is "Sans2".
		/// </summary>
		public String GetUniqueResourceEmbeddedFontName(String baseName)
		{
			if (Utils.IsValidIdentifier(baseName))
			{
				Int32 x = 1;
				List<String> fontNames = GetResourceEmbeddedFontNames();

				if (fontNames.Contains(baseName, StringComparer.OrdinalIgnoreCase))
				{
					String fontName = baseName + String.Format("{0}", x);

					while (fontNames.Contains(fontName, StringComparer.OrdinalIgnoreCase))
						fontName = baseName + String.Format("{0}", ++x);

					return fontName;
				}
				else
					return baseName;
			}
			else
				throw new ArgumentException("Not a valid identifier", baseName);
		}

		/// <summary>
		/// Searches the database's font definitions, then each resource set's, stopping at the
		/// first use. The finally block keeps the notifications paired on early return.
		/// </summary>
		public Boolean ResourceEmbeddedFontIsUsed(String embeddedFontName)
		{
			NotifyBeginLoadingTemplates();

			try
			{
				if (EmbeddedFontIsUsedInFontDefinitions(_fontDefinitions, embeddedFontName))
					return true;

				foreach (ResourceSet resourceSet in _resourceSets)
					if (EmbeddedFontIsUsedInFontDefinitions(resourceSet.FontDefinitions, embeddedFontName))
						return true;
			}
			finally
			{
				NotifyEndLoadingTemplates();
			}

			return false;
		}

		public Int32 GetResourceEmbeddedFontReferenceCount(ResourceEmbeddedFont resourceEmbeddedFont)
		{
			Int32 references = 0;
			NotifyBeginLoadingTemplates();

			references += GetEmbeddedFontReferenceCountInFontDefinitions(_fontDefinitions, resourceEmbeddedFont.Name);

			foreach (ResourceSet resourceSet in _resourceSets)
				references += GetEmbeddedFontReferenceCountInFontDefinitions(resourceSet.FontDefinitions, resourceEmbeddedFont.Name);

			NotifyEndLoadingTemplates();
			return references;
		}

		/// <summary>
		/// Top-level definitions are tagged with an empty set name, and those inside a resource set
		/// with that set's name.
		/// </summary>
		public List<ResourceReference> GetResourceEmbeddedFontReferences(ResourceEmbeddedFont resourceEmbeddedFont)
		{
			List<ResourceReference> references = new List<ResourceReference>();
			NotifyBeginLoadingTemplates();

			GetEmbeddedFontReferencesInFontDefinitions(String.Empty, _fontDefinitions, resourceEmbeddedFont.Name, references);

			foreach (ResourceSet resourceSet in _resourceSets)
				GetEmbeddedFontReferencesInFontDefinitions(resourceSet.Name, resourceSet.FontDefinitions, resourceEmbeddedFont.Name, references);

			NotifyEndLoadingTemplates();
			return references;
		}

		/// <summary>
		/// Same rules as renaming a style: an invalid new name throws, a change of case alone is
		/// ignored, and an existing font with the new name is deleted along with its references
		/// before the rename and the reference rewrite.
		/// </summary>
		public void RenameResourceEmbeddedFont(String oldEmbeddedFontName, String newEmbeddedFontName)
		{
			if (Utils.IsValidIdentifier(newEmbeddedFontName))
			{
				if (!oldEmbeddedFontName.Equals(newEmbeddedFontName, StringComparison.OrdinalIgnoreCase))
				{
					if (ResourceEmbeddedFontExists(newEmbeddedFontName))
						DeleteResourceEmbeddedFont(newEmbeddedFontName);

					foreach (ResourceEmbeddedFont resourceEmbeddedFont in _embeddedFonts)
						if (resourceEmbeddedFont.Name.Equals(oldEmbeddedFontName, StringComparison.OrdinalIgnoreCase))
							resourceEmbeddedFont.Name = newEmbeddedFontName;

					NotifyBeginLoadingTemplates();
					RenameEmbeddedFontInFontDefinitions(_fontDefinitions, oldEmbeddedFontName, newEmbeddedFontName);

					foreach (ResourceSet resourceSet in _resourceSets)
						RenameEmbeddedFontInFontDefinitions(resourceSet.FontDefinitions, oldEmbeddedFontName, newEmbeddedFontName);

					NotifyEndLoadingTemplates();
				}
			}
			else
				throw new ArgumentException("Not a valid identifier", newEmbeddedFontName);
		}

		/// <summary>
		/// Both fonts must exist. The old font stays in the list and only the font-definition
		/// references are redirected.
		/// </summary>
		public void ReplaceResourceEmbeddedFontReferences(String oldResourceEmbeddedFontName, String newResourceEmbeddedFontName)
		{
			if (ResourceEmbeddedFontExists(oldResourceEmbeddedFontName) && ResourceEmbeddedFontExists(newResourceEmbeddedFontName))
			{
				NotifyBeginLoadingTemplates();
				RenameEmbeddedFontInFontDefinitions(_fontDefinitions, oldResourceEmbeddedFontName, newResourceEmbeddedFontName);

				foreach (ResourceSet resourceSet in _resourceSets)
					RenameEmbeddedFontInFontDefinitions(resourceSet.FontDefinitions, oldResourceEmbeddedFontName, newResourceEmbeddedFontName);

				NotifyEndLoadingTemplates();
			}
		}

		/// <summary>
		/// Maps each font name to its default-language EmbeddedFont, in name order, and skips fonts
		/// whose default entry is null.
		/// </summary>
		public Dictionary<String, EmbeddedFont> GetEmbeddedFontsDictionary()
		{
			Dictionary<String, EmbeddedFont> embeddedFontsDictionary = new Dictionary<String, EmbeddedFont>();

			foreach (ResourceEmbeddedFont resourceEmbeddedFont in GetResourceEmbeddedFonts())
			{
				EmbeddedFont embeddedFont = GetEmbeddedFont(resourceEmbeddedFont);
				if (embeddedFont != null)
					embeddedFontsDictionary.Add(resourceEmbeddedFont.Name, embeddedFont);
			}

			return embeddedFontsDictionary;
		}

		public List<String> GetEmbeddedFontNames()
		{
			return GetEmbeddedFontsDictionary().Keys.ToList();
		}

		public List<EmbeddedFont> GetEmbeddedFonts()
		{
			return GetEmbeddedFontsDictionary().Values.ToList();
		}

		/// <summary>
		/// A new name creates a font holding this EmbeddedFont under the default language. An
		/// existing name has its default-language entry overwritten. An invalid name throws.
		/// </summary>
		public void AddEmbeddedFont(String embeddedFontName, EmbeddedFont embeddedFont)
		{
			if (Utils.IsValidIdentifier(embeddedFontName))
			{
				ResourceEmbeddedFont resourceEmbeddedFont = GetResourceEmbeddedFont(embeddedFontName);

				if (resourceEmbeddedFont == null)
				{
					resourceEmbeddedFont = new ResourceEmbeddedFont();
					resourceEmbeddedFont.Name = embeddedFontName;
					resourceEmbeddedFont.Add(_defaultLanguageName, embeddedFont);
					AddResourceEmbeddedFont(resourceEmbeddedFont);
				}
				else
					resourceEmbeddedFont[_defaultLanguageName] = embeddedFont;
			}
			else
				throw new ArgumentException("Not a valid identifier", embeddedFontName);
		}

		/// <summary>
		/// Reads only the default-language entry, and returns null when the wrapper itself is null.
		/// </summary>
		public EmbeddedFont GetEmbeddedFont(ResourceEmbeddedFont resourceEmbeddedFont)
		{
			EmbeddedFont embeddedFont = null;

			if (resourceEmbeddedFont != null)
				embeddedFont = resourceEmbeddedFont[_defaultLanguageName];

			return embeddedFont;
		}

		/// <summary>
		/// Scans the default-language dictionary without case, so fonts whose default entry is null
		/// are never found here.
		/// </summary>
		public EmbeddedFont GetEmbeddedFont(String embeddedFontName)
		{
			foreach (KeyValuePair<String, EmbeddedFont> embeddedFont in GetEmbeddedFontsDictionary())
				if (embeddedFont.Key.Equals(embeddedFontName, StringComparison.OrdinalIgnoreCase))
					return embeddedFont.Value;

			return null;
		}

		public Boolean EmbeddedFontExists(String embeddedFontName)
		{
			return GetEmbeddedFont(embeddedFontName) != null;
		}

		/// <summary>
		/// Maps each font name, in name order, to a relative path built from the default-language
		/// font's file name. For example, a FileName of "Serif.ttf" gives
		/// "Resources/Fonts/Serif.ttf".
		/// </summary>
		public Dictionary<String, String> GetEmbeddedFontUrls()
		{
			Dictionary<String, String> fontUrls = new Dictionary<String, String>();

			foreach (KeyValuePair<String, ResourceEmbeddedFont> resourceEmbeddedFont in GetResourceEmbeddedFontsDictionary())
			{
				EmbeddedFont embeddedFont = GetEmbeddedFont(resourceEmbeddedFont.Value);
				String fontabsoluteFileNameBaml = String.Format("Resources/Fonts/{0}", embeddedFont.FileName);

				fontUrls.Add(resourceEmbeddedFont.Key, fontabsoluteFileNameBaml);
			}

			return fontUrls;
		}

		/// <summary>
		/// Produces one styled definition per entry in _combinedFonts, keyed by that entry's string
		/// value. Each definition is cloned before ApplyStyle, so the stored definitions keep no
		/// trace of the style. Two entries with the same string value would make Add throw.
		/// </summary>
		public Dictionary<String, StyleableFontDefinition> GetCombinedFonts(Style style)
		{
			Dictionary<String, StyleableFontDefinition> combinedFonts = new Dictionary<String, StyleableFontDefinition>();

			foreach (KeyValuePair<StyleableFontDefinition, String> combinedFont in _combinedFonts)
			{
				StyleableFontDefinition styleableFontDefinition = combinedFont.Key.Clone();
				styleableFontDefinition.ApplyStyle(style);
				combinedFonts.Add(combinedFont.Value, styleableFontDefinition);
			}

			return combinedFonts;
		}

		#endregion
	}
}
