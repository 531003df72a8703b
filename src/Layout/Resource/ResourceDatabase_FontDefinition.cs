/*
 * Builds resource databases from files and gives each distinct combined font a shared generated
 * name. The constructors open an existing file or create, save and locate a new one.
 * CalculateCombinedFontDefinitions first decides whether only the default language is in play,
 * then resets _combinedFonts. It walks database templates and then every resource set's templates
 * down to their controls. Along that walk, ProcessPropertyValue overlays custom fonts on a base
 * font and asks GetCombinedFontName for a name. That name is stored on the simple value.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Resource
{
	public partial class ResourceDatabase
	{
		/// <summary>
		/// Imports the file into a fresh database and upgrades it in place when CanUpgrade allows,
		/// so callers receive already upgraded content.
		/// </summary>
		public static ResourceDatabase ImportResourceDatabase(string path)
		{
			var database = new ResourceDatabase();
			database.Import(path);
			if (database.CanUpgrade)
			{
				database.Upgrade();
			}
			return database;
		}

		/// <summary>
		/// An existing file is opened without looking for changes. A missing one becomes an empty
		/// database that is saved to fileName at once and remembered as its location.
		/// </summary>
		public ResourceDatabase(string fileName)
		{
			if (File.Exists(fileName))
			{
				OpenResourceDatabase(fileName, false);
			}
			else
			{
				NewResourceDatabase();
				SaveToFile(fileName, true);
				_location = fileName;
			}
		}

		public ResourceDatabase(string fileName, bool findChanges)
		{
			if (File.Exists(fileName))
			{
				OpenResourceDatabase(fileName, findChanges);
			}
			else
			{
				NewResourceDatabase();
				SaveToFile(fileName, true);
				_location = fileName;
			}
		}

		/// <summary>
		/// True only when the file exists, its version info is readable and its number is below
		/// ResourceVersionInfo.CurrentVersion; otherwise false.
		/// </summary>
		public static bool NeedsUpgrade(string fileName)
		{
			if (File.Exists(fileName))
			{
				var currentInfo = ResourceDatabase.GetVersionInfo(fileName);
				if (currentInfo != null)
				{
					return currentInfo.VersionNumber < ResourceVersionInfo.CurrentVersion;
				}
			}
			return false;
		}

		private void CalculateCombinedFontDefinitions()
		{
			// Stays true unless a font definition, at database level or in any resource set, has
			// more than one entry. With no languages the scan is skipped and it stays true.
			bool onlyDefaultLanguage = true;
			if (this._languages.Count > 0)
			{
				foreach (var fontDefinition in this._fontDefinitions)
				{
					if (fontDefinition.Count > 1)
					{
						onlyDefaultLanguage = false;
						break;
					}
				}

				if (onlyDefaultLanguage)
				{
					foreach (var resourceSet in this._resourceSets)
					{
						if (onlyDefaultLanguage)
						{
							foreach (var fontDefinition in resourceSet.FontDefinitions)
							{
								if (fontDefinition.Count > 1)
								{
									onlyDefaultLanguage = false;
									break;
								}
							}	
						}
					}
				}
			}

			// Rebuilt on each call, so numbering restarts at Font0; the comparer decides which
			// definitions count as equal and share a name.
			_combinedFonts = new SortedDictionary<StyleableFontDefinition, string>(StyleableFontDefinitionComparer.Instance);
			foreach (var kvp in _templates)
			{
				CalculateCombinedFontDefinitions(kvp.Value, onlyDefaultLanguage);
			}

			foreach (var resourceSet in _resourceSets)
			{
				foreach (var kvp in resourceSet.Templates)
				{
					CalculateCombinedFontDefinitions(kvp.Value, onlyDefaultLanguage, resourceSet);
				}
			}
		}

		private void CalculateCombinedFontDefinitions(List<ResourceTemplate> templates, bool onlyDefaultLanguage, ResourceSet current = null)
		{
			foreach (var template in templates)
			{
				CalculateCombinedFontDefinitions(template, onlyDefaultLanguage, current);
			}
		}

		private void CalculateCombinedFontDefinitions(ResourceTemplate resourceTemplate, bool onlyDefaultLanguage, ResourceSet current)
		{
			foreach (var kvp in resourceTemplate)
			{
				CalculateCombinedFontDefinitions(kvp.Value.Template, onlyDefaultLanguage, current);
			}
		}

		private void CalculateCombinedFontDefinitions(Template template, bool onlyDefaultLanguage, ResourceSet current)
		{
			foreach (var control in template.GetControls())
			{
				CalculateCombinedFontDefinitions(control, onlyDefaultLanguage, current);
			}
		}

		private string GetCombinedFontName(StyleableFontDefinition styleableFontDefinition)
		{
			string fontName = "";
			// The first new definition gets Font0, the next Font1, and so on, since the count
			// grows only on new keys; a definition equal to a stored key reuses its name.
			if (!_combinedFonts.ContainsKey(styleableFontDefinition))
			{
				fontName = String.Format("Font{0}", _combinedFonts.Count);	
				_combinedFonts.Add(styleableFontDefinition, fontName);
			}
			else
			{
				fontName = _combinedFonts[styleableFontDefinition];	
			}

			return fontName;
		}

		private void ProcessPropertyValue(ResourceSet resourceSet, ResourceLanguage resourceLanguage, StyleableFontDefinition baseFontDefinition, PropertyValue customFontNamePropertyValue)
		{
			if (customFontNamePropertyValue is SimpleFontNamePropertyValue)
			{
				var value = customFontNamePropertyValue as SimpleFontNamePropertyValue;
				string fontDefinitionName = value.TypedValue;

				// The overlay goes onto a copy, so the same base stays intact for every branch of
				// a conditional value.
				var combinedFontDefinition = baseFontDefinition.Clone();
				var customFontDefinition = GetStyleableFontDefinition(resourceSet.Name, fontDefinitionName, resourceLanguage.Name, true, true);
				if (customFontDefinition != null)
				{
					ResourceDatabase.SuperImpose(combinedFontDefinition, customFontDefinition);
				}
				string combinedFontName = GetCombinedFontName(combinedFontDefinition);
				value.CombinedFontName = combinedFontName;
			}
			else
			{
				// Any non-simple value is handled as conditional; if the cast yields null, nothing
				// is done.
				ProcessConditionalPropertyValue(resourceSet, resourceLanguage, baseFontDefinition, customFontNamePropertyValue as ConditionalPropertyValue);
			}
		}

		private void ProcessConditionalPropertyValue(ResourceSet resourceSet, ResourceLanguage resourceLanguage, StyleableFontDefinition baseFontDefinition, ConditionalPropertyValue customFontNameConditionalPropertyValue)
		{
			if (customFontNameConditionalPropertyValue != null)
			{
				// Both branches are visited, so nested conditions of any depth get names on all
				// their simple leaves.
				ProcessPropertyValue(resourceSet, resourceLanguage, baseFontDefinition, customFontNameConditionalPropertyValue.ThenValue);
				ProcessPropertyValue(resourceSet, resourceLanguage, baseFontDefinition, customFontNameConditionalPropertyValue.ElseValue);
			}
		}
	}
}
