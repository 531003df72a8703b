/*
 * Validates the templates in each resource set, and writes or reads the resource database as a
 * tree of per-section folders. Validation takes each template's default-language version, gathers
 * the references it holds to each kind of resource, checks that each referenced item exists and
 * appends a ResourceError to one shared list, with Index set to the entry's position in that list.
 * Export first walks all templates and clears control styles and combined fonts. It then writes
 * each section to its own subfolder, which holds an index.txt plus one .xml file per named item.
 * Import reads the same subfolders in the same order. A section whose folder or index is missing,
 * or that throws while being read, is skipped from that point on without reporting anything.
 */
using System;
using System.Collections.Generic;
using System.IO;

using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Constants;

using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Resource.DataLayer;


namespace PritaNor.Blaise.Layout.Resource
{
	public partial class ResourceDatabase
	{
		/// <summary>
		/// Checks every resource reference held by one template against the database. Each resource
		/// kind is handled the same way: GetResourceReferences fills a fresh list for that kind,
		/// and each reference whose item cannot be found adds one Error-severity entry to errors.
		/// The entry records the reference's control and property names, so the message can point
		/// at the exact spot. The name argument is used only for collecting references, while the
		/// error entries are labelled with resourceTemplate.Name. Nothing is returned, and the
		/// caller reads the outcome from errors.
		/// </summary>
		private void ValidateTemplateResources(ResourceTemplate resourceTemplate, Template template, string name, TemplateTarget templateTarget, List<ResourceError> errors, string resourceSetName = "")
		{
			// Set to " in Resource Set X" when a set name is given, and to an empty string
			// otherwise. It is appended to every message, so global templates and set templates
			// produce the same text apart from this suffix.
			string resourceSetPart = "";
			if (!String.IsNullOrEmpty(resourceSetName))
			{
				resourceSetPart = String.Format(" in Resource Set {0}", resourceSetName);
			}

			// Get Language references
			List<ResourceReference> languageReferences = new List<ResourceReference>();
			// The ResourceKind argument picks which references are collected. The null argument
			// leaves the filter open for kinds that have no subtype, whereas the media and
			// template loops below pass a specific enum value in that position.
			template.GetResourceReferences(resourceSetName, ResourceElementType.Template, templateTarget.ToString(), name, ResourceKind.Language, "", null, languageReferences);
			foreach (ResourceReference languageReference in languageReferences)
			{
				if (!ResourceLanguageExists(languageReference.ItemName))
				{
					// Index is taken from errors.Count before the Add, so each new entry's Index
					// equals its position in the list. For example, with 3 entries already present
					// the new one gets Index 3 and sits at errors[3].
					errors.Add(new ResourceError() { ResourceSet = resourceSetName, ResourceElementType = ResourceElementType.Template, ResourceElementSubType = templateTarget.ToString(), ResourceElementName = resourceTemplate.Name, ControlName = languageReference.ControlName, PropertyName = languageReference.PropertyName, Error = String.Format("Language {0} not found in {1} {2}{3}", languageReference.ItemName, languageReference.ResourceElementSubType, languageReference.ResourceElementName, resourceSetPart), Severity = ErrorSeverity.Error, Index = errors.Count });
				}
			}

			// Get Text Role references
			List<ResourceReference> textRoleReferences = new List<ResourceReference>();
			template.GetResourceReferences(resourceSetName, ResourceElementType.Template, templateTarget.ToString(), name, ResourceKind.TextRole, "", null, textRoleReferences);
			foreach (ResourceReference textRoleReference in textRoleReferences)
			{
				if (!ResourceTextRoleExists(textRoleReference.ItemName))
				{
					errors.Add(new ResourceError() { ResourceSet = resourceSetName, ResourceElementType = ResourceElementType.Template, ResourceElementSubType = templateTarget.ToString(), ResourceElementName = resourceTemplate.Name, ControlName = textRoleReference.ControlName, PropertyName = textRoleReference.PropertyName, Error = String.Format("Text Role {0} not found in {1} {2}{3}", textRoleReference.ItemName, textRoleReference.ResourceElementSubType, textRoleReference.ResourceElementName, resourceSetPart), Severity = ErrorSeverity.Error, Index = errors.Count });
				}
			}

			// Get Style Element references
			List<ResourceReference> styleElementReferences = new List<ResourceReference>();
			template.GetResourceReferences(resourceSetName, ResourceElementType.Template, templateTarget.ToString(), name, ResourceKind.StyleElement, "", null, styleElementReferences);
			foreach (ResourceReference styleElementReference in styleElementReferences)
			{
				if (!ResourceStyleElementExists(styleElementReference.ItemName))
				{
					errors.Add(new ResourceError() { ResourceSet = resourceSetName, ResourceElementType = ResourceElementType.Template, ResourceElementSubType = templateTarget.ToString(), ResourceElementName = resourceTemplate.Name, ControlName = styleElementReference.ControlName, PropertyName = styleElementReference.PropertyName, Error = String.Format("Style Element {0} not found in {1} {2}{3}", styleElementReference.ItemName, styleElementReference.ResourceElementSubType, styleElementReference.ResourceElementName, resourceSetPart), Severity = ErrorSeverity.Error, Index = errors.Count });
				}
			}

			// Get Style references
			List<ResourceReference> styleReferences = new List<ResourceReference>();
			template.GetResourceReferences(resourceSetName, ResourceElementType.Template, templateTarget.ToString(), name, ResourceKind.Style, "", null, styleReferences);
			foreach (ResourceReference styleReference in styleReferences)
			{
				if (!ResourceStyleExists(styleReference.ItemName))
				{
					errors.Add(new ResourceError() { ResourceSet = resourceSetName, ResourceElementType = ResourceElementType.Template, ResourceElementSubType = templateTarget.ToString(), ResourceElementName = resourceTemplate.Name, ControlName = styleReference.ControlName, PropertyName = styleReference.PropertyName, Error = String.Format("Style {0} not found in {1} {2}{3}", styleReference.ItemName, styleReference.ResourceElementSubType, styleReference.ResourceElementName, resourceSetPart), Severity = ErrorSeverity.Error, Index = errors.Count });
				}
			}

			// Get Font definition references
			List<ResourceReference> fontDefinitionReferences = new List<ResourceReference>();
			template.GetResourceReferences(resourceSetName, ResourceElementType.Template, templateTarget.ToString(), name, ResourceKind.FontDefinition, "", null, fontDefinitionReferences);
			foreach (ResourceReference fontDefinitionReference in fontDefinitionReferences)
			{
				// Languages, text roles, style elements and styles above are looked up by item
				// name alone. Font definitions, media, texts and templates are looked up with the
				// resource set name and a true flag, so their existence is judged with respect to
				// the set being validated.
				if (!ResourceFontDefinitionExists(resourceSetName, fontDefinitionReference.ItemName, true))
				{
					errors.Add(new ResourceError() { ResourceSet = resourceSetName, ResourceElementType = ResourceElementType.Template, ResourceElementSubType = templateTarget.ToString(), ResourceElementName = resourceTemplate.Name, ControlName = fontDefinitionReference.ControlName, PropertyName = fontDefinitionReference.PropertyName, Error = String.Format("Font Definition {0} not found in {1} {2}{3}", fontDefinitionReference.ItemName, fontDefinitionReference.ResourceElementSubType, fontDefinitionReference.ResourceElementName, resourceSetPart), Severity = ErrorSeverity.Error, Index = errors.Count });
				}
			}

			// Get Media references
			foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
			{
				// Media references are collected once for each MediumType value, because the
				// existence check needs the medium type as well as the name. The message starts
				// with the enum name of that type in place of a fixed word.
				List<ResourceReference> mediaReferences = new List<ResourceReference>();
				template.GetResourceReferences(resourceSetName, ResourceElementType.Template, templateTarget.ToString(), name, ResourceKind.Medium, "", mediumType, mediaReferences);
				foreach (ResourceReference mediaReference in mediaReferences)
				{
					if (!ResourceMediumExists(resourceSetName, mediumType, mediaReference.ItemName, true))
					{
						errors.Add(new ResourceError() { ResourceSet = resourceSetName, ResourceElementType = ResourceElementType.Template, ResourceElementSubType = templateTarget.ToString(), ResourceElementName = resourceTemplate.Name, ControlName = mediaReference.ControlName, PropertyName = mediaReference.PropertyName, Error = String.Format("{0} {1} not found in {2} {3}{4}", mediumType, mediaReference.ItemName, mediaReference.ResourceElementSubType, mediaReference.ResourceElementName, resourceSetPart), Severity = ErrorSeverity.Error, Index = errors.Count });
					}
				}
			}

			// Get Text references
			List<ResourceReference> textReferences = new List<ResourceReference>();
			template.GetResourceReferences(resourceSetName, ResourceElementType.Template, templateTarget.ToString(), name, ResourceKind.Text, "", null, textReferences);
			foreach (ResourceReference textReference in textReferences)
			{
				if (!ResourceTextExists(resourceSetName, textReference.ItemName, true))
				{
					errors.Add(new ResourceError() { ResourceSet = resourceSetName, ResourceElementType = ResourceElementType.Template, ResourceElementSubType = templateTarget.ToString(), ResourceElementName = resourceTemplate.Name, ControlName = textReference.ControlName, PropertyName = textReference.PropertyName, Error = String.Format("Text {0} not found in {1} {2}{3}", textReference.ItemName, textReference.ResourceElementSubType, textReference.ResourceElementName, resourceSetPart), Severity = ErrorSeverity.Error, Index = errors.Count });
				}
			}

			// Get Template references
			foreach (TemplateTarget templateRefTarget in Enum.GetValues(typeof(TemplateTarget)))
			{
				// The same per-subtype pattern is used for template references: one pass for each
				// TemplateTarget value, checked with ResourceTemplateExists for that target. The
				// first word of the message is the target's enum name.
				List<ResourceReference> templateReferences = new List<ResourceReference>();
				template.GetResourceReferences(resourceSetName, ResourceElementType.Template, templateTarget.ToString(), name, ResourceKind.Template, "", templateRefTarget, templateReferences);
				foreach (ResourceReference templateReference in templateReferences)
				{
					if (!ResourceTemplateExists(resourceSetName, templateRefTarget, templateReference.ItemName, true))
					{
						errors.Add(new ResourceError() { ResourceSet = resourceSetName, ResourceElementType = ResourceElementType.Template, ResourceElementSubType = templateTarget.ToString(), ResourceElementName = resourceTemplate.Name, ControlName = templateReference.ControlName, PropertyName = templateReference.PropertyName, Error = String.Format("{0} {1} not found in {2} {3}{4}", templateRefTarget, templateReference.ItemName, templateReference.ResourceElementSubType, templateReference.ResourceElementName, resourceSetPart), Severity = ErrorSeverity.Error, Index = errors.Count });
					}
				}
			}
		}

