/*
 * Manages named font definitions, media and texts that live at two levels: the database itself
 * (`_media`, `_texts`) and individual resource sets. Lookups merge a set's entries with
 * database-level ones into case-insensitive sorted dictionaries, where a set-level entry hides a
 * database-level one with the same name. Each `ResourceMedium` maps language names to a `Medium`,
 * and the `_defaultLanguageName` entry serves as the fallback when a language has none. Renaming
 * or deleting a medium also rewrites references to it: database-level changes reach styles,
 * database templates and every set's templates, while set-level changes reach only that set's
 * templates. Template walks are wrapped in
 * `NotifyBeginLoadingTemplates`/`NotifyEndLoadingTemplates` calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using System.IO;

namespace PritaNor.Blaise.Layout.Resource
{
    public partial class ResourceDatabase
    {
        #region Font definitions

        /// <summary>
        /// Returns the entry stored for `languageName`. If there is none, it returns the
        /// `_defaultLanguageName` entry only when the flag is set, and otherwise null. A null
        /// `resourceFontDefinition` also gives null. The fallback reads the default-language entry
        /// without first checking that it is present.
        /// </summary>
        public StyleableFontDefinition GetStyleableFontDefinition(ResourceFontDefinition resourceFontDefinition, string
            languageName, bool includeDefaultLanguageFontDefinition)
        {
            StyleableFontDefinition styleableFontDefinition = null;

            if (resourceFontDefinition != null)
            {
                if (resourceFontDefinition.ContainsKey(languageName))
                {
                    styleableFontDefinition = resourceFontDefinition[languageName];
                }
                else
                {
                    if (includeDefaultLanguageFontDefinition)
                    {
                        styleableFontDefinition = resourceFontDefinition[_defaultLanguageName];
                    }
                }
            }

            return styleableFontDefinition;
        }

        public StyleableFontDefinition GetStyleableFontDefinition(string resourceSetName, string
            styleableFontDefinitionName, string languageName, bool includeDatabaseLevelFontDefinitions,
            bool includeDefaultLanguageFontDefinition)
        {
            // Which definitions end up in this merged dictionary, and which level wins, is decided
            // by `GetStyleableFontDefinitionsDictionary`. This method only searches its result.
            Dictionary<string, StyleableFontDefinition> styleableFontDefinitionsDictionary
                = GetStyleableFontDefinitionsDictionary(resourceSetName, languageName, includeDatabaseLevelFontDefinitions,
                includeDefaultLanguageFontDefinition);

            // Keys are compared with `OrdinalIgnoreCase` here, so "Title" matches a key stored as
            // "title" whatever comparer the dictionary uses. The first match in enumeration order
            // is returned.
            foreach (var styleableFontDefinition in styleableFontDefinitionsDictionary)
            {
                if (styleableFontDefinition.Key.Equals(styleableFontDefinitionName, StringComparison.OrdinalIgnoreCase))
                    return styleableFontDefinition.Value;
            }

            return null;
        }

        public bool StyleableFontDefinitionExists(string resourceSetName, string styleableFontDefinitionName, string
            languageName, bool includeDatabaseLevelFontDefinitions, bool includeDefaultLanguageFontDefinition)
        {
            // A definition exists exactly when the lookup above finds a non-null value, using the
            // same level and language fallback flags.
            return GetStyleableFontDefinition(resourceSetName, styleableFontDefinitionName, languageName,
                includeDatabaseLevelFontDefinitions, includeDefaultLanguageFontDefinition) != null;
        }
        #endregion

        #region Media

        /// <summary>
        /// Builds one empty list for each declared `MediumType` value. This lets later code index
        /// `media[mediumType]` for any declared type without a missing-key check.
        /// </summary>
        private Dictionary<MediumType, List<ResourceMedium>> CreateMedia()
        {
            var media = new Dictionary<MediumType, List<ResourceMedium>>();
            foreach (MediumType mediumType in Enum.GetValues(typeof(MediumType)))
            {
                media.Add(mediumType, new List<ResourceMedium>());
            }
            return media;
        }

        /// <summary>
        /// Returns true as soon as any medium of any type has an entry under `languageName`. Key
        /// matching follows `ResourceMedium`'s own comparer.
        /// </summary>
        private bool LanguageIsUsedInMedia(Dictionary<MediumType, List<ResourceMedium>> allMedia, String languageName)
        {
            foreach (var keyValuePair in allMedia)
            {
                foreach (var resourceMedium in keyValuePair.Value)
                {
                    if (resourceMedium.ContainsKey(languageName))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves each medium's content from the old language key to the new one. If a medium
        /// already has an entry under the new language, that entry is kept and the old-language
        /// content is dropped. For example, with {en: A, fr: B}, renaming en to fr leaves {fr: B}.
        /// </summary>
        private void RenameLanguageInMedia(Dictionary<MediumType, List<ResourceMedium>> allMedia, string oldLanguageName, string newLanguageName)
        {
            foreach (var keyValuePair in allMedia)
            {
                foreach (var resourceMedium in keyValuePair.Value)
                {
                    if (resourceMedium.ContainsKey(oldLanguageName))
                    {
                        Medium medium = resourceMedium[oldLanguageName];
                        // The old key is removed before the new key is checked. So if the old and
                        // new names are the same key under the medium's comparer, the content is
                        // re-added rather than lost.
                        resourceMedium.Remove(oldLanguageName);
                        if (!resourceMedium.ContainsKey(newLanguageName))
                        {
                            resourceMedium.Add(newLanguageName, medium);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Strips the language from every medium of every type. A medium left with no entries stays
        /// in its list.
        /// </summary>
        private void DeleteLanguageInMedia(Dictionary<MediumType, List<ResourceMedium>> allMedia, string languageName)
        {
            foreach (var keyValuePair in allMedia)
            {
                foreach (var resourceMedium in keyValuePair.Value)
                {
                    if (resourceMedium.ContainsKey(languageName))
                    {
                        resourceMedium.Remove(languageName);
                    }
                }
            }
        }

        #region Medium

        /// <summary>
        /// Set-level media are added first, then database-level media whose names are not yet
        /// present, so set entries shadow database ones. For example, set {Logo} plus database
        /// {logo, Banner} gives Banner (database) and Logo (set). A null or empty set name always
        /// yields the database level. An unknown set name yields the database level only when
        /// `includeDatabaseLevelMedia` is true, and otherwise an empty dictionary.
        /// </summary>
        public SortedDictionary<string, ResourceMedium> GetResourceMediaDictionary(string resourceSetName, MediumType mediumType, bool includeDatabaseLevelMedia)
        {
            SortedDictionary<string, ResourceMedium> resourceMediaDictionary = new SortedDictionary<string, ResourceMedium>(StringComparer.OrdinalIgnoreCase);

            if (!String.IsNullOrEmpty(resourceSetName))
            {
                ResourceSet resourceSet = GetResourceSet(resourceSetName);
                if (resourceSet != null)
                {
                    foreach (ResourceMedium resourceMedium in resourceSet.Media[mediumType])
                    {
                        // `Add` throws on a duplicate key. Two media in one set whose names differ
                        // only by case would therefore make this lookup fail.
                        resourceMediaDictionary.Add(resourceMedium.Name, resourceMedium);
                    }
                }
            }
            if (String.IsNullOrEmpty(resourceSetName) || includeDatabaseLevelMedia)
            {
                foreach (ResourceMedium resourceMedium in _media[mediumType])
                {
                    if (!resourceMediaDictionary.ContainsKey(resourceMedium.Name))
                    {
                        resourceMediaDictionary.Add(resourceMedium.Name, resourceMedium);
                    }
                }
            }

            return resourceMediaDictionary;
        }

        /// <summary>
        /// Names come back in the dictionary's sorted, case-insensitive order, with the same
        /// shadowing as `GetResourceMediaDictionary`.
        /// </summary>
        public List<string> GetResourceMediumNames(string resourceSetName, MediumType mediumType, bool includeDatabaseLevelMedia)
        {
            return GetResourceMediaDictionary(resourceSetName, mediumType, includeDatabaseLevelMedia).Keys.ToList();
        }
        
        /// <summary>
        /// Values follow the same sorted order as the names from `GetResourceMediumNames`.
        /// </summary>
        public List<ResourceMedium> GetResourceMedia(string resourceSetName, MediumType mediumType, bool includeDatabaseLevelMedia)
        {
            return GetResourceMediaDictionary(resourceSetName, mediumType, includeDatabaseLevelMedia).Values.ToList();
        }

        /// <summary>
        /// Validates the name, then appends the medium to the database list (empty set name) or to
        /// the named set's list. An unknown set name adds nothing. This method does not check for
        /// an existing name; `AddMedium` checks the target level before calling it.
        /// </summary>
        private void AddResourceMedium(string resourceSetName, MediumType mediumType, ResourceMedium resourceMedium)
        {
            if (Utils.IsValidIdentifier(resourceMedium.Name))
            {
                if (String.IsNullOrEmpty(resourceSetName))
                {
                    _media[mediumType].Add(resourceMedium);
                }
                else
                {
                    ResourceSet resourceSet = GetResourceSet(resourceSetName);
                    if (resourceSet != null)
                    {
                        resourceSet.Media[mediumType].Add(resourceMedium);
                    }
                }
            }
            else
            {
                throw new System.ArgumentException("Not a valid identifier", resourceMedium.Name);
            }
        }

        /// <summary>
        /// The lookup passes false for database-level media, so deleting from a set never removes a
        /// database medium of the same name. Nothing happens if the medium is not found at the
        /// requested level.
        /// </summary>
        public void DeleteResourceMedium(string resourceSetName, MediumType mediumType, string resourceMediumName)
        {
            ResourceMedium resourceMedium = GetResourceMedium(resourceSetName, mediumType, resourceMediumName, false);
            if (resourceMedium != null)
            {
                if (String.IsNullOrEmpty(resourceSetName))
                {
                    _media[mediumType].Remove(resourceMedium);

                    // Database-level media can be referenced from styles, so those references are
                    // cleared first, outside the template notification bracket.
                    DeleteMediumInStyles(_styles, mediumType, resourceMediumName);

                    NotifyBeginLoadingTemplates();
                    DeleteMediumInTemplates(_templates, mediumType, resourceMediumName);

                    // A database-level medium is visible to every set, so each set's templates are
                    // cleaned as well as the database's own.
                    foreach (ResourceSet resourceSet in _resourceSets)
                    {
                        DeleteMediumInTemplates(resourceSet.Templates, mediumType, resourceMediumName);
                    }
                    NotifyEndLoadingTemplates();
                }
                else
                {
                    ResourceSet resourceSet = GetResourceSet(resourceSetName);
                    if (resourceSet != null)
                    {
                        // Set-level media are only reachable from that set, so only its templates
                        // are cleaned. This path makes no notification calls.
                        resourceSet.Media[mediumType].Remove(resourceMedium);

                        DeleteMediumInTemplates(resourceSet.Templates, mediumType, resourceMediumName);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the merged list and scans it case-insensitively. With `includeDatabaseLevelMedia`
        /// true and a set name given, a set medium is found before a database medium with the same
        /// name. Each call rebuilds the whole sorted dictionary.
        /// </summary>
        public ResourceMedium GetResourceMedium(string resourceSetName, MediumType mediumType, string resourceMediumName, bool includeDatabaseLevelMedia)
        {
            foreach (ResourceMedium resourceMedium in GetResourceMedia(resourceSetName, mediumType, includeDatabaseLevelMedia))
            {
                if (resourceMedium.Name.Equals(resourceMediumName, StringComparison.OrdinalIgnoreCase))
                    return resourceMedium;
            }

            return null;
        }

        public bool ResourceMediumExists(string resourceSetName, MediumType mediumType, string resourceMediumName, bool includeDatabaseLevelMedia)
        {
            return GetResourceMedium(resourceSetName, mediumType, resourceMediumName, includeDatabaseLevelMedia) != null;
        }

        /// <summary>
        /// Checks the base name against media at both levels and appends an increasing counter
        /// starting at 1. For example, if "Logo" and "logo1" exist, it returns "Logo2". An unused
        /// base name comes back unchanged. An invalid base name throws `ArgumentException`.
        /// </summary>
        public string GetUniqueResourceMediumName(string resourceSetName, MediumType mediumType, string baseName)
        {
            if (Utils.IsValidIdentifier(baseName))
            {
                int i = 1;
                List<string> mediaNames = GetResourceMediumNames(resourceSetName, mediumType, true);
                // The list is compared case-insensitively, like the other name lookups here.
                if (mediaNames.Contains(baseName, StringComparer.OrdinalIgnoreCase))
                {
                    string newName = baseName + String.Format("{0}", i);
                    while (mediaNames.Contains(newName, StringComparer.OrdinalIgnoreCase))
                    {
                        newName = baseName + String.Format("{0}", ++i);
                    }

                    return newName;
                }
                else
                {
                    return baseName;
                }
            }
            else
            {
                throw new ArgumentException("Not a valid identifier", baseName);
            }
        }

        #endregion

        #region Medium usage in Templates

        /// <summary>
        /// Reports usage only for a medium that exists at the requested level. At database level,
        /// styles are checked first, then database templates, then each set's templates.
        /// </summary>
        public bool ResourceMediumIsUsed(string resourceSetName, MediumType mediumType, string resourceMediumName)
        {
            if (GetResourceMedium(resourceSetName, mediumType, resourceMediumName, false) != null)
            {
                if (String.IsNullOrEmpty(resourceSetName))
                {
                    if (MediumIsUsedInStyles(_styles, mediumType, resourceMediumName))
                        return true;

                    // The `finally` block makes the end notification run even when a match returns
                    // early from inside the loop. A styles match returns before the begin
                    // notification is sent.
                    NotifyBeginLoadingTemplates();
                    try
                    {
                        if (MediumIsUsedInTemplates(_templates, mediumType, resourceMediumName))
                            return true;

                        foreach (ResourceSet resourceSet in _resourceSets)
                        {
                            if (MediumIsUsedInTemplates(resourceSet.Templates, mediumType, resourceMediumName))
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
                    ResourceSet resourceSet = GetResourceSet(resourceSetName);
                    if (resourceSet != null)
                    {
                        if (MediumIsUsedInTemplates(resourceSet.Templates, mediumType, resourceMediumName))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the medium's own `MediumType` and `Name` rather than looking it up, and counts only
        /// template references (not styles). Database level sums the database templates and every
        /// set's templates. An unknown set name returns 0.
        /// </summary>
        public int GetResourceMediumReferenceCount(string resourceSetName, ResourceMedium resourceMedium)
        {
            int count = 0;

            if (String.IsNullOrEmpty(resourceSetName))
            {
                NotifyBeginLoadingTemplates();
                count += GetMediumReferenceCountInTemplates(_templates, resourceMedium.MediumType, resourceMedium.Name);

                foreach (ResourceSet resourceSet in _resourceSets)
                {
                    count += GetMediumReferenceCountInTemplates(resourceSet.Templates, resourceMedium.MediumType, resourceMedium.Name);
                }
                NotifyEndLoadingTemplates();
            }
            else
            {
                ResourceSet resourceSet = GetResourceSet(resourceSetName);
                if (resourceSet != null)
                {
                    NotifyBeginLoadingTemplates();
                    count += GetMediumReferenceCountInTemplates(resourceSet.Templates, resourceMedium.MediumType, resourceMedium.Name);
                    NotifyEndLoadingTemplates();
                }
            }

            return count;
        }

        /// <summary>
        /// References found in database templates are tagged with an empty set name, and those in a
        /// set's templates with that set's `Name`. All results accumulate in one list passed to
        /// each call.
        /// </summary>
        public List<ResourceReference> GetResourceMediumReferences(string resourceSetName, ResourceMedium resourceMedium)
        {
            List<ResourceReference> resourceReferences = new List<ResourceReference>();

            if (String.IsNullOrEmpty(resourceSetName))
            {
                NotifyBeginLoadingTemplates();
                GetMediumReferencesInTemplates("", _templates, resourceMedium.MediumType, resourceMedium.Name, resourceReferences);

                foreach (ResourceSet resourceSet in _resourceSets)
                {
                    GetMediumReferencesInTemplates(resourceSet.Name, resourceSet.Templates, resourceMedium.MediumType, resourceMedium.Name, resourceReferences);
                }
                NotifyEndLoadingTemplates();
            }
            else
            {
                ResourceSet resourceSet = GetResourceSet(resourceSetName);
                if (resourceSet != null)
                {
                    NotifyBeginLoadingTemplates();
                    GetMediumReferencesInTemplates(resourceSet.Name, resourceSet.Templates, resourceMedium.MediumType, resourceMedium.Name, resourceReferences);
                    NotifyEndLoadingTemplates();
                }
            }

            return resourceReferences;
        }

        /// <summary>
        /// An invalid new name throws before anything changes. Names equal ignoring case make the
        /// call a no-op, so a case-only rename is not applied. The medium is looked up at the
        /// requested level only, and an unknown old name does nothing.
        /// </summary>
        public void RenameResourceMedium(string resourceSetName, MediumType mediumType, string oldResourceMediumName, string newResourceMediumName)
        {
            if (Utils.IsValidIdentifier(newResourceMediumName))
            {
                if (!oldResourceMediumName.Equals(newResourceMediumName, StringComparison.OrdinalIgnoreCase))
                {
                    ResourceMedium resourceMedium = GetResourceMedium(resourceSetName, mediumType, oldResourceMediumName, false);
                    if (resourceMedium != null)
                    {
                        // An existing medium with the target name at the same level is deleted
                        // first, which strips its references. If that deletion ran after the
                        // references were renamed, it would also wipe the references just
                        // redirected to the new name.
                        if (ResourceMediumExists(resourceSetName, mediumType, newResourceMediumName, false))
                        {
                            DeleteResourceMedium(resourceSetName, mediumType, newResourceMediumName);
                        }

                        // The renamed object is the same instance held in its list, so setting
                        // `Name` is enough and it needs no re-adding. Only the references are
                        // rewritten below.
                        resourceMedium.Name = newResourceMediumName;

                        if (String.IsNullOrEmpty(resourceSetName))
                        {
                            NotifyBeginLoadingTemplates();
                            RenameMediumInStyles(_styles, mediumType, oldResourceMediumName, newResourceMediumName);
                            RenameMediumInTemplates(_templates, mediumType, oldResourceMediumName, newResourceMediumName);

                            foreach (ResourceSet resourceSet in _resourceSets)
                            {
                                RenameMediumInTemplates(resourceSet.Templates, mediumType, oldResourceMediumName, newResourceMediumName);
                            }
                            NotifyEndLoadingTemplates();
                        }
                        else
                        {
                            ResourceSet resourceSet = GetResourceSet(resourceSetName);
                            if (resourceSet != null)
                            {
                                RenameMediumInTemplates(resourceSet.Templates, mediumType, oldResourceMediumName, newResourceMediumName);
                            }
                        }
                    }
                }
            }
            else
            {
                throw new System.ArgumentException("Not a valid identifier", newResourceMediumName);
            }
        }

        /// <summary>
        /// Redirects references from one existing medium to another without renaming or deleting
        /// either medium. Both names are checked with database-level media included. At database
        /// level, styles are updated as well as templates.
        /// </summary>
        public void ReplaceResourceMediumReferences(string resourceSetName, MediumType mediumType, string oldResourceMediumName, string newResourceMediumName)
        {
            if (ResourceMediumExists(resourceSetName, mediumType, oldResourceMediumName, true) && ResourceMediumExists(resourceSetName, mediumType, newResourceMediumName, true))
            {
                if (String.IsNullOrEmpty(resourceSetName))
                {
                    NotifyBeginLoadingTemplates();
                    RenameMediumInStyles(_styles, mediumType, oldResourceMediumName, newResourceMediumName);
                    RenameMediumInTemplates(_templates, mediumType, oldResourceMediumName, newResourceMediumName);

                    foreach (ResourceSet resourceSet in _resourceSets)
                    {
                        RenameMediumInTemplates(resourceSet.Templates, mediumType, oldResourceMediumName, newResourceMediumName);
                    }
                    NotifyEndLoadingTemplates();
                }
                else
                {
                    ResourceSet resourceSet = GetResourceSet(resourceSetName);
                    if (resourceSet != null)
                    {
                        NotifyBeginLoadingTemplates();
                        RenameMediumInTemplates(resourceSet.Templates, mediumType, oldResourceMediumName, newResourceMediumName);
                        NotifyEndLoadingTemplates();
                    }
                }
            }
        }

        #endregion

        #region ResourceMedium

        /// <summary>
        /// Skips the first key and checks that every other key is a known language. Media with zero
        /// or one entry pass. The result depends on the first key being the default language, which
        /// `UpdateResourceMedium` arranges.
        /// </summary>
        public bool CheckResourceMediumLanguages(ResourceMedium resourceMedium)
        {
            if (resourceMedium.Keys.Count > 1)
            {
                List<string> additionalLanguages = resourceMedium.Keys.ToList();

                for (int i = 1; i < additionalLanguages.Count; i++)
                {
                    if (!ResourceLanguageExists(additionalLanguages[i]))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Makes sure a default-language entry exists, by re-keying the first entry under
        /// `_defaultLanguageName`. It then drops entries for languages the database does not know.
        /// `First()` throws on a medium with no entries, so the medium must hold at least one.
        /// </summary>
        public void UpdateResourceMedium(ResourceMedium resourceMedium)
        {
            if (!resourceMedium.ContainsKey(_defaultLanguageName))
            {
                Medium medium = resourceMedium.First().Value;
                resourceMedium.Remove(resourceMedium.First().Key);
                resourceMedium.Add(_defaultLanguageName, medium);
            }

            // Unknown languages are collected first and removed in a second loop, so the medium is
            // not modified while it is being enumerated.
            List<string> additionalLanguages = new List<string>();
            foreach (var keyValuePair in resourceMedium)
            {
                if (!ResourceLanguageExists(keyValuePair.Key))
                {
                    additionalLanguages.Add(keyValuePair.Key);
                }
            }

            foreach(string languageName in additionalLanguages)
            {
                resourceMedium.Remove(languageName);
            }
        }

        #endregion

        #region Medium

        /// <summary>
        /// Resolves each merged resource medium to its `Medium` for the language, optionally
        /// falling back to the default language. Media with no entry and no fallback are left out.
        /// Keys keep the sorted order of `GetResourceMedia` and cannot collide, because that source
        /// is already unique ignoring case.
        /// </summary>
        public Dictionary<string, Medium> GetMediaDictionary(string resourceSetName, string languageName, MediumType mediumType, bool includeDatabaseLevelMedia, bool includeDefaultLanguageMedium)
        {
            Dictionary<string, Medium> mediaDictionary = new Dictionary<string, Medium>();

            foreach (ResourceMedium resourceMedium in GetResourceMedia(resourceSetName, mediumType, includeDatabaseLevelMedia))
            {
                Medium medium = GetMedium(resourceMedium, languageName, includeDefaultLanguageMedium);
                if (medium != null)
                {
                    mediaDictionary.Add(resourceMedium.Name, medium);
                }
            }

            return mediaDictionary;
        }

        public List<string> GetMediumNames(string resourceSetName, string languageName, MediumType mediumType, bool includeDatabaseLevelMedia, bool includeDefaultLanguageMedium)
        {
            return GetMediaDictionary(resourceSetName, languageName, mediumType, includeDatabaseLevelMedia, includeDefaultLanguageMedium).Keys.ToList();
        }

        public List<Medium> GetMedia(string resourceSetName, string languageName, MediumType mediumType, bool includeDatabaseLevelMedia, bool includeDefaultLanguageMedium)
        {
            return GetMediaDictionary(resourceSetName, languageName, mediumType, includeDatabaseLevelMedia, includeDefaultLanguageMedium).Values.ToList();
        }

        /// <summary>
        /// An invalid name throws `ArgumentException`, but an unknown language is silently ignored.
        /// The lookup is at the requested level only, so adding to a set a name that exists only at
        /// database level creates a set medium that shadows it.
        /// </summary>
        public void AddMedium(string resourceSetName, MediumType mediumType, string mediumName, string languageName, Medium medium)
        {
            if (Utils.IsValidIdentifier(mediumName))
            {
                if (ResourceLanguageExists(languageName))
                {
                    ResourceMedium resourceMedium = GetResourceMedium(resourceSetName, mediumType, mediumName, false);
                    if (resourceMedium == null)
                    {
                        resourceMedium = new ResourceMedium();
                        resourceMedium.Name = mediumName;
                        resourceMedium.MediumType = mediumType;

                        // A brand-new medium always gets a default-language entry. If the first
                        // language added is "fr", the same `Medium` object is stored under both
                        // the default language and "fr". When the language is the default one,
                        // only a single entry is added.
                        if (!_defaultLanguageName.Equals(languageName, StringComparison.OrdinalIgnoreCase))
                        {
                            resourceMedium.Add(_defaultLanguageName, medium);
                        }
                        resourceMedium.Add(languageName, medium);

                        AddResourceMedium(resourceSetName, mediumType, resourceMedium);
                    }
                    else
                    {
                        // For an existing medium, the language entry is replaced if present and
                        // added otherwise.
                        if (resourceMedium.ContainsKey(languageName))
                        {
                            resourceMedium[languageName] = medium;
                        }
                        else
                        {
                            resourceMedium.Add(languageName, medium);
                        }
                    }
                }
            }
            else
            {
                throw new System.ArgumentException("Not a valid identifier", mediumName);
            }
        }

        /// <summary>
        /// Removes a single language entry at the requested level. The `ResourceMedium` stays in
        /// its list even if this leaves it empty. The default-language entry can be removed here
        /// too.
        /// </summary>
        public void DeleteMedium(string resourceSetName, MediumType mediumType, string mediumName, string languageName)
        {
            ResourceMedium resourceMedium = GetResourceMedium(resourceSetName, mediumType, mediumName, false);
            if (resourceMedium != null)
            {
                if (resourceMedium.ContainsKey(languageName))
                {
                    resourceMedium.Remove(languageName);
                }
            }
        }

        /// <summary>
        /// Same resolution rule as the font-definition overload: the exact language first, then the
        /// default language only when the flag is set. Null input gives null.
        /// </summary>
        public Medium GetMedium(ResourceMedium resourceMedium, string languageName, bool includeDefaultLanguageMedium)
        {
            Medium medium = null;

            if (resourceMedium != null)
            {
                if (resourceMedium.ContainsKey(languageName))
                {
                    medium = resourceMedium[languageName];
                }
                else
                {
                    if (includeDefaultLanguageMedium)
                    {
                        medium = resourceMedium[_defaultLanguageName];
                    }
                }
            }

            return medium;
        }

        public Medium GetMedium(string resourceSetName, MediumType mediumType, string mediumName, string languageName, bool includeDatabaseLevelMedia, bool includeDefaultLanguageMedium)
        {
            // Builds the full language-resolved dictionary, then scans it case-insensitively.
            // Level shadowing and fallback therefore match `GetMediaDictionary`.
            var mediaDictionary = GetMediaDictionary(resourceSetName, languageName, mediumType, includeDatabaseLevelMedia, includeDefaultLanguageMedium);
            foreach (var keyValuePair in mediaDictionary)
            {
                if (keyValuePair.Key.Equals(mediumName, StringComparison.OrdinalIgnoreCase))
                    return keyValuePair.Value;
            }

            return null;
        }

        public bool MediumExists(string resourceSetName, MediumType mediumType, string mediumName, string languageName, bool includeDatabaseLevelMedia, bool includeDefaultLanguageMedium)
        {
            return GetMedium(resourceSetName, mediumType, mediumName, languageName, includeDatabaseLevelMedia, includeDefaultLanguageMedium) != null;
        }

        #endregion

        #region Urls

        /// <summary>
        /// Requires a set name and includes database-level media, so every medium visible to the
        /// set gets a URL keyed by its name. The already-resolved `ResourceMedium` is passed in to
        /// avoid a second lookup.
        /// </summary>
        public Dictionary<string, string> GetMediaUrls(string resourceSetName, MediumType mediumType, string languageName)
        {
            if (String.IsNullOrEmpty(resourceSetName))
            {
                throw new ArgumentException("resourceSetName can not be empty");
            }

            Dictionary<string, string> mediaUrls = new Dictionary<string, string>();

            foreach (var keyValuePair in GetResourceMediaDictionary(resourceSetName, mediumType, true))
            {
                string url = GetMediumUrl(resourceSetName, languageName, keyValuePair.Key, keyValuePair.Value, mediumType);
                mediaUrls.Add(keyValuePair.Key, url);
            }

            return mediaUrls;

        }

        public string GetMediumUrl(string resourceSetName, string languageName, string name, MediumType mediumType = MediumType.Other)
        {
            // Resolves the medium with database-level media included before building the URL.
            return GetMediumUrl(resourceSetName, languageName, name, GetResourceMedium(resourceSetName, mediumType, name, true), mediumType);
        }

        /// <summary>
        /// Media that exist in the set itself go under `Resources/ResourceSets/{set}/`, and all
        /// others under `Resources/`. The file is always the medium name plus the stored file's
        /// extension. `resourceMedium` must be non-null with a default-language entry.
        /// </summary>
        internal string GetMediumUrl(string resourceSetName, string languageName, string name, ResourceMedium resourceMedium, MediumType mediumType = MediumType.Other)
        {
            Medium medium = null;
            string mediumUrl = "";

            if (ResourceMediumExists(resourceSetName, mediumType, name, false))
            {
                // The first entry of `_languages` is treated as the default, and this check uses a
                // case-sensitive `Equals`, unlike the name lookups. The default-language URL never
                // has a language subfolder.
                if (languageName.Equals(_languages[0].Name))
                {
                    medium = GetMedium(resourceMedium, languageName, true);
                    mediumUrl = String.Format("Resources/ResourceSets/{0}/{1}/{2}", resourceSetName, ResourceMedia.GetFolderName(mediumType), name + Path.GetExtension(medium.FileName));
                }
                else
                {
                    medium = GetMedium(resourceMedium, languageName, false);
                    if (medium != null)
                    {
                        // A non-default language with its own entry gets a language subfolder. For
                        // example, set "Main", medium "Logo", language "fr", stored file "x.png"
                        // gives `Resources/ResourceSets/Main/{folder}/fr/Logo.png`.
                        mediumUrl = String.Format("Resources/ResourceSets/{0}/{1}/{2}/{3}", resourceSetName, ResourceMedia.GetFolderName(mediumType), languageName, name + Path.GetExtension(medium.FileName));
                    }
                    else
                    {
                        // A language with no entry of its own falls back to the default-language
                        // file at the path without a language subfolder.
                        medium = GetMedium(resourceMedium, languageName, true);
                        mediumUrl = String.Format("Resources/ResourceSets/{0}/{1}/{2}", resourceSetName, ResourceMedia.GetFolderName(mediumType), name + Path.GetExtension(medium.FileName));
                    }
                }
            }
            else
            {
                // The same three cases as above, for media not held by the set, rooted at
                // `Resources/` with no set segment.
                if (languageName.Equals(_languages[0].Name))
                {
                    medium = GetMedium(resourceMedium, languageName, true);
                    mediumUrl = String.Format("Resources/{0}/{1}", ResourceMedia.GetFolderName(mediumType), name + Path.GetExtension(medium.FileName));
                }
                else
                {
                    medium = GetMedium(resourceMedium, languageName, false);
                    if (medium != null)
                    {
                        mediumUrl = String.Format("Resources/{0}/{1}/{2}", ResourceMedia.GetFolderName(mediumType), languageName, name + Path.GetExtension(medium.FileName));
                    }
                    else
                    {
                        medium = GetMedium(resourceMedium, languageName, true);
                        mediumUrl = String.Format("Resources/{0}/{1}", ResourceMedia.GetFolderName(mediumType), name + Path.GetExtension(medium.FileName));
                    }
                }
            }

            return mediumUrl;
        }
        #endregion

        #endregion

        #region Texts

        /// <summary>
        /// Seeds database-level texts from `SystemTexts` under the default language. Existing texts
        /// are left untouched, because the existence check looks only at database level and does
        /// not use the default-language fallback.
        /// </summary>
        private void GenerateDefaultTexts()
        {
            foreach (var keyValuePair in SystemTexts.Instance)
            {
                if (!TextExists("", keyValuePair.Key, _defaultLanguageName, false, false))
                {
                    AddText("", keyValuePair.Key, _defaultLanguageName, TextType.Default, keyValuePair.Value);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any text has an entry for the language.
        /// </summary>
        private bool LanguageIsUsedInTexts(List<ResourceText> resourceTexts, String languageName)
        {
            foreach (ResourceText resourceText in resourceTexts)
            {
                if (resourceText.ContainsKey(languageName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same move rule as for media: if the new language is already present, the existing text
        /// is kept and the old one dropped.
        /// </summary>
        private void RenameLanguageInTexts(List<ResourceText> resourceTexts, string oldLanguageName, string newLanguageName)
        {
            foreach (ResourceText resourceText in resourceTexts)
            {
                if (resourceText.ContainsKey(oldLanguageName))
                {
                    String text = resourceText[oldLanguageName];
                    resourceText.Remove(oldLanguageName);
                    if (!resourceText.ContainsKey(newLanguageName))
                    {
                        resourceText.Add(newLanguageName, text);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the language from every text. Texts left with no entries are kept.
        /// </summary>
        private void DeleteLanguageInTexts(List<ResourceText> resourceTexts, string languageName)
        {
            foreach (ResourceText resourceText in resourceTexts)
            {
                if (resourceText.ContainsKey(languageName))
                {
                    resourceText.Remove(languageName);
                }
            }
        }

        /// <summary>
        /// Merges texts with the same rules as media: set texts first, then database texts not
        /// already named. A null or empty set name yields only database texts. Keys are sorted and
        /// compared ignoring case.
        /// </summary>
        public SortedDictionary<string, ResourceText> GetResourceTextsDictionary(string resourceSetName, bool includeDatabaseLevelTexts)
        {
            SortedDictionary<string, ResourceText> resourceTextsDictionary = new SortedDictionary<string, ResourceText>(StringComparer.OrdinalIgnoreCase);

            if (!String.IsNullOrEmpty(resourceSetName))
            {
                ResourceSet resourceSet = GetResourceSet(resourceSetName);
                if (resourceSet != null)
                {
                    foreach (ResourceText resourceText in resourceSet.Texts)
                    {
                        resourceTextsDictionary.Add(resourceText.Name, resourceText);
                    }
                }
            }
            if (String.IsNullOrEmpty(resourceSetName) || includeDatabaseLevelTexts)
            {
                foreach (ResourceText resourceText in _texts)
                {
                    if (!resourceTextsDictionary.ContainsKey(resourceText.Name))
                    {
                        resourceTextsDictionary.Add(resourceText.Name, resourceText);
                    }
                }
            }

            return resourceTextsDictionary;
        }

        /// <summary>
        /// Filters by `TextType` at both levels before merging. Shadowing therefore applies only
        /// within the same type: a set text of another type does not hide a database text of
        /// `textType` with the same name.
        /// </summary>
        public SortedDictionary<string, ResourceText> GetResourceTextsDictionary(string resourceSetName, bool includeDatabaseLevelTexts, TextType textType)
        {
            SortedDictionary<string, ResourceText> resourceTextsDictionary = new SortedDictionary<string, ResourceText>(StringComparer.OrdinalIgnoreCase);

            if (!String.IsNullOrEmpty(resourceSetName))
            {
                ResourceSet resourceSet = GetResourceSet(resourceSetName);
                if (resourceSet != null)
                {
                    foreach (ResourceText resourceText in resourceSet.Texts)
                    {
                        if (resourceText.TextType == textType)
                        {
                            resourceTextsDictionary.Add(resourceText.Name, resourceText);
                        }
                    }
                }
            }
            if (String.IsNullOrEmpty(resourceSetName) || includeDatabaseLevelTexts)
            {
                foreach (ResourceText resourceText in _texts)
                {
                    if (resourceText.TextType == textType && !resourceTextsDictionary.ContainsKey(resourceText.Name))
                    {
                        resourceTextsDictionary.Add(resourceText.Name, resourceText);
                    }
                }
            }

            return resourceTextsDictionary;
        }
        #endregion
    }
}
