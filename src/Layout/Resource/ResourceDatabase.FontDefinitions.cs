/*
 * Manages the font definitions of the resource database: each ResourceFontDefinition maps language
 * names to StyleableFontDefinition objects and sits either in the database-level _fontDefinitions
 * list or in a ResourceSet's FontDefinitions. Lookups merge a set's definitions over the
 * database-level ones through GetResourceFontDefinitionsDictionary, which the name, list, lookup,
 * existence and styleable getters are built on. Renaming or deleting a definition cascades into
 * templates between NotifyBeginLoadingTemplates and NotifyEndLoadingTemplates. The private helpers
 * take a list of definitions and check, rename, delete or count what refers to languages, text
 * roles, style elements and embedded fonts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Resource.Import;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.Resource
{
    public partial class ResourceDatabase
    {
        /// <summary>
        /// Seeds the database level with a "Default" database font definition and one control font
        /// definition for each ControlKind that has a matching control class. Definitions already
        /// stored are kept; only the missing ones are created. AddStyleableFontDefinition does
        /// nothing when the language is not a resource language, so nothing is seeded unless
        /// _defaultLanguageName exists as a language.
        /// </summary>
        private void GenerateDefaultFontDefinitions()
        {
            // Default database font definition
            StyleableFontDefinition styleableDatabaseFontDefinition =
                GetStyleableFontDefinition("", "Default", _defaultLanguageName, false, false);
            // When missing, a fresh StyleableFontDefinition(true) is stored under the default
            // language with FontType.DatabaseFontDef; otherwise the stored object's six properties
            // get IsCurrentable set to false in place.
            if (styleableDatabaseFontDefinition == null)
                AddStyleableFontDefinition("", "Default", _defaultLanguageName, FontType.DatabaseFontDef,
                    new StyleableFontDefinition(true));
            else
            {
                // If a font definition was already there then unlock all its
                // properties for this language.
                styleableDatabaseFontDefinition.Family.IsCurrentable = false;
                styleableDatabaseFontDefinition.Size.IsCurrentable = false;
                styleableDatabaseFontDefinition.Bold.IsCurrentable = false;
                styleableDatabaseFontDefinition.Italic.IsCurrentable = false;
                styleableDatabaseFontDefinition.Underline.IsCurrentable = false;
                styleableDatabaseFontDefinition.Color.IsCurrentable = false;
            }
            // Default control font definitions
            foreach (string controlKindName in Enum.GetNames(typeof(ControlKind)))
            {
                // Load assembly
                Type ctrlType = typeof(PritaNor.Blaise.Layout.Controls.BaseControl).Assembly. // the controls are built into this assembly
                    GetType("PritaNor.Blaise.Layout.Controls." + controlKindName);
                // GetType returns null when a ControlKind name has no class of that name in the
                // controls namespace, so such kinds get no default definition.
                if (ctrlType != null)
                {
                    // Get the default font definition from the corresponding control type
                    if (!StyleableFontDefinitionExists("", controlKindName, _defaultLanguageName, false, false))
                    {
                        // GetMethod with only a name finds public methods; a control class without
                        // this method is skipped, and no definition is created for it.
                        System.Reflection.MethodInfo miGetDefaultControlStyleableFontDefinition =
                            ctrlType.GetMethod("GetDefaultControlStyleableFontDefinition");
                        if (miGetDefaultControlStyleableFontDefinition != null)
                        {
                            // Invoke with a null target and null arguments only works for a static
                            // method that takes no parameters; the returned object is cast, so it
                            // must be a StyleableFontDefinition.
                            StyleableFontDefinition styleableControlFontDefinition =
                                (StyleableFontDefinition)miGetDefaultControlStyleableFontDefinition.Invoke(null, null);
                            // Stored under the control kind name at database level with
                            // FontType.ControlFontDef, so later lookups by control kind name find
                            // it.
                            AddStyleableFontDefinition("", controlKindName, _defaultLanguageName, FontType.ControlFontDef,
                                styleableControlFontDefinition);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any definition in the list has an entry keyed by languageName;
        /// an empty list gives false.
        /// </summary>
        private bool LanguageIsUsedInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string languageName)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                if (resourceFontDefinition.ContainsKey(languageName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Moves each definition's entry from the old language key to the new one, keeping the same
        /// StyleableFontDefinition object; definitions without the old key are left alone.
        /// </summary>
        private void RenameLanguageInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string oldLanguageName, string newLanguageName)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                if (resourceFontDefinition.ContainsKey(oldLanguageName))
                {
                    StyleableFontDefinition styleableFontDefinition = resourceFontDefinition[oldLanguageName];
                    // Removing before adding moves the entry rather than leaving it under both
                    // keys.
                    resourceFontDefinition.Remove(oldLanguageName);
                    resourceFontDefinition.Add(newLanguageName, styleableFontDefinition);
                }
            }
        }

        /// <summary>
        /// Drops the entry for languageName from every definition in the list; the definitions
        /// themselves stay in the list even if this leaves them with no entries.
        /// </summary>
        private void DeleteLanguageInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string languageName)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                if (resourceFontDefinition.ContainsKey(languageName))
                    resourceFontDefinition.Remove(languageName);
            }
        }

        /// <summary>
        /// Text roles are matched only against definitions of FontType.TextFontDef, by name and
        /// without regard to case, so a control or database definition with the same name does not
        /// count.
        /// </summary>
        private bool TextRoleIsUsedInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string textRoleName)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                if (resourceFontDefinition.FontType == FontType.TextFontDef &&
                    resourceFontDefinition.Name.Equals(textRoleName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Renames every TextFontDef definition whose name matches, ignoring case; other font types
        /// are untouched and no template references are changed here.
        /// </summary>
        private void RenameTextRoleInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string oldTextRoleName, string newTextRoleName)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                if (resourceFontDefinition.FontType == FontType.TextFontDef &&
                    resourceFontDefinition.Name.Equals(oldTextRoleName, StringComparison.OrdinalIgnoreCase))
                    resourceFontDefinition.Name = newTextRoleName;
            }
        }

        /// <summary>
        /// Removes only the first TextFontDef definition whose name matches, ignoring case; an
        /// unmatched name leaves the list unchanged.
        /// </summary>
        private void DeleteTextRoleInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string textRoleName)
        {
            ResourceFontDefinition foundResourceFontDefinition = null;
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                if (resourceFontDefinition.FontType == FontType.TextFontDef &&
                    resourceFontDefinition.Name.Equals(textRoleName, StringComparison.OrdinalIgnoreCase))
                {
                    foundResourceFontDefinition = resourceFontDefinition;
                    // The loop stops before removing, because changing a List<T> while a foreach
                    // enumerates it makes the enumeration throw.
                    break;
                }
            }
            if (foundResourceFontDefinition != null)
                resourceFontDefinitions.Remove(foundResourceFontDefinition);
        }

        /// <summary>
        /// Looks through every language entry of every definition and asks each
        /// StyleableFontDefinition whether it refers to the named Style resource; the first hit
        /// returns true.
        /// </summary>
        private bool StyleElementIsUsedInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string styleElementName)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                foreach (StyleableFontDefinition styleableFontDefinition in resourceFontDefinition.Values)
                {
                    if (styleableFontDefinition.HasResource(ResourceKind.Style, styleElementName))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Passes the rename to each language entry of each definition, so style references are
        /// updated in every language at once.
        /// </summary>
        private void RenameStyleElementInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string oldStyleElementName, string newStyleElementName)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                foreach (StyleableFontDefinition styleableFontDefinition in resourceFontDefinition.Values)
                    styleableFontDefinition.RenameResource(ResourceKind.Style, oldStyleElementName, newStyleElementName);
            }
        }

        /// <summary>
        /// Passes the delete to each language entry of each definition; the definitions and their
        /// language entries themselves remain.
        /// </summary>
        private void DeleteStyleElementInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string styleElementName)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                foreach (StyleableFontDefinition styleableFontDefinition in resourceFontDefinition.Values)
                    styleableFontDefinition.DeleteResource(ResourceKind.Style, styleElementName);
            }
        }

        /// <summary>
        /// Sums the per-entry counts, so one style used by two languages of one definition counts
        /// twice. Example: entries reporting 1, 0 and 2 give 3.
        /// </summary>
        private int GetStyleElementReferenceCountInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string styleElementName)
        {
            int result = 0;
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                foreach (StyleableFontDefinition styleableFontDefinition in resourceFontDefinition.Values)
                    result += styleableFontDefinition.GetResourceReferenceCount(ResourceKind.Style, styleElementName);
            }
            return result;
        }

        /// <summary>
        /// Appends to the caller's result list rather than making a new one; each entry reports the
        /// set name, the FontDefinition element type, the font type as text and the definition
        /// name, for every language entry.
        /// </summary>
        private void GetStyleElementReferencesInFontDefinitions(string resourceSetName, List<ResourceFontDefinition> resourceFontDefinitions,
            string styleElementName, List<ResourceReference> result)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                foreach (StyleableFontDefinition styleableFontDefinition in resourceFontDefinition.Values)
                    styleableFontDefinition.GetResourceReferences(resourceSetName, ResourceElementType.FontDefinition,
                        resourceFontDefinition.FontType.ToString(), resourceFontDefinition.Name,
                        ResourceKind.Style, styleElementName, null, result);
            }
        }

        /// <summary>
        /// Works like the style element check but for ResourceKind.EmbeddedFont: any language entry
        /// of any definition referring to the named font returns true.
        /// </summary>
        private bool EmbeddedFontIsUsedInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string embeddedFontName)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                foreach (StyleableFontDefinition styleableFontDefinition in resourceFontDefinition.Values)
                {
                    if (styleableFontDefinition.HasResource(ResourceKind.EmbeddedFont, embeddedFontName))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Renames embedded font references in every language entry of every definition in the
        /// list.
        /// </summary>
        private void RenameEmbeddedFontInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string oldEmbeddedFontName, string newEmbeddedFontName)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                foreach (StyleableFontDefinition styleableFontDefinition in resourceFontDefinition.Values)
                    styleableFontDefinition.RenameResource(ResourceKind.EmbeddedFont, oldEmbeddedFontName, newEmbeddedFontName);
            }
        }

        /// <summary>
        /// Deletes embedded font references from every language entry; the definitions are kept.
        /// </summary>
        private void DeleteEmbeddedFontInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string embeddedFontName)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                foreach (StyleableFontDefinition styleableFontDefinition in resourceFontDefinition.Values)
                    styleableFontDefinition.DeleteResource(ResourceKind.EmbeddedFont, embeddedFontName);
            }
        }

        /// <summary>
        /// Sums embedded font references over all definitions and languages, counting each language
        /// entry separately.
        /// </summary>
        private int GetEmbeddedFontReferenceCountInFontDefinitions(List<ResourceFontDefinition> resourceFontDefinitions, string embeddedFontName)
        {
            int result = 0;
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                foreach (StyleableFontDefinition styleableFontDefinition in resourceFontDefinition.Values)
                    result += styleableFontDefinition.GetResourceReferenceCount(ResourceKind.EmbeddedFont, embeddedFontName);
            }
            return result;
        }

        /// <summary>
        /// Appends embedded font references to the caller's list, tagged with the set name, font
        /// type and definition name.
        /// </summary>
        private void GetEmbeddedFontReferencesInFontDefinitions(string resourceSetName, List<ResourceFontDefinition> resourceFontDefinitions,
            string embeddedFontName, List<ResourceReference> result)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                foreach (StyleableFontDefinition styleableFontDefinition in resourceFontDefinition.Values)
                    styleableFontDefinition.GetResourceReferences(resourceSetName, ResourceElementType.FontDefinition,
                        resourceFontDefinition.FontType.ToString(), resourceFontDefinition.Name,
                        ResourceKind.EmbeddedFont, embeddedFontName, null, result);
            }
        }

        /// <summary>
        /// Merges set-level over database-level definitions in a dictionary sorted and keyed by
        /// name without regard to case. Set definitions go in first, then database ones whose names
        /// are not yet present, so a set definition hides a database one of the same name. Example:
        /// set {Title}, database {title, Body} gives Body from the database and Title from the set.
        /// An unknown set name with includeDatabaseLevelFontDefinitions false gives an empty
        /// dictionary.
        /// </summary>
        public SortedDictionary<string, ResourceFontDefinition> GetResourceFontDefinitionsDictionary(string resourceSetName, bool includeDatabaseLevelFontDefinitions)
        {
            SortedDictionary<string, ResourceFontDefinition> result =
                new SortedDictionary<string, ResourceFontDefinition>(StringComparer.OrdinalIgnoreCase);
            // If a resource set was specified then look it up
            if (!string.IsNullOrEmpty(resourceSetName))
            {
                ResourceSet resourceSetNameItem = GetResourceSet(resourceSetName);
                // If resource set was found then process it
                if (resourceSetNameItem != null)
                {
                    // SortedDictionary.Add throws on a duplicate key, so names within one set must
                    // differ ignoring case; database-level duplicates are skipped by the
                    // ContainsKey check instead.
                    foreach (ResourceFontDefinition resourceFontDefinition in resourceSetNameItem.FontDefinitions)
                        result.Add(resourceFontDefinition.Name, resourceFontDefinition);
                }
            }
            // If no resource set was specified or database level font
            // definitions are to be included
            if (string.IsNullOrEmpty(resourceSetName) || includeDatabaseLevelFontDefinitions)
            {
                // Process database level resources
                foreach (ResourceFontDefinition resourceFontDefinition in _fontDefinitions)
                {
                    // Only add if not already there by overriding in the resource set
                    if (!result.ContainsKey(resourceFontDefinition.Name))
                        result.Add(resourceFontDefinition.Name, resourceFontDefinition);
                }
            }
            return result;
        }

        /// <summary>
        /// Same merge as the unfiltered overload, but the font type filter is applied at both
        /// levels before merging, so hiding only happens between definitions of the same type.
        /// Example: set has X as TextFontDef and database has X as ControlFontDef; asking for
        /// ControlFontDef returns the database X.
        /// </summary>
        public SortedDictionary<string, ResourceFontDefinition> GetResourceFontDefinitionsDictionary(string resourceSetName,
            bool includeDatabaseLevelFontDefinitions, FontType fontType)
        {
            SortedDictionary<string, ResourceFontDefinition> result =
                new SortedDictionary<string, ResourceFontDefinition>(StringComparer.OrdinalIgnoreCase);
            // If a resource set was specified then look it up
            if (!string.IsNullOrEmpty(resourceSetName))
            {
                ResourceSet resourceSetNameItem = GetResourceSet(resourceSetName);
                // If resource set was found then process it
                if (resourceSetNameItem != null)
                {
                    foreach (ResourceFontDefinition resourceFontDefinition in resourceSetNameItem.FontDefinitions)
                    {
                        if (resourceFontDefinition.FontType == fontType)
                            result.Add(resourceFontDefinition.Name, resourceFontDefinition);
                    }
                }
            }
            // If no resource set was specified or database level font
            // definitions are to be included
            if (string.IsNullOrEmpty(resourceSetName) || includeDatabaseLevelFontDefinitions)
            {
                // Process database level resources
                foreach (ResourceFontDefinition resourceFontDefinition in _fontDefinitions)
                {
                    // Type is checked before the name, so a set definition of another type never
                    // blocks a database definition of this type.
                    if (resourceFontDefinition.FontType == fontType)
                    {
                        // Only add if not already there by overriding in the resource set
                        if (!result.ContainsKey(resourceFontDefinition.Name))
                            result.Add(resourceFontDefinition.Name, resourceFontDefinition);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Names come back in the dictionary's sorted, case-insensitive order.
        /// </summary>
        public List<string> GetResourceFontDefinitionNames(string resourceSetName, bool includeDatabaseLevelFontDefinitions)
        {
            return GetResourceFontDefinitionsDictionary(resourceSetName,
                includeDatabaseLevelFontDefinitions).Keys.ToList();
        }

        public List<string> GetResourceFontDefinitionNames(string resourceSetName,
            bool includeDatabaseLevelFontDefinitions, FontType fontType)
        {
            return GetResourceFontDefinitionsDictionary(resourceSetName,
                includeDatabaseLevelFontDefinitions, fontType).Keys.ToList();
        }

        /// <summary>
        /// The list is in the same sorted name order as the merged dictionary.
        /// </summary>
        public List<ResourceFontDefinition> GetResourceFontDefinitions(string resourceSetName, bool includeDatabaseLevelFontDefinitions)
        {
            return GetResourceFontDefinitionsDictionary(resourceSetName,
                includeDatabaseLevelFontDefinitions).Values.ToList();
        }

        public List<ResourceFontDefinition> GetResourceFontDefinitions(string resourceSetName,
            bool includeDatabaseLevelFontDefinitions, FontType fontType)
        {
            return GetResourceFontDefinitionsDictionary(resourceSetName,
                includeDatabaseLevelFontDefinitions, fontType).Values.ToList();
        }

        /// <summary>
        /// Adds without checking for an existing name; callers look the name up first. When the
        /// named set does not exist the definition is silently dropped.
        /// </summary>
        private void AddResourceFontDefinition(string resourceSetName, ResourceFontDefinition resourceFontDefinition)
        {
            if (Utils.IsValidIdentifier(resourceFontDefinition.Name))
            {
                // If no resource set specified then add to the database level
                if (string.IsNullOrEmpty(resourceSetName))
                    _fontDefinitions.Add(resourceFontDefinition);
                else
                {
                    // Find resource set to add to
                    ResourceSet resourceSet = GetResourceSet(resourceSetName);
                    // If resource set was found then add to it
                    if (resourceSet != null)
                        resourceSet.FontDefinitions.Add(resourceFontDefinition);
                }
            }
            else
                throw new ArgumentException("Not a valid identifier", resourceFontDefinition.Name);
        }

        /// <summary>
        /// Deletes only a definition stored at the given level; with an empty set name that is the
        /// database level, since the merged dictionary then holds database definitions. Deleting a
        /// database definition also removes references from database templates and all sets'
        /// templates; deleting a set definition touches only that set's templates.
        /// </summary>
        public void DeleteResourceFontDefinition(string resourceSetName, string resourceFontDefinitionName)
        {
            // Passing false keeps a set-level delete from reaching a database definition of the
            // same name.
            ResourceFontDefinition resourceFontDefinition = GetResourceFontDefinition(resourceSetName, resourceFontDefinitionName, false);
            if (resourceFontDefinition != null)
            {
                // If no resource set specified then delete from the database level list
                if (string.IsNullOrEmpty(resourceSetName))
                {
                    // The definition is taken out of the list before the cascade, so the templates
                    // are updated after it is gone.
                    _fontDefinitions.Remove(resourceFontDefinition);

                    // Cascade deleting the resource to any referring resources
                    NotifyBeginLoadingTemplates();

                    DeleteFontDefinitionInTemplates(_templates, resourceFontDefinitionName);

                    // Search the referring resources in resource sets
                    foreach (ResourceSet resourceSet in _resourceSets)
                        DeleteFontDefinitionInTemplates(resourceSet.Templates, resourceFontDefinitionName);

                    NotifyEndLoadingTemplates();
                }
                else
                {
                    // Find resource set to delete from
                    ResourceSet resourceSet = GetResourceSet(resourceSetName);
                    // If resource set was found then delete from it
                    if (resourceSet != null)
                    {
                        // Set-level definitions can only be referred to by that set's templates,
                        // so the cascade stays within the set.
                        resourceSet.FontDefinitions.Remove(resourceFontDefinition);

                        // Cascade deleting the resource to any referring resources
                        NotifyBeginLoadingTemplates();

                        DeleteFontDefinitionInTemplates(resourceSet.Templates, resourceFontDefinitionName);

                        NotifyEndLoadingTemplates();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the whole merged list and scans it for a name match ignoring case, so each call
        /// costs a full merge; null when nothing matches.
        /// </summary>
        public ResourceFontDefinition GetResourceFontDefinition(string resourceSetName, string resourceFontDefinitionName,
            bool includeDatabaseLevelFontDefinitions)
        {
            foreach (ResourceFontDefinition resourceFontDefinition in
                GetResourceFontDefinitions(resourceSetName, includeDatabaseLevelFontDefinitions))
            {
                if (resourceFontDefinition.Name.Equals(resourceFontDefinitionName, StringComparison.OrdinalIgnoreCase))
                    return resourceFontDefinition;
            }
            return null;
        }

        /// <summary>
        /// True when the lookup above finds a definition under the same level rules.
        /// </summary>
        public bool ResourceFontDefinitionExists(string resourceSetName, string resourceFontDefinitionName,
            bool includeDatabaseLevelFontDefinitions)
        {
            return GetResourceFontDefinition(resourceSetName, resourceFontDefinitionName, includeDatabaseLevelFontDefinitions) != null;
        }

        /// <summary>
        /// Returns baseName when it is free. Otherwise it appends the lowest counter starting at 1
        /// that is not taken, checking names at both set and database level. Example: "Title" and
        /// "Title1" taken gives "Title2". Names are compared without regard to case. It throws
        /// for an invalid baseName.
        /// </summary>
        public string GetUniqueResourceFontDefinitionName(string resourceSetName, string baseName)
        {
            if (Utils.IsValidIdentifier(baseName))
            {
                int num = 1;
                List<string> names = GetResourceFontDefinitionNames(resourceSetName, true);
                // With an empty set name the names list holds only database-level names, so only
                // those are checked.
                if (names.Contains(baseName, StringComparer.OrdinalIgnoreCase))
                {
                    string text = baseName + string.Format("{0}", num);
                    while (names.Contains(text, StringComparer.OrdinalIgnoreCase))
                        text = baseName + string.Format("{0}", ++num);
                    return text;
                }
                return baseName;
            }
            else
                throw new ArgumentException("Not a valid identifier", baseName);
        }

        /// <summary>
        /// Returns false when the definition does not exist at the given level. For a database
        /// definition it searches database templates, then each set's templates, stopping at the
        /// first use; for a set definition only that set's templates are searched.
        /// </summary>
        public bool ResourceFontDefinitionIsUsed(string resourceSetName, string resourceFontDefinitionName)
        {
            if (GetResourceFontDefinition(resourceSetName, resourceFontDefinitionName, false) != null)
            {
                // Check if referenced by something else
                if (string.IsNullOrEmpty(resourceSetName))
                {
                    NotifyBeginLoadingTemplates();

                    // The finally block makes sure NotifyEndLoadingTemplates runs even on the
                    // early returns from inside the try, keeping the begin and end calls paired.
                    try
                    {
                        // Search for referring templates
                        if (FontDefinitionIsUsedInTemplates(_templates, resourceFontDefinitionName))
                            return true;

                        // Search for referring resources in resource sets
                        foreach (ResourceSet resourceSet in _resourceSets)
                        {
                            if (FontDefinitionIsUsedInTemplates(resourceSet.Templates, resourceFontDefinitionName))
                                return true;
                        }
                        return false;
                    }
                    finally
                    {
                        NotifyEndLoadingTemplates();
                    }
                }
                else
                {
                    // An unknown set name leaves the begin and end calls out and returns false.
                    ResourceSet resourceSet = GetResourceSet(resourceSetName);
                    // If resource set was found then check referring templates
                    if (resourceSet != null)
                    {
                        NotifyBeginLoadingTemplates();

                        try
                        {
                            // Search for referring templates
                            if (FontDefinitionIsUsedInTemplates(resourceSet.Templates, resourceFontDefinitionName))
                                return true;
                        }
                        finally
                        {
                            NotifyEndLoadingTemplates();
                        }
                    }
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Counts by the definition's name without checking that it exists. Database level sums the
        /// database templates and every set's templates; set level counts only that set's
        /// templates, and an unknown set gives 0.
        /// </summary>
        public int GetResourceFontDefinitionReferenceCount(string resourceSetName, ResourceFontDefinition resourceFontDefinition)
        {
            int result = 0;

            if (string.IsNullOrEmpty(resourceSetName))
            {
                NotifyBeginLoadingTemplates();

                // Search the referring templates
                result += GetFontDefinitionReferenceCountInTemplates(_templates, resourceFontDefinition.Name);

                // Search the referring resources in resource sets
                foreach (ResourceSet resourceSet in _resourceSets)
                    result += GetFontDefinitionReferenceCountInTemplates(resourceSet.Templates, resourceFontDefinition.Name);

                NotifyEndLoadingTemplates();
            }
            else
            {
                ResourceSet resourceSet = GetResourceSet(resourceSetName);
                if (resourceSet != null)
                {
                    NotifyBeginLoadingTemplates();

                    // Search the referring templates
                    result += GetFontDefinitionReferenceCountInTemplates(resourceSet.Templates, resourceFontDefinition.Name);

                    NotifyEndLoadingTemplates();
                }
            }

            return result;
        }

        /// <summary>
        /// Collects references in a new list: database templates first, tagged with an empty set
        /// name, then each set's templates tagged with the set's name, in _resourceSets order.
        /// </summary>
        public List<ResourceReference> GetResourceFontDefinitionReferences(string resourceSetName, ResourceFontDefinition resourceFontDefinition)
        {
            List<ResourceReference> result = new List<ResourceReference>();

            if (string.IsNullOrEmpty(resourceSetName))
            {
                NotifyBeginLoadingTemplates();

                // Search the referring templates
                GetFontDefinitionReferencesInTemplates("", _templates, resourceFontDefinition.Name, result);

                // Search the referring resources in resource sets
                foreach (ResourceSet resourceSet in _resourceSets)
                    GetFontDefinitionReferencesInTemplates(resourceSet.Name, resourceSet.Templates, resourceFontDefinition.Name, result);

                NotifyEndLoadingTemplates();
            }
            else
            {
                ResourceSet resourceSet = GetResourceSet(resourceSetName);
                if (resourceSet != null)
                {
                    NotifyBeginLoadingTemplates();

                    // Search the referring templates
                   GetFontDefinitionReferencesInTemplates(resourceSet.Name, resourceSet.Templates, resourceFontDefinition.Name, result);

                    NotifyEndLoadingTemplates();
                }
            }

            return result;
        }

        /// <summary>
        /// Renames a definition at the given level and redirects template references from the old
        /// name to the new one. A rename that only changes case is ignored altogether, and an old
        /// name not found at this level does nothing.
        /// </summary>
        public void RenameResourceFontDefinition(string resourceSetName, string oldResourceFontDefinitionName,
            string newResourceFontDefinitionName)
        {
            if (Utils.IsValidIdentifier(newResourceFontDefinitionName))
            {
                // The case-insensitive check makes "title" to "Title" a no-op, since names are
                // compared ignoring case everywhere else.
                if (!oldResourceFontDefinitionName.Equals(newResourceFontDefinitionName, StringComparison.OrdinalIgnoreCase))
                {
                    ResourceFontDefinition resourceFontDefinition =
                        GetResourceFontDefinition(resourceSetName, oldResourceFontDefinitionName, false);
                    if (resourceFontDefinition != null)
                    {
                        // An existing definition with the new name is deleted first, which also
                        // removes template references to it; if the rename ran first, two
                        // definitions would share one name and the merged dictionary's Add would
                        // throw.
                        if (ResourceFontDefinitionExists(resourceSetName, newResourceFontDefinitionName, false))
                            DeleteResourceFontDefinition(resourceSetName, newResourceFontDefinitionName);

                        // The object is renamed in place, so it keeps its position and its
                        // language entries.
                        resourceFontDefinition.Name = newResourceFontDefinitionName;

                        if (string.IsNullOrEmpty(resourceSetName))
                        {
                            // Cascade renaming the resource to any referring resources
                            NotifyBeginLoadingTemplates();

                            // Search the referring templates
                            RenameFontDefinitionInTemplates(_templates, oldResourceFontDefinitionName, newResourceFontDefinitionName);

                            // Search the referring resources in resource sets
                            foreach (ResourceSet resourceSet in _resourceSets)
                                RenameFontDefinitionInTemplates(resourceSet.Templates, oldResourceFontDefinitionName, newResourceFontDefinitionName);

                            NotifyEndLoadingTemplates();
                        }
                        else
                        {
                            // Find resource set of the resource
                            ResourceSet resourceSet = GetResourceSet(resourceSetName);
                            // If resource set was found then process it
                            if (resourceSet != null)
                            {
                                // Cascade renaming the resource to any referring resources
                                NotifyBeginLoadingTemplates();

                                // Search the referring templates
                                RenameFontDefinitionInTemplates(resourceSet.Templates, oldResourceFontDefinitionName, newResourceFontDefinitionName);

                                NotifyEndLoadingTemplates();
                            }
                        }
                    }
                }
            }
            else
                throw new ArgumentException("Not a valid identifier", newResourceFontDefinitionName);
        }

        /// <summary>
        /// Redirects template references from one definition to another without changing either
        /// definition. Both names may exist at either level, but with a set name only that set's
        /// templates are updated; if either name is missing nothing happens.
        /// </summary>
        public void ReplaceResourceFontDefinitionReferences(string resourceSetName, string oldResourceFontDefinitionName,
            string newResourceFontDefinitionName)
        {
            // Check if source ResourceFontDefinition exists
            if (ResourceFontDefinitionExists(resourceSetName, oldResourceFontDefinitionName, true))
            {
                // Check if target ResourceFontDefinition exists
                if (ResourceFontDefinitionExists(resourceSetName, newResourceFontDefinitionName, true))
                {
                    // Cascade renaming the resource to any referring resources
                    if (string.IsNullOrEmpty(resourceSetName))
                    {
                        NotifyBeginLoadingTemplates();

                        // Search the referring templates
                        RenameFontDefinitionInTemplates(_templates, oldResourceFontDefinitionName, newResourceFontDefinitionName);

                        // Search the referring resources in resource sets
                        foreach (ResourceSet resourceSet in _resourceSets)
                            RenameFontDefinitionInTemplates(resourceSet.Templates, oldResourceFontDefinitionName, newResourceFontDefinitionName);

                        NotifyEndLoadingTemplates();
                    }
                    else
                    {
                        // Find resource set of the resource
                        ResourceSet resourceSet = GetResourceSet(resourceSetName);
                        // If resource set was found then process it
                        if (resourceSet != null)
                        {
                            NotifyBeginLoadingTemplates();

                            // Search the referring templates
                            RenameFontDefinitionInTemplates(resourceSet.Templates, oldResourceFontDefinitionName, newResourceFontDefinitionName);

                            NotifyEndLoadingTemplates();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks every language key except the first in the order Keys yields; with zero or one
        /// key the result is true. Example: keys Default, fr and xx with xx not a resource language
        /// give false.
        /// </summary>
        public bool CheckResourceFontDefinitionLanguages(ResourceFontDefinition resourceFontDefinition)
        {
            if (resourceFontDefinition.Keys.Count > 1)
            {
                List<string> keys = resourceFontDefinition.Keys.ToList();
                // Starting at 1 skips the first key, so that entry is never tested against the
                // language list.
                for (int i = 1; i < keys.Count; i++)
                {
                    if (!ResourceLanguageExists(keys[i]))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Makes sure the definition has an entry under the default language, then removes entries
        /// whose key is not a resource language. When the default key is missing the first entry is
        /// re-keyed; on a definition with no entries First() throws. Example: keys English and fr,
        /// default Default, languages Default and fr: English becomes Default and nothing is
        /// removed.
        /// </summary>
        public void UpdateResourceFontDefinition(ResourceFontDefinition resourceFontDefinition)
        {
            // Since the database is not yet renamed to the new name all the styleable
            // resources are still bearing the old language name, so if a default
            // language styleable resource is not to be found then use the first one
            // available and rename its key to the default language name.
            if (!resourceFontDefinition.ContainsKey(_defaultLanguageName))
            {
                // Get and remove the first one
                StyleableFontDefinition styleableFontDefinition = resourceFontDefinition.First().Value;
                // The entry is removed under its old key before being added under the default
                // name, so it is moved rather than copied.
                resourceFontDefinition.Remove(resourceFontDefinition.First().Key);
                // Add it under the default language name
                resourceFontDefinition.Add(_defaultLanguageName, styleableFontDefinition);
            }

            // Remove all styleable resources which don't have a valid language name
            List<string> languagesToDelete = new List<string>();
            // Keys to delete are collected first because removing them while enumerating the same
            // collection would break the enumeration.
            foreach (KeyValuePair<string, StyleableFontDefinition> pair in resourceFontDefinition)
            {
                if (!ResourceLanguageExists(pair.Key))
                    languagesToDelete.Add(pair.Key);
            }
            foreach (string languageToDelete in languagesToDelete)
                resourceFontDefinition.Remove(languageToDelete);
        }

        /// <summary>
        /// For each merged definition, takes the entry for languageName, possibly falling back to
        /// the default language as the flag asks; definitions yielding null are left out.
        /// </summary>
        public Dictionary<string, StyleableFontDefinition> GetStyleableFontDefinitionsDictionary(string resourceSetName,
            string languageName, bool includeDatabaseLevelFontDefinitions, bool includeDefaultLanguageFontDefinition)
        {
            // A plain Dictionary with the default comparer is enough here, since the merged names
            // are already unique ignoring case.
            Dictionary<string, StyleableFontDefinition> result = new Dictionary<string, StyleableFontDefinition>();
            List<ResourceFontDefinition> resourceFontDefinitions = GetResourceFontDefinitions(resourceSetName, includeDatabaseLevelFontDefinitions);
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                StyleableFontDefinition styleableFontDefinition =
                    GetStyleableFontDefinition(resourceFontDefinition, languageName, includeDefaultLanguageFontDefinition);
                if (styleableFontDefinition != null)
                    result.Add(resourceFontDefinition.Name, styleableFontDefinition);
            }
            return result;
        }

        /// <summary>
        /// Same as the overload above, but only definitions of the given font type go in, after the
        /// per-type merge of both levels.
        /// </summary>
        public Dictionary<string, StyleableFontDefinition> GetStyleableFontDefinitionsDictionary(string resourceSetName,
            string languageName, bool includeDatabaseLevelFontDefinitions, bool includeDefaultLanguageFontDefinition, FontType fontType)
        {
            Dictionary<string, StyleableFontDefinition> result = new Dictionary<string, StyleableFontDefinition>();
            List<ResourceFontDefinition> resourceFontDefinitions = GetResourceFontDefinitions(resourceSetName,
                includeDatabaseLevelFontDefinitions, fontType);
            foreach (ResourceFontDefinition resourceFontDefinition in resourceFontDefinitions)
            {
                StyleableFontDefinition styleableFontDefinition = GetStyleableFontDefinition(resourceFontDefinition, languageName,
                    includeDefaultLanguageFontDefinition);
                if (styleableFontDefinition != null)
                    result.Add(resourceFontDefinition.Name, styleableFontDefinition);
            }
            return result;
        }

        /// <summary>
        /// Names in the order the dictionary enumerates them, limited to definitions that have a
        /// usable entry for the language.
        /// </summary>
        public List<string> GetStyleableFontDefinitionNames(string resourceSetName, string languageName,
            bool includeDatabaseLevelFontDefinitions, bool includeDefaultLanguageFontDefinition)
        {
            return GetStyleableFontDefinitionsDictionary(resourceSetName, languageName,
                includeDatabaseLevelFontDefinitions, includeDefaultLanguageFontDefinition).Keys.ToList();
        }

        public List<string> GetStyleableFontDefinitionNames(string resourceSetName, string languageName,
            bool includeDatabaseLevelFontDefinitions, bool includeDefaultLanguageFontDefinition, FontType fontType)
        {
            return GetStyleableFontDefinitionsDictionary(resourceSetName, languageName,
                includeDatabaseLevelFontDefinitions, includeDefaultLanguageFontDefinition, fontType).Keys.ToList();
        }

        public List<StyleableFontDefinition> GetStyleableFontDefinitions(string resourceSetName,
            string languageName, bool includeDatabaseLevelFontDefinitions, bool includeDefaultLanguageFontDefinition)
        {
            return GetStyleableFontDefinitionsDictionary(resourceSetName, languageName,
                includeDatabaseLevelFontDefinitions, includeDefaultLanguageFontDefinition).Values.ToList();
        }

        public List<StyleableFontDefinition> GetStyleableFontDefinitions(string resourceSetName,
            string languageName, bool includeDatabaseLevelFontDefinitions, bool includeDefaultLanguageFontDefinition, FontType fontType)
        {
            return GetStyleableFontDefinitionsDictionary(resourceSetName, languageName,
                includeDatabaseLevelFontDefinitions, includeDefaultLanguageFontDefinition, fontType).Values.ToList();
        }

        /// <summary>
        /// Stores a language entry on the definition with this name at the given level, creating
        /// the definition when it is missing there. An unknown language is ignored silently; an
        /// invalid name throws.
        /// </summary>
        public void AddStyleableFontDefinition(string resourceSetName, string styleableFontDefinitionName, string languageName,
            FontType fontType, StyleableFontDefinition styleableFontDefinition)
        {
            if (Utils.IsValidIdentifier(styleableFontDefinitionName))
            {
                if (ResourceLanguageExists(languageName))
                {
                    // Passing false means a set-level add creates a set override even when a
                    // database definition of the same name exists.
                    ResourceFontDefinition resourceFontDefinition = GetResourceFontDefinition(resourceSetName,
                        styleableFontDefinitionName, false);
                    // If not found then create a new one
                    if (resourceFontDefinition == null)
                    {
                        resourceFontDefinition = new ResourceFontDefinition();
                        resourceFontDefinition.Name = styleableFontDefinitionName;
                        resourceFontDefinition.FontType = fontType;
                        // A new definition always gets a default-language entry; when languageName
                        // is not the default language the same object is stored under both keys.
                        if (!_defaultLanguageName.Equals(languageName, StringComparison.OrdinalIgnoreCase))
                            resourceFontDefinition.Add(_defaultLanguageName, styleableFontDefinition);
                        resourceFontDefinition.Add(languageName, styleableFontDefinition);
                        AddResourceFontDefinition(resourceSetName, resourceFontDefinition);
                    }
                    else
                    {
                        // If the font definition already has a language item then
                        // just overwrite it with the new one
                        if (resourceFontDefinition.ContainsKey(languageName))
                            resourceFontDefinition[languageName] = styleableFontDefinition;
                        else
                            resourceFontDefinition.Add(languageName, styleableFontDefinition);
                    }
                }
            }
            else
                throw new ArgumentException("Not a valid identifier", styleableFontDefinitionName);
        }

        /// <summary>
        /// Removes only the entry for one language; the definition stays even if it is left empty,
        /// and no template references change.
        /// </summary>
        public void DeleteStyleableFontDefinition(string resourceSetName, string styleableFontDefinitionName, string languageName)
        {
            ResourceFontDefinition resourceFontDefinition = GetResourceFontDefinition(resourceSetName,
                styleableFontDefinitionName, false);
            if (resourceFontDefinition != null)
            {
                if (resourceFontDefinition.ContainsKey(languageName))
                    resourceFontDefinition.Remove(languageName);
            }
        }
    }
}
