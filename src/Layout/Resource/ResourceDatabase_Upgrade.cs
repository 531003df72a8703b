/*
 * Upgrades this database by a three-way merge against an old and a new reference database, which
 * are both opened from files. For each kind of item there are two cases. An item missing from the
 * old reference is new and is cloned in if this database lacks it. An item present in the old
 * reference is replaced by the new one only when this database's copy still equals the old
 * reference copy, which keeps local edits. Language-bound items are renamed from the new
 * reference's default language to this one's. The version is then set to 31, duplicate or blank
 * control names in each template are made unique, and suppress buttons may be rewritten for older
 * versions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Resource
{
	public partial class ResourceDatabase
	{
		/// <summary>
		/// Runs only when both reference files exist; otherwise nothing changes, not even the
		/// version number.
		/// </summary>
		private void Upgrade(string oldReferenceDatabaseLocation, string newReferenceDatabaseLocation)
		{
			if (File.Exists(oldReferenceDatabaseLocation) && File.Exists(newReferenceDatabaseLocation))
			{
				var oldReferenceResourceDatabase = new ResourceDatabase(oldReferenceDatabaseLocation, false);
				var newReferenceResourceDatabase = new ResourceDatabase(newReferenceDatabaseLocation, false);

				// Languages are only ever added, never replaced, and only when new in the new
				// reference and absent here.
				foreach (var language in newReferenceResourceDatabase.Languages)
				{
					if (!oldReferenceResourceDatabase.ResourceLanguageExists(language.Name))
					{
						if (!this.ResourceLanguageExists(language.Name))
						{
							_languages.Add(language.Clone());
						}
					}
				}

				foreach (var newTextRole in newReferenceResourceDatabase.TextRoles)
				{
					if (!oldReferenceResourceDatabase.ResourceTextRoleExists(newTextRole.Name))
					{
						if (!this.ResourceTextRoleExists(newTextRole.Name))
						{
							_textRoles.Add(newTextRole.Clone());	
						}
					}
					else
					{
						// When the name exists in the old reference but not here, nothing is done,
						// so an item removed locally stays removed.
						var textRole = this.GetResourceTextRole(newTextRole.Name);
						if (textRole != null && textRole.Equals(oldReferenceResourceDatabase.GetResourceTextRole(newTextRole.Name)))
						{
							// Every entry with this name is replaced, matched by ordinal string
							// equality.
							for (int i = 0; i < _textRoles.Count; i++)
							{
								if (_textRoles[i].Name == newTextRole.Name)
								{
									_textRoles[i] = newTextRole.Clone();
								}
							}
						}
					}
				}

				foreach (var newTypeReference in newReferenceResourceDatabase.TypeReferences)
				{
					if (!oldReferenceResourceDatabase.ResourceTypeReferenceExists(newTypeReference.Name))
					{
						if (!this.ResourceTypeReferenceExists(newTypeReference.Name))
						{
							_typeReferences.Add(newTypeReference.Clone());	
						}
					}
					else
					{
						var typeReference = this.GetResourceTypeReference(newTypeReference.Name);
						if (typeReference != null && typeReference.Equals(oldReferenceResourceDatabase.GetResourceTypeReference(newTypeReference.Name)))
						{
							for (int i = 0; i < _typeReferences.Count; i++)
							{
								if (_typeReferences[i].Name == newTypeReference.Name)
								{
									_typeReferences[i] = newTypeReference.Clone();
								}
							}
						}
					}
				}

				foreach (var newFieldReference in newReferenceResourceDatabase.FieldReferences)
				{
					if (!oldReferenceResourceDatabase.ResourceFieldReferenceExists(newFieldReference.Name))
					{
						if (!this.ResourceFieldReferenceExists(newFieldReference.Name))
						{
							_fieldReferences.Add(newFieldReference.Clone());	
						}
					}
					else
					{
						var fieldReference = this.GetResourceFieldReference(newFieldReference.Name);
						if (fieldReference != null && fieldReference.Equals(oldReferenceResourceDatabase.GetResourceFieldReference(newFieldReference.Name)))
						{
							for (int i = 0; i < _fieldReferences.Count; i++)
							{
								if (_fieldReferences[i].Name == newFieldReference.Name)
								{
									_fieldReferences[i] = newFieldReference.Clone();
								}
							}
						}
					}
				}

				foreach (var newFunctionDeclaration in newReferenceResourceDatabase.FunctionDeclarations)
				{
					if (!oldReferenceResourceDatabase.ResourceFunctionDeclarationExists(newFunctionDeclaration.Name))
					{
						if (!this.ResourceFunctionDeclarationExists(newFunctionDeclaration.Name))
						{
							_functionDeclarations.Add(newFunctionDeclaration.Clone());	
						}
					}
					else
					{
						var functionDeclaration = this.GetResourceFunctionDeclaration(newFunctionDeclaration.Name);
						if (functionDeclaration != null && functionDeclaration.Equals(oldReferenceResourceDatabase.GetResourceFunctionDeclaration(newFunctionDeclaration.Name)))
						{
							for (int i = 0; i < _functionDeclarations.Count; i++)
							{
								if (_functionDeclarations[i].Name == newFunctionDeclaration.Name)
								{
									_functionDeclarations[i] = newFunctionDeclaration.Clone();
								}
							}
						}
					}
				}

				//New Styles
				foreach (var newStyleElement in newReferenceResourceDatabase.StyleElements)
				{
					// A style element unknown here is added, and each style present here takes the
					// new reference's default-language value for that element.
					if (!this.ResourceStyleElementExists(newStyleElement.Name))
					{
						this.AddResourceStyleElement(newStyleElement.Clone(), "");
						foreach (var newStyle in newReferenceResourceDatabase.Styles)
						{
							if (this.ResourceStyleExists(newStyle.Name))
							{
								this.GetResourceStyle(newStyle.Name)[_defaultLanguageName].Items[newStyleElement.Name] = newStyle[newReferenceResourceDatabase.DefaultLanguageName].Items[newStyleElement.Name];	
							}
						}
					}
					else
					{
						var styleElement = this.GetResourceStyleElement(newStyleElement.Name);
						// An existing element is updated only when the old reference also had it
						// and its type name is unchanged; otherwise local styles are left alone.
						if (oldReferenceResourceDatabase.ResourceStyleElementExists(newStyleElement.Name) && newStyleElement.TypeName.Equals(styleElement.TypeName))
						{
							foreach (var newStyle in newReferenceResourceDatabase.Styles)
							{
								if (oldReferenceResourceDatabase.ResourceStyleExists(newStyle.Name) && this.ResourceStyleExists(newStyle.Name))
								{
									var oldStyle = oldReferenceResourceDatabase.GetResourceStyle(newStyle.Name);
									var style = this.GetResourceStyle(newStyle.Name);
									// A style's value changes only if it still equals the old
									// reference's value, so a locally edited value survives.
									if (style[_defaultLanguageName].Items[newStyleElement.Name].Equals(oldStyle[oldReferenceResourceDatabase.DefaultLanguageName].Items[newStyleElement.Name]))
									{
										style[_defaultLanguageName].Items[newStyleElement.Name] = newStyle[newReferenceResourceDatabase.DefaultLanguageName].Items[newStyleElement.Name];
									}
								}				
							}
						}
					}
				}

				foreach (var newEmbeddedFont in newReferenceResourceDatabase.EmbeddedFonts)
				{
					if (!oldReferenceResourceDatabase.ResourceEmbeddedFontExists(newEmbeddedFont.Name))
					{
						if (!this.ResourceEmbeddedFontExists(newEmbeddedFont.Name))
						{
							_embeddedFonts.Add(newEmbeddedFont.Clone());
						}
					}
					else
					{
						var embeddedFont = this.GetResourceEmbeddedFont(newEmbeddedFont.Name);
						if (embeddedFont != null && embeddedFont.Equals(oldReferenceResourceDatabase.GetResourceEmbeddedFont(newEmbeddedFont.Name)))
						{
							for (int i = 0; i < _embeddedFonts.Count; i++)
							{
								if (_embeddedFonts[i].Name == newEmbeddedFont.Name)
								{
									_embeddedFonts[i] = newEmbeddedFont.Clone();
								}
							}
						}
					}
				}

				foreach (var newFontDefinition in newReferenceResourceDatabase.FontDefinitions)
				{
					// Database-level lookups pass an empty set name and true, while resource-set
					// lookups pass the set name and false.
					if (!oldReferenceResourceDatabase.ResourceFontDefinitionExists("", newFontDefinition.Name, true))
					{
						if (!this.ResourceFontDefinitionExists("", newFontDefinition.Name, true))
						{
							var fontDefinition = newFontDefinition.Clone();
							// A clone is renamed only when the two default language names differ,
							// ignoring case; it is wrapped in a one-item list to reuse the
							// list-based rename helper.
							if (!String.Equals(_defaultLanguageName, newReferenceResourceDatabase.DefaultLanguageName, StringComparison.OrdinalIgnoreCase))
							{
								var fontDefinitions = new List<ResourceFontDefinition>();
								fontDefinitions.Add(fontDefinition);
								RenameLanguageInFontDefinitions(fontDefinitions, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);	
							}
							_fontDefinitions.Add(fontDefinition);
						}
					}
					else
					{
						var fontDefinition = this.GetResourceFontDefinition("", newFontDefinition.Name, true);
						if (fontDefinition != null && fontDefinition.Equals(oldReferenceResourceDatabase.GetResourceFontDefinition("", newFontDefinition.Name, true)))
						{
							for (int i = 0; i < _fontDefinitions.Count; i++)
							{
								if (_fontDefinitions[i].Name == newFontDefinition.Name)
								{
									_fontDefinitions[i] = newFontDefinition.Clone();
								}
							}
						}
					}
				}

				// Media are merged per medium type with the same rule as other items, across every
				// MediumType value.
				foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
				{
					foreach (var newMedium in newReferenceResourceDatabase.Media[mediumType])
					{
						if (!oldReferenceResourceDatabase.ResourceMediumExists("", mediumType, newMedium.Name, true))
						{
							if (!this.ResourceMediumExists("", mediumType, newMedium.Name, true))
							{
								var medium = newMedium.Clone();
								if (!String.Equals(_defaultLanguageName, newReferenceResourceDatabase.DefaultLanguageName, StringComparison.OrdinalIgnoreCase))
								{
									var media = new Dictionary<MediumType, List<ResourceMedium>>();
									var list = new List<ResourceMedium>();
									list.Add(medium);
									media.Add(mediumType, list);
									RenameLanguageInMedia(media, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);	
								}
								_media[mediumType].Add(medium);
							}
						}
						else
						{
							var medium = this.GetResourceMedium("", mediumType, newMedium.Name, true);
							if (medium != null && medium.Equals(oldReferenceResourceDatabase.GetResourceMedium("", mediumType, newMedium.Name, true)))
							{
								for (int i = 0; i < _media[mediumType].Count; i++)
								{
									if (_media[mediumType][i].Name == newMedium.Name)
									{
										_media[mediumType][i] = newMedium.Clone();
									}
								}
							}
						}
					}
				}

				foreach (var newText in newReferenceResourceDatabase.Texts)
				{
					if (!oldReferenceResourceDatabase.ResourceTextExists("", newText.Name, true))
					{
						if (!this.ResourceTextExists("", newText.Name, true))
						{
							var text = newText.Clone();
							if (!String.Equals(_defaultLanguageName, newReferenceResourceDatabase.DefaultLanguageName, StringComparison.OrdinalIgnoreCase))
							{
								var texts = new List<ResourceText>();
								texts.Add(text);
								RenameLanguageInTexts(texts, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);
							}
							_texts.Add(text);
						}
					}
					else
					{
						var text = this.GetResourceText("", newText.Name, true);
						if (text != null && text.Equals(oldReferenceResourceDatabase.GetResourceText("", newText.Name, true)))
						{
							for (int i = 0; i < _texts.Count; i++)
							{
								if (_texts[i].Name == newText.Name)
								{
									_texts[i] = newText.Clone();
								}
							}
						}
					}
				}

				List<string> addedSuppressButtonTemplates = null;
				List<string> addedDefaultSuppressButtonTemplates = null;
				// The name lists exist only for databases below version 19. For newer versions
				// they stay null, so the suppress button pass later does nothing.
				if (_versionInfo.VersionNumber < 19)
				{
					addedSuppressButtonTemplates = new List<string>();
					addedDefaultSuppressButtonTemplates = new List<string>();
				}
				foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
				{
					var templates = newReferenceResourceDatabase.Templates[templateTarget];
					for (int i = 0; i < templates.Count; i++)
					{
						var newTemplate = templates[i];
						// Set when a template is added, or when one is replaced or moved in the
						// branch below; its name then joins the list for Header or Menu targets.
						bool suppressed = false;
						// An index below zero means the old reference has no template of this
						// name, so it is new.
						if (oldReferenceResourceDatabase.IndexOfResourceTemplate("", templateTarget, newTemplate.Name, true) < 0)
						{
							if (!this.ResourceTemplateExists("", templateTarget, newTemplate.Name, true))
							{
								var template = newTemplate.Clone();
								if (!String.Equals(_defaultLanguageName, newReferenceResourceDatabase.DefaultLanguageName, StringComparison.OrdinalIgnoreCase))
								{
									var al = new Dictionary<TemplateTarget, List<ResourceTemplate>>();
									var list = new List<ResourceTemplate>();
									list.Add(template);
									al.Add(templateTarget, list);
									RenameLanguageInTemplates(al, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);
								}
								_templates[templateTarget].Add(template);
								suppressed = true;
							}
						}
						else
						{
							var currentTemplate = this.GetResourceTemplate("", templateTarget, newTemplate.Name, true);
							if (currentTemplate != null)
							{
								bool upgradeArsToIlluminaTemplate = false;
								// For databases at version 27 or lower, only a Header template
								// named Header and a Currency template named Currency are flagged
								// for this special handling.
								if (!upgradeArsToIlluminaTemplate && _versionInfo.VersionNumber <= 27)
								{
									upgradeArsToIlluminaTemplate = ((templateTarget == TemplateTarget.Header && newTemplate.Name == "Header") || (templateTarget == TemplateTarget.Currency && newTemplate.Name == "Currency"));	
								}

								bool suppressChanged = false;
								if (currentTemplate.Equals(oldReferenceResourceDatabase.GetResourceTemplate("", templateTarget, newTemplate.Name, true)))
								{
									suppressChanged = true;
								}

								// Example for a flagged template where the list is [A, Header, B].
								// If it is unchanged, the old entry is removed and a new clone is
								// appended, giving [A, B, Header(new)]. If it was edited locally,
								// the current one is moved to the end instead, giving [A, B,
								// Header(local)].
								if (upgradeArsToIlluminaTemplate || suppressChanged)
								{
									var index = this.IndexOfResourceTemplate("", templateTarget, newTemplate.Name, true);
									if (index >= 0)
									{
										var templatesForTarget = _templates[templateTarget];
										if (upgradeArsToIlluminaTemplate)
										{
											if (suppressChanged)
											{
												templatesForTarget.RemoveAt(index);
												templatesForTarget.Add(newTemplate.Clone());
											}
											else
											{
												var current = templatesForTarget[index];
												templatesForTarget.RemoveAt(index);
												templatesForTarget.Add(current);
											}
										}
										else
										{
											// An unflagged, unchanged template is replaced where
											// it stands, keeping its position.
											templatesForTarget[index] = newTemplate.Clone();
										}
									}
									suppressed = true;
								}
							}
						}
						if (suppressed)
						{
							switch (templateTarget)
							{
								case TemplateTarget.Header:
									if (addedSuppressButtonTemplates != null)
									{
										addedSuppressButtonTemplates.Add(newTemplate.Name);
									}
									break;
								case TemplateTarget.Menu:
									if (addedDefaultSuppressButtonTemplates != null)
									{
										addedDefaultSuppressButtonTemplates.Add(newTemplate.Name);
									}
									break;
							}	
						}
					}
				}
				// Runs after every template target is merged, so each list holds all added or
				// replaced names.
				this.UpgradeSuppressButtonTemplates(TemplateTarget.Header, addedSuppressButtonTemplates);
				this.UpgradeSuppressButtonTemplates(TemplateTarget.Menu, addedDefaultSuppressButtonTemplates);

				//Merge resource sets
				foreach (var newResourceSet in newReferenceResourceDatabase.ResourceSets)
				{
					if (!oldReferenceResourceDatabase.ResourceSetExists(newResourceSet.Name))
					{
						// A set that exists in the old reference but not here is not brought back.
						if (!this.ResourceSetExists(newResourceSet.Name))
						{
							var resourceSet = newResourceSet.Clone();
							// A whole new set has its fonts, media, texts and templates renamed to
							// this database's default language before it is added.
							if (!String.Equals(_defaultLanguageName, newReferenceResourceDatabase.DefaultLanguageName, StringComparison.OrdinalIgnoreCase))
							{
								RenameLanguageInFontDefinitions(resourceSet.FontDefinitions, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);
								RenameLanguageInMedia(resourceSet.Media, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);
								RenameLanguageInTexts(resourceSet.Texts, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);
								RenameLanguageInTemplates(resourceSet.Templates, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);
							}

							_resourceSets.Add(resourceSet);	
						}
					}
					else
					{
						var resourceSet = this.GetResourceSet(newResourceSet.Name);
						if (resourceSet != null)
						{
							// An untouched set first takes everything from the new reference
							// through CopyTo. The per-item passes below then merge fonts, media,
							// texts and templates even for sets that were edited.
							if (resourceSet.Equals(oldReferenceResourceDatabase.GetResourceSet(newResourceSet.Name)))
							{
								newResourceSet.CopyTo(resourceSet);
							}

							foreach (var newFontDefinition in newResourceSet.FontDefinitions)
							{
								if (!oldReferenceResourceDatabase.ResourceFontDefinitionExists(newResourceSet.Name, newFontDefinition.Name, false))
								{
									if (!this.ResourceFontDefinitionExists(newResourceSet.Name, newFontDefinition.Name, false))
									{
										var fontDefinition = newFontDefinition.Clone();
										if (!String.Equals(_defaultLanguageName, newReferenceResourceDatabase.DefaultLanguageName, StringComparison.OrdinalIgnoreCase))
										{
											var fontDefinitions = new List<ResourceFontDefinition>();
											fontDefinitions.Add(fontDefinition);	
											RenameLanguageInFontDefinitions(fontDefinitions, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);
										}
										resourceSet.FontDefinitions.Add(fontDefinition);	
									}
								}
								else
								{
									var fontDefinition = this.GetResourceFontDefinition(newResourceSet.Name, newFontDefinition.Name, false);
									if (fontDefinition != null && fontDefinition.Equals(oldReferenceResourceDatabase.GetResourceFontDefinition(newResourceSet.Name, newFontDefinition.Name, false)))
									{
										for (int i = 0; i < resourceSet.FontDefinitions.Count; i++)
										{
											if (resourceSet.FontDefinitions[i].Name == newFontDefinition.Name)
											{
												resourceSet.FontDefinitions[i] = newFontDefinition.Clone();
											}	
										}
									}
								}
							}
							
							foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
							{
								foreach (var newMedium in newResourceSet.Media[mediumType])
								{
									if (!oldReferenceResourceDatabase.ResourceMediumExists(newResourceSet.Name, mediumType, newMedium.Name, false))
									{
										if (!this.ResourceMediumExists(newResourceSet.Name, mediumType, newMedium.Name, false))
										{
											var medium = newMedium.Clone();
											if (!String.Equals(_defaultLanguageName, newReferenceResourceDatabase.DefaultLanguageName, StringComparison.OrdinalIgnoreCase))
											{
												var media = new Dictionary<MediumType, List<ResourceMedium>>();
												var list = new List<ResourceMedium>();
												list.Add(medium);
												media.Add(mediumType, list);
												RenameLanguageInMedia(media, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);
											}
											resourceSet.Media[mediumType].Add(medium);
										}
									}
									else
									{
										var medium = this.GetResourceMedium(newResourceSet.Name, mediumType, newMedium.Name, false);
										if (medium != null && medium.Equals(oldReferenceResourceDatabase.GetResourceMedium(newResourceSet.Name, mediumType, newMedium.Name, false)))
										{
											for (int i = 0; i < resourceSet.Media[mediumType].Count; i++)
											{
												if (resourceSet.Media[mediumType][i].Name == newMedium.Name)
												{
													resourceSet.Media[mediumType][i] = newMedium.Clone();
												}
											}
										}
									}
								}
							}

							foreach (var newText in newResourceSet.Texts)
							{
								if (!oldReferenceResourceDatabase.ResourceTextExists(newResourceSet.Name, newText.Name, false))
								{
									if (!this.ResourceTextExists(newResourceSet.Name, newText.Name, false))
									{
										var text = newText.Clone();
										if (!String.Equals(_defaultLanguageName, newReferenceResourceDatabase.DefaultLanguageName, StringComparison.OrdinalIgnoreCase))
										{
											var texts = new List<ResourceText>();
											texts.Add(text);
											RenameLanguageInTexts(texts, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);
										}
										resourceSet.Texts.Add(text);
									}
								}
								else
								{
									var text = this.GetResourceText(newResourceSet.Name, newText.Name, false);
									if (text != null && text.Equals(oldReferenceResourceDatabase.GetResourceText(newResourceSet.Name, newText.Name, false)))
									{
										for (int i = 0; i < resourceSet.Texts.Count; i++)
										{
											if (resourceSet.Texts[i].Name == newText.Name)
											{
												resourceSet.Texts[i] = newText.Clone();
											}
										}
									}
								}
							}

							foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
							{
								foreach (var newTemplate in newResourceSet.Templates[templateTarget])
								{
									if (!oldReferenceResourceDatabase.ResourceTemplateExists(newResourceSet.Name, templateTarget, newTemplate.Name, false))
									{
										if (!this.ResourceTemplateExists(newResourceSet.Name, templateTarget, newTemplate.Name, false))
										{
											var template = newTemplate.Clone();
											if (!String.Equals(_defaultLanguageName, newReferenceResourceDatabase.DefaultLanguageName, StringComparison.OrdinalIgnoreCase))
											{
												var templates = new Dictionary<TemplateTarget, List<ResourceTemplate>>();
												var list = new List<ResourceTemplate>();
												list.Add(template);
												templates.Add(templateTarget, list);
												RenameLanguageInTemplates(templates, newReferenceResourceDatabase.DefaultLanguageName, _defaultLanguageName);
											}
											resourceSet.Templates[templateTarget].Add(template);
										}
									}
									else
									{
										var template = this.GetResourceTemplate(newResourceSet.Name, templateTarget, newTemplate.Name, false);
										if (template != null && template.Equals(oldReferenceResourceDatabase.GetResourceTemplate(newResourceSet.Name, templateTarget, newTemplate.Name, false)))
										{
											for (int i = 0; i < resourceSet.Templates[templateTarget].Count; i++)
											{
												if (resourceSet.Templates[templateTarget][i].Name == newTemplate.Name)
												{
													resourceSet.Templates[templateTarget][i] = newTemplate.Clone();
												}
											}
										}
									}
								}
							}
						}
					}
				}

				// Set only after all merging, so the version checks above still see the version
				// the database had before the upgrade.
				_versionInfo.VersionNumber = 31;	

				// The renaming pass is bracketed by these notifications, and every template is
				// visited between them.
				NotifyBeginLoadingTemplates();
				foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
				{
					foreach (var resourceTemplate in _templates[templateTarget])
					{
						// Only the default-language template is renamed; names must be unique
						// within one template, not across templates.
						var template = resourceTemplate[_defaultLanguageName].Template; 
						System.Collections.Generic.SortedSet<string> controlNames = new System.Collections.Generic.SortedSet<string>();

						foreach (var control in template.GetControls())
						{
							string controlName = control.Name.TypedValue;
							if (!string.IsNullOrEmpty(controlName))
							{
								// Example: names Label, Label and Label1 in that order. The second
								// becomes Label1, and the third then collides and becomes Label11.
								// Suffixes start at 1 and increase until the name is free.
								if (controlNames.Contains(controlName))
								{
									int i = 1;
									while (controlNames.Contains(controlName + i.ToString())) { i++; }
									control.Name.TypedValue = controlName + i.ToString();
									controlNames.Add(control.Name.TypedValue);
								}
								else
								{
									controlNames.Add(controlName);
								}
							}
							else // Blank controlName
							{
								// A blank name becomes the control's type name plus the first free
								// number starting at 1, for example TextBox1, then TextBox2.
								int i = 1;
								while (controlNames.Contains(control.GetType().Name + i.ToString())) { i++; }
								control.Name.TypedValue = control.GetType().Name + i.ToString();
								controlNames.Add(control.Name.TypedValue);
							}
						}
					}
				}
				// Resource-set templates are deduplicated in the same way, one template at a time.
				foreach (ResourceSet set in _resourceSets)
				{
					foreach (TemplateTarget templateTarget in Enum.GetValues(typeof(TemplateTarget)))
					{
						foreach (var resourceTemplate in set.Templates[templateTarget])
						{
							var template = resourceTemplate[_defaultLanguageName].Template; 
							System.Collections.Generic.SortedSet<string> controlNames = new System.Collections.Generic.SortedSet<string>();

							foreach (var control in template.GetControls())
							{
								string controlName = control.Name.TypedValue;
								if (!string.IsNullOrEmpty(controlName))
								{
									if (controlNames.Contains(controlName))
									{
										int i = 1;
										while (controlNames.Contains(controlName + i.ToString())) { i++; }
										control.Name.TypedValue = controlName + i.ToString();
										controlNames.Add(control.Name.TypedValue);
									}
									else
									{
										controlNames.Add(controlName);
									}
								}
								else // Blank controlName
								{
									int i = 1;
									while (controlNames.Contains(control.GetType().Name + i.ToString())) { i++; }
									control.Name.TypedValue = control.GetType().Name + i.ToString();
									controlNames.Add(control.Name.TypedValue);
								}
							}
						}
					}
				}
				NotifyEndLoadingTemplates();
			}
		}

		/// <summary>
		/// Applies to templates of the target that were neither added nor replaced in the merge.
		/// Their suppress buttons that are plainly Visible become conditional.
		/// </summary>
		private void UpgradeSuppressButtonTemplates(TemplateTarget target, List<string> upgradedTemplateNames)
		{
			// A null list means the database was at version 19 or above, so nothing is rewritten.
			if (upgradedTemplateNames != null)
			{
				var templates = this.Templates[target];
				// Skips the work when the list holds as many names as there are templates, because
				// every template was then upgraded.
				if (templates.Count > upgradedTemplateNames.Count)
				{
					foreach (var resourceTemplate in templates)
					{
						// Names are compared ignoring case.
						if (!upgradedTemplateNames.Contains(resourceTemplate.Name, StringComparer.OrdinalIgnoreCase))
						{
							// Each wrapper of the template is visited, so every entry is
							// rewritten, not only the default language.
							foreach (var wrapper in resourceTemplate.Values)
							{
								var template = wrapper.Template;
								var suppressButtonControls = ControlContainer.GetControls(c => c.Kind == ControlKind.SuppressButton, true, template.Items);
								bool changed = false;
								foreach (var control in suppressButtonControls)
								{
									// Only a simple Visible value is rewritten; conditional or
									// other values are left as they are.
									if (control.Visibility.HasSimpleValue && control.Visibility.TypedValue == Visibility.Visible)
									{
										// The expression shows the button only when the field's
										// errors are relevant and the first relevant error is of
										// kind Signal; otherwise it is collapsed.
										control.VisibilityProperty = "{Expression IF Field.Errors.IsRelevant AND Field.Errors.FirstRelevant.ErrorKind = Signal THEN 'Visible' ELSE 'Collapsed' ENDIF}";
										changed = true;
									}
								}

								if (changed)
								{
									// The edited template is assigned back to the wrapper only
									// when a control changed.
									wrapper.Template = template;
								}
							}
						}
					}
				}
			}
		}

	}
}
