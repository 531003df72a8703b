/*
 * Copies resource data between the storage types in the DataLayer namespace and the in-memory
 * model types, in both directions, and checks the model's collections for problems. Loading turns
 * each stored template string into a TemplateWrapper bound to this database's field references,
 * function declarations, style elements and control styles; storing turns each wrapper back into a
 * string. Each Check method appends ResourceError entries to one shared list supplied by the
 * caller, so the order in which they are called sets the order and Index of the errors.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Resource.DataLayer;

namespace PritaNor.Blaise.Layout.Resource
{
	public partial class ResourceDatabase
    {
		#region Conversion between data layer and resources

		/// <summary>
		/// Builds a new model ResourceText for each stored text, copying name, type and every
		/// key/value entry, so the result does not share text objects with the input; an empty
		/// input gives an empty list.
		/// </summary>
		private List<ResourceText> ConvertTexts(List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceText> texts)
		{
			List<ResourceText> allItems = new List<ResourceText>();
			foreach (PritaNor.Blaise.Layout.Resource.DataLayer.ResourceText item in texts)
			{
				ResourceText resItem = new ResourceText();
				resItem.Name = item.Name;
				resItem.TextType = item.TextType;
				foreach (KeyValuePair<string, string> kvp in item)
				{
					resItem.Add(kvp.Key, kvp.Value);
				}
				allItems.Add(resItem);
			}
			return allItems;
		}

		/// <summary>
		/// Mirror of the load conversion: each model text becomes a new storage ResourceText with
		/// the same name, type and entries.
		/// </summary>
		private List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceText> ConvertTexts(List<ResourceText> texts)
		{
			List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceText> allItems = new List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceText>();
			foreach (ResourceText item in texts)
			{
				PritaNor.Blaise.Layout.Resource.DataLayer.ResourceText text = new PritaNor.Blaise.Layout.Resource.DataLayer.ResourceText();
				text.Name = item.Name;
				text.TextType = item.TextType;
				foreach (KeyValuePair<string, string> kvp in item)
				{	
					text.Add(kvp.Key, kvp.Value);
				}
				allItems.Add(text);
			}
			return allItems;
		}

		/// <summary>
		/// Turns each stored template into a model ResourceTemplate whose entries are
		/// TemplateWrapper objects built from the stored strings rather than the strings
		/// themselves.
		/// </summary>
		private List<ResourceTemplate> ConvertTemplates(List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceTemplate> datalayerTemplates)
		{
			List<ResourceTemplate> templates = new List<ResourceTemplate>();
			foreach (PritaNor.Blaise.Layout.Resource.DataLayer.ResourceTemplate item in datalayerTemplates)
			{
				ResourceTemplate template = new ResourceTemplate();
				template.Name = item.Name;
				template.Description = item.Description;
				// Cloning a byte array gives an independent copy, so later edits to one template's
				// image do not change the other object; a null image stays null.
				template.Image = (item.Image == null) ? null : (byte[])item.Image.Clone();
				template.TemplateTarget = item.TemplateTarget;
				template.Index = item.Index;
				// AddTemplate reads Name, Description, Image and TemplateTarget from the template,
				// so these must be set before this loop runs.
				foreach (KeyValuePair<string, string> kvp in item)
				{
					AddTemplate(template, kvp);
				}
				templates.Add(template);
			}
			return templates;
		}

		/// <summary>
		/// Binds a wrapper to this database's field references, function declarations, style
		/// elements and control styles; every wrapper made on load passes through here.
		/// </summary>
		private void SetTemplateContext(TemplateWrapper wrapper)
		{
			wrapper.SetReferences(_fieldReferences, _functionDeclarations);
			wrapper.SetStyleElementContext(StyleElements);
			wrapper.SetControlStyleContext(ControlStyles);
		}

		/// <summary>
		/// Wraps one stored template string, with the template's target, name, description and
		/// image, and stores the wrapper under the same key as the string.
		/// </summary>
		private void AddTemplate(ResourceTemplate resourceTemplate, KeyValuePair<string, string> kvp)
		{
			TemplateWrapper wrapper = new TemplateWrapper();

			wrapper.SetTemplateString(resourceTemplate.TemplateTarget, resourceTemplate.Name, kvp.Value);
			wrapper.SetDescription(resourceTemplate.Description);
			wrapper.SetImage(resourceTemplate.Image);

			// Context is attached after the string, description and image are set, and before the
			// wrapper is added to the template.
			SetTemplateContext(wrapper);
			resourceTemplate.Add(kvp.Key, wrapper);
		}

		/// <summary>
		/// Storage-side mirror of ConvertTemplates: each wrapper is turned back into a string, with
		/// the first GetTemplateString argument fixed at false and the second passing on isChanged.
		/// </summary>
		private List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceTemplate> ConvertTemplates(List<ResourceTemplate> templates, bool isChanged)
		{
			List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceTemplate> allTemplates = new List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceTemplate>();
			foreach (ResourceTemplate item in templates)
			{
				PritaNor.Blaise.Layout.Resource.DataLayer.ResourceTemplate template = new PritaNor.Blaise.Layout.Resource.DataLayer.ResourceTemplate();
				template.Name = item.Name;
				template.Description = item.Description;
				template.Image = (item.Image == null) ? null : (byte[])item.Image.Clone();
				template.TemplateTarget = item.TemplateTarget;
				template.Index = item.Index;
				foreach (KeyValuePair<string, TemplateWrapper> kvp in item)
				{
					template.Add(kvp.Key, kvp.Value.GetTemplateString(false, isChanged));
				}
				allTemplates.Add(template);
			}
			return allTemplates;
		}

		/// <summary>
		/// Wraps a Template object directly, with no context set, and adds its string form under
		/// the given key, with both GetTemplateString arguments false.
		/// </summary>
		private void AddTemplate(PritaNor.Blaise.Layout.Resource.DataLayer.ResourceTemplate newTemplate, KeyValuePair<string, Template> kvp)
        {
			TemplateWrapper w = new TemplateWrapper(kvp.Value);
			newTemplate.Add(kvp.Key, w.GetTemplateString(false, false));
        }

		/// <summary>
		/// Builds model resource sets from stored ones; versionNumber is passed only to the media
		/// conversion.
		/// </summary>
		private List<ResourceSet> ConvertResourceSets(List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceSet> resourceSets, int versionNumber)
		{
			List<ResourceSet> allSets = new List<ResourceSet>();
			foreach (PritaNor.Blaise.Layout.Resource.DataLayer.ResourceSet resourceSet in resourceSets)
			{
				ResourceSet set = new ResourceSet();
				set.Name = resourceSet.Name;
				set.NumberOfPageItems = resourceSet.NumberOfPageItems;
				set.DesignWidth = resourceSet.DesignWidth;
				set.DesignHeight = resourceSet.DesignHeight;
				set.ResizeMode = resourceSet.ResizeMode;
				set.Condition = resourceSet.Condition;
				set.IntroPage = resourceSet.IntroPage;
				set.ReceiptPage = resourceSet.ReceiptPage;
				// If resource has empty style, it is the default style.
				// This is an upgrade from earlier version where this was not possible
				// due to unique contraints in the database.
				if(string.IsNullOrEmpty(resourceSet.Style))
				{
					// Relies on _styles holding at least one entry; its first style is used as the
					// default.
					set.Style = this._styles[0].Name;
				}
				else
				{
					set.Style = resourceSet.Style;
				}
				set.RequiredStyle = resourceSet.RequiredStyle;
				set.AbortPage = resourceSet.AbortPage;
				set.FontDefinitions = ConvertFontDefinitions(resourceSet.FontDefinitions);
				set.Media = new Dictionary<MediumType, List<ResourceMedium>>();
				// Every MediumType value is looked up in the stored Media dictionary, so a stored
				// set must have an entry for each medium type or the indexer fails.
				foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
				{
					set.Media.Add(mediumType, ConvertMedia(resourceSet.Media[mediumType], versionNumber));
				}
				set.Texts = ConvertTexts(resourceSet.Texts);
				foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
					set.Templates[templateTarget] = ConvertTemplates(resourceSet.Templates[templateTarget]);
				allSets.Add(set);
			}
			return allSets;
		}

		/// <summary>
		/// The storage set gets templates as the model set does on load. Unlike loading, the style
		/// name is copied as is, with no fallback.
		/// </summary>
		private List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceSet> ConvertResourceSets(List<ResourceSet> resourceSets, bool isChanged)
		{
			// Produces one storage set per model set, in the same order.
			List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceSet> allSets = new List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceSet>();
			foreach (ResourceSet resourceSet in resourceSets)
			{
				PritaNor.Blaise.Layout.Resource.DataLayer.ResourceSet set = new PritaNor.Blaise.Layout.Resource.DataLayer.ResourceSet();
				set.Name = resourceSet.Name;
				set.NumberOfPageItems = resourceSet.NumberOfPageItems;
				set.DesignWidth = resourceSet.DesignWidth;
				set.DesignHeight = resourceSet.DesignHeight;
				set.ResizeMode = resourceSet.ResizeMode;
				set.Condition = resourceSet.Condition;
				set.IntroPage = resourceSet.IntroPage;
				set.ReceiptPage = resourceSet.ReceiptPage;
				set.Style = resourceSet.Style;
				set.RequiredStyle = resourceSet.RequiredStyle;
				set.AbortPage = resourceSet.AbortPage;
				set.FontDefinitions = ConvertFontDefinitions(resourceSet.FontDefinitions);
				// Media and Templates dictionaries are created fresh and filled with one entry for
				// every enum value, so each value must exist as a key in the model set.
				set.Media = new Dictionary<MediumType, List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceMedium>>();
				foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
				{
					set.Media.Add(mediumType, ConvertMedia(resourceSet.Media[mediumType]));
				}
				set.Texts = ConvertTexts(resourceSet.Texts);
				set.Templates = new Dictionary<TemplateTarget, List<PritaNor.Blaise.Layout.Resource.DataLayer.ResourceTemplate>>();
				foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
				{
					set.Templates.Add(templateTarget, ConvertTemplates(resourceSet.Templates[templateTarget], isChanged));
				}
				allSets.Add(set);
			}
			return allSets;
		}
		#endregion
        #region Validation

		/// <summary>
		/// Reports one error if there are no languages and stops; otherwise each language is
		/// checked independently for a valid name and a non-empty culture id, so one language can
		/// yield two errors.
		/// </summary>
		private void CheckLanguages(List<ResourceError> errors)
		{
			if (_languages.Count == 0)
			{
				// Index is errors.Count before the add, so it equals the error's position in the
				// list; with three earlier errors this one gets Index 3 and lands at position 3.
				errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.Languages, Error = "No languages present.", Severity = ErrorSeverity.Error, Index = errors.Count});
				return;
			}
			foreach (ResourceLanguage language in _languages)
			{
				if (!Utils.IsValidIdentifier(language.Name))
				{
					errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.Language, ResourceElementName = language.Name, 
						Error = string.Format("Language name {0} is not valid.", language.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
				}
				if (string.IsNullOrEmpty(language.CultureId))
				{
					errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.Language, ResourceElementName = language.Name, 
						Error = string.Format("Culture id is empty for language {0}.", language.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
				}
			}
		}

		/// <summary>
		/// Like CheckLanguages: an empty role list gives one error and nothing else, otherwise one
		/// error per role with an invalid name.
		/// </summary>
		private void CheckTextRoles(List<ResourceError> errors)
		{
			if (_textRoles.Count == 0)
			{
				errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.TextRoles, Error = "No text roles present.", Severity = ErrorSeverity.Error, Index = errors.Count});
				return;
			}
			foreach (ResourceTextRole textRole in _textRoles)
			{
				if (!Utils.IsValidIdentifier(textRole.Name))
				{
					errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.TextRole, ResourceElementName = textRole.Name, 
						Error = string.Format("text role name {0} is not valid.", textRole.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
				}
			}
		}

		/// <summary>
		/// Type references may be empty; only names are checked, one error per invalid name.
		/// </summary>
		private void CheckTypeReferences(List<ResourceError> errors)
		{
			foreach (ResourceTypeReference r in _typeReferences)
			{
				if (!Utils.IsValidIdentifier(r.Name))
				{
					errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.TypeReference, ResourceElementName = r.Name, 
						Error = string.Format("Type Reference name {0} is not valid.", r.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
				}
			}
		}

		/// <summary>
		/// Field references may be empty; each invalid name adds one error.
		/// </summary>
		private void CheckFieldReferences(List<ResourceError> errors)
		{
			foreach (ResourceFieldReference r in _fieldReferences)
			{
				if (!Utils.IsValidIdentifier(r.Name))
				{
					errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.FieldReference, ResourceElementName = r.Name, 
						Error = string.Format("Field Reference name {0} is not valid.", r.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
				}
			}
		}

		/// <summary>
		/// Function declarations may be empty; each invalid name adds one error.
		/// </summary>
		private void CheckFunctionDeclarations(List<ResourceError> errors)
		{
			foreach (ResourceFunctionDeclaration f in _functionDeclarations)
			{
				if (!Utils.IsValidIdentifier(f.Name))
				{
					errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.FunctionDeclaration, ResourceElementName = f.Name, 
						Error = string.Format("Function Declaration name {0} is not valid.", f.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
				}
			}
		}

		/// <summary>
		/// Style elements may be empty; each invalid name adds one error.
		/// </summary>
		private void CheckStyleElements(List<ResourceError> errors)
		{
			foreach (ResourceStyleElement element in _styleElements)
			{
				if (!Utils.IsValidIdentifier(element.Name))
				{
					errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.StyleElement, ResourceElementName = element.Name, 
						Error = string.Format("Style Element name {0} is not valid.", element.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
				}
			}
		}

		/// <summary>
		/// At least one style is required, matching the load conversion's use of the first style as
		/// the default.
		/// </summary>
		private void CheckStyles(List<ResourceError> errors)
		{
			if (_styles.Count == 0)
			{
				errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.Styles, Error = "No styles present.", Severity = ErrorSeverity.Error, Index = errors.Count});
				return;
			}
			foreach (ResourceStyle style in _styles)
			{
				if (!Utils.IsValidIdentifier(style.Name))
				{
					errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.Style, ResourceElementName = style.Name, 
						Error = string.Format("Style name {0} is not valid.", style.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
				}
			}
		}

		/// <summary>
		/// Embedded fonts may be empty; each invalid name adds one error.
		/// </summary>
		private void CheckEmbeddedFonts(List<ResourceError> errors)
		{
			foreach (ResourceEmbeddedFont font in _embeddedFonts)
			{
				if (!Utils.IsValidIdentifier(font.Name))
				{
					errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.EmbeddedFont, ResourceElementName = font.Name, 
						Error = string.Format("Embedded Font name {0} is not valid.", font.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
				}
			}
		}

		/// <summary>
		/// At least one font definition is required; an error for an invalid name also carries the
		/// definition's font type as its sub-type.
		/// </summary>
		private void CheckFontDefinitions(List<ResourceError> errors)
		{
			if (_fontDefinitions.Count == 0)
			{
				errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.FontDefinitions, Error = "No font definitions present.", Severity = ErrorSeverity.Error, Index = errors.Count});
				return;
			}
			foreach (ResourceFontDefinition fontDefinition in _fontDefinitions)
			{
				if (!Utils.IsValidIdentifier(fontDefinition.Name))
				{
					errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.FontDefinition, ResourceElementSubType = fontDefinition.FontType.ToString(), ResourceElementName = fontDefinition.Name,
						Error = string.Format("Font definition name {0} is not valid.", fontDefinition.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
				}
			}
		}

		/// <summary>
		/// Walks the media list for every MediumType, so _media needs a key for each value; errors
		/// carry the medium type as their sub-type.
		/// </summary>
		private void CheckMedia(List<ResourceError> errors)
		{
			foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
			{
				foreach (ResourceMedium r in _media[mediumType])
				{
					if (!Utils.IsValidIdentifier(r.Name))
					{
						errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.Medium, ResourceElementSubType = mediumType.ToString(), ResourceElementName = r.Name,
							Error = string.Format("Media name {0} is not valid", r.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
					}
				}
			}
		}

		/// <summary>
		/// Texts may be empty; an error for an invalid name carries the text's type as its
		/// sub-type.
		/// </summary>
		private void CheckTexts(List<ResourceError> errors)
		{
			foreach (ResourceText text in _texts)
			{
				if (!Utils.IsValidIdentifier(text.Name))
				{
					errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.Text, ResourceElementSubType = text.TextType.ToString(), ResourceElementName = text.Name,
						Error = string.Format("Text name {0} is not valid.", text.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
				}
			}
		}

		/// <summary>
		/// Every target except AbortResource must have at least one template.
		/// </summary>
		private static bool IsRequired(TemplateTarget templateTarget)
		{
			return templateTarget != TemplateTarget.AbortResource;
		}

		/// <summary>
		/// For each target, checks that templates exist and then validates each template's
		/// default-language version, optionally letting Validate repair it when fixErrors is true.
		/// </summary>
		private void CheckTemplates(List<ResourceError> errors, bool fixErrors)
		{
			foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
			{
				// A null list and an empty list are treated alike; for an optional target the loop
				// moves on with no error.
				if (_templates[templateTarget] == null || _templates[templateTarget].Count == 0)
				{
					if (IsRequired(templateTarget))
						errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.Templates, ResourceElementSubType = templateTarget.ToString(),
							Error = string.Format("Default {0} not present.", templateTarget.ToString()), Severity = ErrorSeverity.Error, Index = errors.Count});
					continue;
				}

				foreach (ResourceTemplate t in _templates[templateTarget])
				{
					// An invalid name is reported but the template is still validated below.
					if (!Utils.IsValidIdentifier(t.Name))
					{
						errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.Template, ResourceElementSubType = templateTarget.ToString(), ResourceElementName = t.Name,
							Error = string.Format("{0} name {1} is not valid", templateTarget.ToString(), t.Name), Severity = ErrorSeverity.Error, Index = errors.Count});
					}
					// Only the default-language wrapper is validated; versions for other languages
					// are not checked here.
					TemplateWrapper wrapper = t[_defaultLanguageName];
					List<Tuple<string, string, int>> templateErrors = new List<Tuple<string, string, int>>();
					List<Tuple<string, string, string, int>> templatePropertyErrors = new List<Tuple<string, string, string, int>>();
					// Validate fills two tuple lists: control name, message and severity, plus
					// property name for property errors; the result tells whether anything was
					// repaired.
					bool fixed_ = wrapper.Template.Validate(t.Name, templateErrors, fixErrors, "", "", templateTarget, templatePropertyErrors);
					// Placeholder and resource errors go straight into errors, so they come before
					// this template's tuple errors in the list.
					ValidatePlaceholders(t, wrapper.Template, t.Name, templateTarget, errors, "");
					ValidateTemplateResources(t, wrapper.Template, t.Name, templateTarget, errors, "");
					if (fixed_)
					{
						wrapper.Template = wrapper.Template;
					}
					// Copies control-level errors into ResourceError entries, keeping the order
					// Validate produced them in.
					foreach (Tuple<string, string, int> ts in templateErrors)
					{
						errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.Template, ResourceElementSubType = templateTarget.ToString(), 
							ResourceElementName = t.Name, ControlName = ts.Item1, Error = ts.Item2, Severity = ts.Item3, Index = errors.Count});
					}
					// Property-level errors are added after all control-level errors for the same
					// template.
					foreach (Tuple<string, string, string, int> tp in templatePropertyErrors)
					{
						errors.Add(new ResourceError(){ResourceElementType = ResourceElementType.Template, ResourceElementSubType = templateTarget.ToString(), 
							ResourceElementName = t.Name, ControlName = tp.Item1, PropertyName = tp.Item2, Error = tp.Item3, Severity = tp.Item4, Index = errors.Count});
					}
				}
			}
		}

        #endregion Validation
	}
}