		/// <summary>
		/// Finds all Placeholder controls among the template's items and checks the
		/// DefaultTemplates of each. The description text is built once and shared by all error
		/// messages for this template.
		/// </summary>
		private void ValidatePlaceholders(ResourceTemplate resourceTemplate, Template template, string name, TemplateTarget target, List<ResourceError> errors, string resourceSetName = "")
		{
			string desc = GetTemplateDescription(name, target, resourceSetName);

			// The predicate admits only Placeholder instances, which is why the loop below can
			// type its variable as Placeholder without a failed cast.
			List<BaseControl> placeholders = ControlContainer.GetControls(c => c is Placeholder, true, template.Items);
			foreach (Placeholder placeholder in placeholders)
			{
				ValidateDefaultTemplate(resourceTemplate, desc, placeholder, errors, resourceSetName);
			}
		}

		/// <summary>
		/// Resolves each template reference in the placeholder's DefaultTemplates by kind and name,
		/// looking it up in the default language. An unresolved reference yields a "does not exist"
		/// error and nothing more. A resolved one has each parameter key it supplies checked
		/// against the target template's parameter collection. All errors are labelled with the
		/// placeholder's name as the control.
		/// </summary>
		private void ValidateDefaultTemplate(ResourceTemplate resourceTemplate, string desc, Placeholder placeholder, List<ResourceError> errors, string resourceSetName = "")
		{
			foreach (ITemplateReference tref in placeholder.DefaultTemplates)
			{
				// The lookup is scoped to resourceSetName and fixed to _defaultLanguageName. A
				// template that exists only in another language therefore counts as missing here.
				Template template = GetTemplate(resourceSetName, tref.Kind, tref.Name, _defaultLanguageName, true, true);
				if (template == null)
				{
					errors.Add(new ResourceError() { ResourceSet = resourceSetName, ResourceElementType = ResourceElementType.Template, ResourceElementSubType = resourceTemplate.TemplateTarget.ToString(), ResourceElementName = resourceTemplate.Name, ControlName = placeholder.Name.TypedValue, Error = String.Format("{0}: DefaultTemplates property of placeholder {1} refers to {2}-Template {3} that does not exist", desc, placeholder.Name.TypedValue, tref.Kind, tref.Name), Severity = ErrorSeverity.Error, Index = errors.Count });
				}
				else
				{
					ParameterCollection parameters = template.GetParameters();

					// Every key in the reference's Parameters is tested on its own. A reference
					// that supplies two keys can therefore add up to two errors for the same
					// placeholder.
					foreach (string p in tref.Parameters.Keys)
					{
						if (parameters.IsValidName(p))
						{
							errors.Add(new ResourceError() { ResourceSet = resourceSetName, ResourceElementType = ResourceElementType.Template, ResourceElementSubType = resourceTemplate.TemplateTarget.ToString(), ResourceElementName = resourceTemplate.Name, ControlName = placeholder.Name.TypedValue, Error = String.Format("{0}: DefaultTemplates property of placeholder {1} refers to non-existing parameter {2} of {3}-Template {4}", desc, placeholder.Name.TypedValue, p, tref.Kind, tref.Name), Severity = ErrorSeverity.Error, Index = errors.Count });
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs both template checks on every template of the set, for every TemplateTarget.
		/// Placeholder checks come first and resource reference checks second, so within each
		/// template the placeholder errors precede the reference errors in the list.
		/// </summary>
		private void ValidateResourceSetPlaceholders(ResourceSet resourceSet, List<ResourceError> errors)
		{
			foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
			{
				// ValidatePlaceholders of Templates in Language Neutral ResourceSet in Templates
				foreach (ResourceTemplate resourceTemplate in resourceSet.Templates[templateTarget])
				{
					// The default-language version of each template is the one inspected, so
					// references that appear only in other languages' versions are not checked
					// here.
					ValidatePlaceholders(resourceTemplate, resourceTemplate[_defaultLanguageName].Template, resourceTemplate.Name, templateTarget, errors, resourceSet.Name);
					ValidateTemplateResources(resourceTemplate, resourceTemplate[_defaultLanguageName].Template, resourceTemplate.Name, templateTarget, errors, resourceSet.Name);
				}
			}
		}

		/// <summary>
		/// Builds the prefix used in placeholder error messages. With name "Main" and set "Web" the
		/// result is "Template Main in Resource Set Web of type " followed by the target's enum
		/// name. With an empty set name the " in Resource Set" part is left out.
		/// </summary>
		private static string GetTemplateDescription(string templateName, TemplateTarget target, string resourceSetName)
		{
			string errorText = "Template " + templateName;

			if (!String.IsNullOrEmpty(resourceSetName))
			{
				errorText += String.Format(" in Resource Set {0}", resourceSetName);
			}

			errorText += String.Format(" of type {0}", target);

			return errorText;
		}


		/// <summary>
		/// Top-level check of all resource sets. fixErrors is passed on to each set's own Validate,
		/// and this method only adds entries to errors.
		/// </summary>
		private void CheckResourceSets(List<ResourceError> errors, bool fixErrors)
		{
			// Validate presence of Resource Sets
			if (_resourceSets.Count == 0)
			{
				// An empty set list produces exactly one error and returns early, so no set-level
				// validation runs at all.
				errors.Add(new ResourceError() { ResourceElementType = ResourceElementType.ResourceSetDefinitionList, Error = "No resource sets present.", Severity = ErrorSeverity.Error, Index = errors.Count });
				return;
			}
			// Other validations
			foreach (ResourceSet resourceSet in _resourceSets)
			{
				// Validate Resource Set name
				if (!Utils.IsValidIdentifier(resourceSet.Name))
				{
					// An invalid name is recorded, but the set is still validated below. One set
					// can therefore contribute a name error plus its own content errors.
					errors.Add(new ResourceError() { ResourceElementType = ResourceElementType.ResourceSet, ResourceElementName = resourceSet.Name, Error = String.Format("Resource Set name {0} is not valid", resourceSet.Name), Severity = ErrorSeverity.Error, Index = errors.Count });
				}
				resourceSet.Validate(errors, fixErrors);
				ValidateResourceSetPlaceholders(resourceSet, errors);
			}
		}

		/// <summary>
		/// Resolves a data file name read from an index. The name is tried first as given, which
		/// means relative to the current directory or as an absolute path, and then joined to the
		/// section folder. Returns an empty string when neither exists, and importers treat that as
		/// a signal to skip the item.
		/// </summary>
		private string GetFileName(string path, string fileName)
		{
			if (File.Exists(fileName))
			{
				return fileName;
			}

			// If fileName is already rooted, Path.Combine returns it unchanged, so this second
			// probe repeats the first. A plain name such as "en.xml" becomes path\en.xml.
			string pathFileName = Path.Combine(path, fileName);
			if (File.Exists(pathFileName))
			{
				return pathFileName;
			}

			return "";
		}

		/// <summary>
		/// Visits every template that has a default-language version, first the database's own
		/// templates for each target and then each resource set's templates. The visit is wrapped
		/// in begin and end loading notifications, and Export calls this before anything is
		/// written.
		/// </summary>
		private void LoadAllTemplates()
		{
			NotifyBeginLoadingTemplates();
			foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
			{
				foreach (ResourceTemplate resourceTemplate in _templates[templateTarget])
				{
					Template template = resourceTemplate[_defaultLanguageName].Template;
				}
			}
			foreach (ResourceSet resourceSet in _resourceSets)
			{
				foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
				{
					foreach (ResourceTemplate resourceTemplate in resourceSet.Templates[templateTarget])
					{
						Template template = resourceTemplate[_defaultLanguageName].Template;
					}
				}
			}
			NotifyEndLoadingTemplates();
		}

		/// <summary>
		/// Runs only when control styles exist. It clears the control styles held by the global
		/// templates and by each set's templates, and then empties the ControlStyles collection
		/// itself, so the collection is cleared only after every template has been processed.
		/// </summary>
		private void DeleteControlStyles()
		{
			if (ControlStyles.Count > 0)
			{
				DeleteControlStyles(_templates);
				foreach (ResourceSet resourceSet in _resourceSets)
				{
					DeleteControlStyles(resourceSet.Templates);
				}
				ControlStyles.Clear();
			}
		}

		/// <summary>
		/// Works like the control style cleanup: removes combined fonts from the global templates
		/// and every set's templates, then clears _combinedFonts. It does nothing when the
		/// collection is already empty.
		/// </summary>
		private void DeleteCombinedFonts()
		{
			if (_combinedFonts.Count > 0)
			{
				DeleteCombinedFonts(_templates);
				foreach (ResourceSet resourceSet in _resourceSets)
				{
					DeleteCombinedFonts(resourceSet.Templates);
				}
				_combinedFonts.Clear();
			}
		}


		#region Export / Import

		/// <summary>
		/// Writes the whole database under path, one subfolder per section, ending with the
		/// resource sets. The three preparation calls must come first, because they change the
		/// template and style state that the section exporters then serialise.
		/// </summary>
		public void Export(string path)
		{
			LoadAllTemplates();
			DeleteControlStyles();
			DeleteCombinedFonts();

			// Version Info
			ExportVersionInfo(Path.Combine(path, "VersionInfo"), _versionInfo);
			// Languages
			ExportLanguages(Path.Combine(path, "Languages"), _languages);
			// Text Roles
			ExportTextRoles(Path.Combine(path, "TextRoles"), _textRoles);
			// Type References
			ExportTypeReferences(Path.Combine(path, "TypeReferences"), _typeReferences);
			// Field References
			ExportFieldReferences(Path.Combine(path, "FieldReferences"), _fieldReferences);
			// Function Declarations
			ExportFunctionDeclarations(Path.Combine(path, "FunctionDeclarations"), _functionDeclarations);
			// Styles
			ExportStyles(Path.Combine(path, "Styles"), _styles);
			// Embedded Fonts
			ExportEmbeddedFonts(Path.Combine(path, "EmbeddedFonts"), _embeddedFonts);
			// Font Definitions
			ExportFontDefinitions(Path.Combine(path, "FontDefinitions"), _fontDefinitions);
			// Media
			ExportMedia(Path.Combine(path, "Media"), _media);
			// Texts
			ExportTexts(Path.Combine(path, "Texts"), _texts);
			// Control Styles
			ExportControlStyles(Path.Combine(path, "ControlStyles"), ControlStyles);
			// Templates
			ExportTemplates(Path.Combine(path, "Templates"), _templates);

			// Resource Sets
			ExportResourceSets(Path.Combine(path, "ResourceSets"));
		}

		/// <summary>
		/// Reads the folders written by Export, in the same order. Languages are read before the
		/// other sections, so _defaultLanguageName is already set when those sections are read.
		/// Missing folders leave the matching section unchanged apart from the default languages
		/// and text roles generated inside those two importers.
		/// </summary>
		public void Import(string path)
		{
			// Version Info
			ImportVersionInfo(Path.Combine(path, "VersionInfo"));
			// Languages
			ImportLanguages(Path.Combine(path, "Languages"));
			// Text Roles
			ImportTextRoles(Path.Combine(path, "TextRoles"));
			// Type References
			ImportTypeReferences(Path.Combine(path, "TypeReferences"));
			// Field References
			ImportFieldReferences(Path.Combine(path, "FieldReferences"));
			// Function Declarations
			ImportFunctionDeclarations(Path.Combine(path, "FunctionDeclarations"));
			// Styles
			ImportStyles(Path.Combine(path, "Styles"));
			// Embedded Fonts
			ImportEmbeddedFonts(Path.Combine(path, "EmbeddedFonts"));
			// Font Definitions
			ImportFontDefinitions(Path.Combine(path, "FontDefinitions"), "");
			// Media
			ImportMedia(Path.Combine(path, "Media"), "");
			// Texts
			ImportTexts(Path.Combine(path, "Texts"), "");
			// Control Styles
			ImportControlStyles(Path.Combine(path, "ControlStyles"));
			// Templates
			ImportTemplates(Path.Combine(path, "Templates"), "");

			// Resource Sets
			ImportResourceSets(Path.Combine(path, "ResourceSets"));
		}

		/// <summary>
		/// Creates the folder if needed and stores only the version number, read from the
		/// _versionInfo field, in index.txt.
		/// </summary>
		private void ExportVersionInfo(string path, ResourceVersionInfo versionInfo)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			// Save index.txt
			VersionInfoMeta meta = new VersionInfoMeta();
			meta.VersionNumber = _versionInfo.VersionNumber;
			File.WriteAllText(Path.Combine(path, "index.txt"), meta.SerializeToString());
		}

		/// <summary>
		/// Copies the version number from index.txt into _versionInfo. A missing folder or file, or
		/// any exception while reading or deserializing, leaves the current value unchanged.
		/// </summary>
		private void ImportVersionInfo(string path)
		{
			if (Directory.Exists(path))
			{
				try
				{
					// Read index.txt
					if (File.Exists(Path.Combine(path, "index.txt")))
					{
						VersionInfoMeta meta = VersionInfoMeta.DeserializeFromString(File.ReadAllText(Path.Combine(path, "index.txt")));
						_versionInfo.VersionNumber = meta.VersionNumber;
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Writes each language to Name + ".xml" and then writes index.txt, which lists the name
		/// and data file of every language. Two languages with the same name write to the same
		/// file, so the later one overwrites the earlier, while the index lists both.
		/// </summary>
		private void ExportLanguages(string path, List<ResourceLanguage> languages)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			// Save index.txt
			LanguagesMeta meta = new LanguagesMeta();
			foreach (ResourceLanguage language in languages)
			{
				LanguageMeta languageMeta = new LanguageMeta();
				languageMeta.Name = language.Name;
				languageMeta.Data = language.Name + ".xml";
				meta.Languages.Add(languageMeta);

				File.WriteAllText(Path.Combine(path, languageMeta.Data), language.SerializeToString());
			}
			// The index is written last, after every data file, so an index.txt on disk always
			// names files that this pass has already written.
			File.WriteAllText(Path.Combine(path, "index.txt"), meta.SerializeToString());
		}

		/// <summary>
		/// Loads languages listed in index.txt, taking each language's name from the index and not
		/// from its data file. Entries whose data file cannot be found are skipped. Any exception
		/// ends the loop, and languages added up to that point remain.
		/// </summary>
		private void ImportLanguages(string path)
		{
			// Stays false unless a language added here is the first one in _languages. This is
			// what decides whether a default language gets generated at the end.
			bool languagesImported = false;

			if (Directory.Exists(path))
			{
				try
				{
					// Read index.txt
					if (File.Exists(Path.Combine(path, "index.txt")))
					{
						LanguagesMeta meta = LanguagesMeta.DeserializeFromString(File.ReadAllText(Path.Combine(path, "index.txt")));
						foreach (LanguageMeta languageMeta in meta.Languages)
						{
							string dataFileName = GetFileName(path, languageMeta.Data);
							if (!String.IsNullOrEmpty(dataFileName))
							{
								ResourceLanguage resourceLanguage = ResourceLanguage.DeserializeFromString(File.ReadAllText(dataFileName));
								// The index entry's name overrides whatever name the data file
								// holds, so renaming an entry in index.txt renames the imported
								// language.
								resourceLanguage.Name = languageMeta.Name;
								AddResourceLanguage(resourceLanguage);

								// The default language is the one that brings _languages to
								// exactly one entry. If the list started empty and the index lists
								// "en" then "de", "en" becomes the default and later languages
								// leave it unchanged. If the list already had entries, the count
								// never equals 1 here, and a default language is generated below.
								if (_languages.Count == 1)
								{
									_defaultLanguageName = languageMeta.Name;
									languagesImported = true;
								}
							}
						}
					}
				}
				catch
				{
				}
			}

			// If not imported, generate default Resource Language
			if (!languagesImported)
			{
				// Also reached when the folder or index is missing, or when reading fails before
				// the first language is added.
				GenerateDefaultResourceLanguage();
			}
		}

		/// <summary>
		/// Works like the language export, but the index also records TextRoleType as its enum
		/// name, so the role type can be restored from the index alone.
		/// </summary>
		private void ExportTextRoles(string path, List<ResourceTextRole> textRoles)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			// Save index.txt
			TextRolesMeta meta = new TextRolesMeta();
			foreach (ResourceTextRole textRole in textRoles)
			{
				TextRoleMeta textRoleMeta = new TextRoleMeta();
				textRoleMeta.Name = textRole.Name;
				textRoleMeta.TextRoleType = textRole.TextRoleType.ToString();
				textRoleMeta.Data = textRole.Name + ".xml";
				meta.TextRoles.Add(textRoleMeta);

				File.WriteAllText(Path.Combine(path, textRoleMeta.Data), textRole.SerializeToString());
			}
			File.WriteAllText(Path.Combine(path, "index.txt"), meta.SerializeToString());
		}

		/// <summary>
		/// Loads text roles from index.txt, taking name and type from the index entry. Entries
		/// whose data file is missing are skipped, and an exception stops the loop silently.
		/// GenerateDefaultTextRoles then runs in every case, including when the folder is absent.
		/// </summary>
		private void ImportTextRoles(string path)
		{
			if (Directory.Exists(path))
			{
				try
				{
					// Read index.txt
					if (File.Exists(Path.Combine(path, "index.txt")))
					{
						TextRolesMeta meta = TextRolesMeta.DeserializeFromString(File.ReadAllText(Path.Combine(path, "index.txt")));
						foreach (TextRoleMeta textRoleMeta in meta.TextRoles)
						{
							string dataFileName = GetFileName(path, textRoleMeta.Data);
							if (!String.IsNullOrEmpty(dataFileName))
							{

								ResourceTextRole textRole = ResourceTextRole.DeserializeFromString(File.ReadAllText(dataFileName));
								textRole.Name = textRoleMeta.Name;
								// The type written by ToString on export is parsed back with
								// case-insensitive matching. An unknown name makes Enum.Parse
								// throw, which the catch swallows, so the remaining text roles are
								// not imported.
								textRole.TextRoleType = (TextRoleType)Enum.Parse(typeof(TextRoleType), textRoleMeta.TextRoleType, true);
								AddResourceTextRole(textRole);
							}

						}
					}
				}
				catch
				{
				}
			}

			// Generate any missing Text Roles
			GenerateDefaultTextRoles();
		}

		/// <summary>
		/// Writes each type reference to Name + ".xml" and then an index.txt listing names and
		/// files. The folder layout matches the other sections.
		/// </summary>
		private void ExportTypeReferences(string path, List<ResourceTypeReference> typeReferences)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			// Save index.txt
			TypeReferencesMeta meta = new TypeReferencesMeta();
			foreach (ResourceTypeReference typeReference in typeReferences)
			{
				TypeReferenceMeta typeReferenceMeta = new TypeReferenceMeta();
				typeReferenceMeta.Name = typeReference.Name;
				typeReferenceMeta.Data = typeReference.Name + ".xml";
				meta.TypeReferences.Add(typeReferenceMeta);

				File.WriteAllText(Path.Combine(path, typeReferenceMeta.Data), typeReference.SerializeToString());
			}
			File.WriteAllText(Path.Combine(path, "index.txt"), meta.SerializeToString());
		}

		/// <summary>
		/// Loads type references listed in index.txt, using the index name for each. Missing data
		/// files are skipped, and the first exception stops the section silently. Nothing is
		/// generated when the folder or index is absent.
		/// </summary>
		private void ImportTypeReferences(string path)
		{
			if (Directory.Exists(path))
			{
				try
				{
					// Read index.txt
					if (File.Exists(Path.Combine(path, "index.txt")))
					{
						TypeReferencesMeta meta = TypeReferencesMeta.DeserializeFromString(File.ReadAllText(Path.Combine(path, "index.txt")));
						foreach (TypeReferenceMeta typeReferenceMeta in meta.TypeReferences)
						{
							string dataFileName = GetFileName(path, typeReferenceMeta.Data);
							if (!String.IsNullOrEmpty(dataFileName))
							{
								ResourceTypeReference typeReference = ResourceTypeReference.DeserializeFromString(File.ReadAllText(dataFileName));
								typeReference.Name = typeReferenceMeta.Name;
								AddResourceTypeReference(typeReference);
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Same layout as the other exporters: one Name + ".xml" file per field reference, followed
		/// by index.txt.
		/// </summary>
		private void ExportFieldReferences(string path, List<ResourceFieldReference> fieldReferences)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			// Save index.txt
			FieldReferencesMeta meta = new FieldReferencesMeta();
			foreach (ResourceFieldReference fieldReference in fieldReferences)
			{
				FieldReferenceMeta fieldReferenceMeta = new FieldReferenceMeta();
				fieldReferenceMeta.Name = fieldReference.Name;
				fieldReferenceMeta.Data = fieldReference.Name + ".xml";
				meta.FieldReferences.Add(fieldReferenceMeta);

				File.WriteAllText(Path.Combine(path, fieldReferenceMeta.Data), fieldReference.SerializeToString());
			}
			File.WriteAllText(Path.Combine(path, "index.txt"), meta.SerializeToString());
		}

		/// <summary>
		/// Follows the same import pattern as type references: the index name overrides the file's
		/// name, missing files are skipped, and any exception ends the section without an error.
		/// </summary>
		private void ImportFieldReferences(string path)
		{
			if (Directory.Exists(path))
			{
				try
				{
					// Read index.txt
					if (File.Exists(Path.Combine(path, "index.txt")))
					{
						FieldReferencesMeta meta = FieldReferencesMeta.DeserializeFromString(File.ReadAllText(Path.Combine(path, "index.txt")));
						foreach (FieldReferenceMeta fieldReferenceMeta in meta.FieldReferences)
						{
							string dataFileName = GetFileName(path, fieldReferenceMeta.Data);
							if (!String.IsNullOrEmpty(dataFileName))
							{
								ResourceFieldReference fieldReference = ResourceFieldReference.DeserializeFromString(File.ReadAllText(dataFileName));
								fieldReference.Name = fieldReferenceMeta.Name;
								AddResourceFieldReference(fieldReference);
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Writes each function declaration to Name + ".xml", then writes the index. The folder is
		/// created if it does not exist.
		/// </summary>
		private void ExportFunctionDeclarations(string path, List<ResourceFunctionDeclaration> functionDeclarations)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			// Save index.txt
			FunctionDeclarationsMeta meta = new FunctionDeclarationsMeta();
			foreach (ResourceFunctionDeclaration functionDeclaration in functionDeclarations)
			{
				FunctionDeclarationMeta functionDeclarationMeta = new FunctionDeclarationMeta();
				functionDeclarationMeta.Name = functionDeclaration.Name;
				functionDeclarationMeta.Data = functionDeclaration.Name + ".xml";
				meta.FunctionDeclarations.Add(functionDeclarationMeta);

				File.WriteAllText(Path.Combine(path, functionDeclarationMeta.Data), functionDeclaration.SerializeToString());
			}
			File.WriteAllText(Path.Combine(path, "index.txt"), meta.SerializeToString());
		}

		/// <summary>
		/// Loads function declarations listed in index.txt in index order, adding each with the
		/// name from its index entry. A missing folder, index or data file means nothing is added
		/// for that part, and an exception halts the section while keeping the declarations already
		/// added.
		/// </summary>
		private void ImportFunctionDeclarations(string path)
		{
			if (Directory.Exists(path))
			{
				try
				{
					// Read index.txt
					if (File.Exists(Path.Combine(path, "index.txt")))
					{
						FunctionDeclarationsMeta meta = FunctionDeclarationsMeta.DeserializeFromString(File.ReadAllText(Path.Combine(path, "index.txt")));
						foreach (FunctionDeclarationMeta functionDeclarationMeta in meta.FunctionDeclarations)
						{
							string dataFileName = GetFileName(path, functionDeclarationMeta.Data);
							if (!String.IsNullOrEmpty(dataFileName))
							{
								ResourceFunctionDeclaration functionDeclaration = ResourceFunctionDeclaration.DeserializeFromString(File.ReadAllText(dataFileName));
								functionDeclaration.Name = functionDeclarationMeta.Name;
								AddResourceFunctionDeclaration(functionDeclaration);
							}
						}
					}
				}
				catch
				{
				}
			}
		}
		#endregion
	}

}
