/*
 * Manages four named registries kept by the resource database (languages, text roles, type
 * references and resource sets) and keeps the resources that refer to them in step. Languages,
 * text roles and type references are stored in plain lists and looked up by name without regard to
 * case; each listing call copies them into a fresh case-insensitive sorted dictionary, so results
 * come back in name order. Deleting or renaming a language or text role walks the top-level font
 * definitions, styles, media, texts and templates, then repeats the work in every resource set.
 * Every pass over templates is wrapped in NotifyBeginLoadingTemplates and
 * NotifyEndLoadingTemplates. Resource sets are read from an index file whose layout is chosen by
 * the stored version number, and a default set is created whenever none were loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Resource.Import;

namespace PritaNor.Blaise.Layout.Resource
{
    public partial class ResourceDatabase
    {
        #region Languages

        /// <summary>
        /// Adds the built-in language and records its name as the default name. The name is
        /// recorded even when AddResourceLanguage skips the add because a language of that name is
        /// already present.
        /// </summary>
        private void GenerateDefaultResourceLanguage()
        {
            ResourceLanguage resourceLanguage = ResourceLanguage.GenerateDefaultLanguage();
            AddResourceLanguage(resourceLanguage);
            _defaultLanguageName = resourceLanguage.Name;
        }

        /// <summary>
        /// Builds a new case-insensitive sorted copy of the language list on every call, so callers
        /// can change the result without touching _languages. Because the copy is rebuilt each
        /// time, code that calls this in a loop pays for a full rebuild per call.
        /// </summary>
        public SortedDictionary<string, ResourceLanguage> GetResourceLanguagesDictionary()
        {
            SortedDictionary<string, ResourceLanguage>
                result = new SortedDictionary<string, ResourceLanguage>(StringComparer.OrdinalIgnoreCase);
            foreach (ResourceLanguage resourceLanguage in _languages)
            {
                // Dictionary.Add throws on a duplicate key, so two languages whose names differ
                // only in case would fail here; AddResourceLanguage prevents that by checking
                // ResourceLanguageExists before adding.
                result.Add(resourceLanguage.Name, resourceLanguage);
            }
            return result;
        }

        /// <summary>
        /// Names come back in the dictionary's sorted order, not in the order held in _languages;
        /// for example "German", "dutch" and "English" come back as "dutch", "English", "German".
        /// </summary>
        public List<string> GetResourceLanguageNames()
        {
            return GetResourceLanguagesDictionary().Keys.ToList();
        }

        /// <summary>
        /// Returns the languages sorted by name, so the first entry here is not necessarily the
        /// default language, which is always _languages[0].
        /// </summary>
        public List<ResourceLanguage> GetResourceLanguages()
        {
            return GetResourceLanguagesDictionary().Values.ToList();
        }

        /// <summary>
        /// Adds a new language.
        /// </summary>
        /// <param name="newResourceLanguage">The new resource language.</param>
        public void AddResourceLanguage(ResourceLanguage newResourceLanguage)
        {
            // Validation runs before the duplicate check, so an invalid name throws
            // ArgumentException even when a language of that name already exists.
            if (Utils.IsValidIdentifier(newResourceLanguage.Name))
            {
                // A language whose name matches an existing one, ignoring case, is skipped
                // silently with no exception and no status update.
                if (!ResourceLanguageExists(newResourceLanguage.Name))
                {
                    // The status is set before the language joins the list, so a newly added
                    // language already carries New, Modified or Unmodified relative to the
                    // reference database.
                    UpdateStatus(newResourceLanguage);
                    _languages.Add(newResourceLanguage);
                }
            }
            else
            {
                throw new ArgumentException("Not a valid identifier", newResourceLanguage.Name);
            }
        }

        /// <summary>
        /// Updates the status.
        /// </summary>
        /// <param name="resourceLanguage">The resource language.</param>
        public void UpdateStatus(ResourceLanguage resourceLanguage)
        {
            // With no reference database the status is left exactly as the caller set it.
            if (_referenceResourceDatabase != null)
            {
                ResourceLanguage referenceResourceLanguage =
                    _referenceResourceDatabase.GetResourceLanguage(resourceLanguage.Name);
                // The language is looked up by name in the reference database; a missing match
                // means the language was added on this side, while a match is compared with Equals
                // to tell Unmodified from Modified.
                if (referenceResourceLanguage == null)
                {
                    resourceLanguage.Status = ResourceStatus.New;
                }
                else if (referenceResourceLanguage.Equals(resourceLanguage))
                {
                    resourceLanguage.Status = ResourceStatus.Unmodified;
                }
                else
                {
                    resourceLanguage.Status = ResourceStatus.Modified;
                }
            }
        }

        /// <summary>
        /// Gets the default resource language.
        /// </summary>
        /// <returns></returns>
        public ResourceLanguage GetDefaultResourceLanguage()
        {
            // The default language is taken by position, not by _defaultLanguageName, so it
            // depends on the default being the first entry added to _languages. An empty list
            // makes this throw ArgumentOutOfRangeException.
            return _languages[0];
        }

        /// <summary>
        /// Gets a unique resource language name.
        /// </summary>
        /// <param name="baseName">The base name.</param>
        /// <returns></returns>
        public string GetUniqueResourceLanguageName(string baseName)
        {
            if (Utils.IsValidIdentifier(baseName))
            {
                // Suffixes start at 1 and rise until a free name is found; for example with
                // "English" and "English1" present, "English" yields "English1" on the first try,
                // which exists, then "English2", which is returned. A base name that is not taken
                // is returned unchanged.
                int i = 1;
                if (ResourceLanguageExists(baseName))
                {
                    string result = baseName + string.Format("{0}", i);
                    while (ResourceLanguageExists(result))
                    {
                        result = baseName + string.Format("{0}", ++i);
                    }
                    return result;
                }
                return baseName;
            }
            else
            {
                throw new ArgumentException("Not a valid identifier", baseName);
            }
        }

        /// <summary>
        /// Checks if a resource language exists.
        /// </summary>
        /// <param name="resourceLanguageName">Name of the resource language.</param>
        /// <returns></returns>
        public bool ResourceLanguageExists(string resourceLanguageName)
        {
            // Existence uses the same case-insensitive match as GetResourceLanguage, so "english"
            // counts as existing when "English" is stored.
            return (GetResourceLanguage(resourceLanguageName) != null);
        }

        /// <summary>
        /// Gets the resourece language with the specified name.
        /// </summary>
        /// <param name="resourceLanguageName">Name of the resource language.</param>
        /// <returns></returns>
        public ResourceLanguage GetResourceLanguage(string resourceLanguageName)
        {
            // A linear scan over the stored list; the first case-insensitive match is returned and
            // null is returned when none matches.
            foreach (ResourceLanguage resourceLanguage in _languages)
            {
                if (resourceLanguage.Name.Equals(resourceLanguageName, StringComparison.OrdinalIgnoreCase))
                {
                    return resourceLanguage;
                }
            }
            return null;
        }

        /// <summary>
        /// Deletes the resource language.
        /// </summary>
        /// <param name="resourceLanguageName">Name of the resource language.</param>
        public void DeleteResourceLanguage(string resourceLanguageName)
        {
            // An unknown name makes the whole call a no-op; no exception is raised.
            ResourceLanguage resouceLanguageToDelete = GetResourceLanguage(resourceLanguageName);
            if (resouceLanguageToDelete != null)
            {
                // The default language is never removed, so asking to delete it does nothing.
                if (!IsDefaultResourceLanguage(resourceLanguageName))
                {
                    // Delete the resource language in the font definitions.
                    DeleteLanguageInFontDefinitions(_fontDefinitions, resourceLanguageName);   
                    // Delete the resource language in the styles.
                    DeleteLanguageInStyles(_styles, resourceLanguageName);
                    // Delete the resource language in the media.
                    DeleteLanguageInMedia(_media, resourceLanguageName);
                    // Delete the resource language in the texts.
                    DeleteLanguageInTexts(_texts, resourceLanguageName);
                    // Delete the resource language in the templates.
                    NotifyBeginLoadingTemplates();
                    // Templates are changed only between the begin and end notifications, and the
                    // resource-set loop sits inside the same bracket so both the top-level and
                    // per-set templates share a single notification pair.
                    DeleteLanguageInTemplates(_templates, resourceLanguageName);
                    // Delete the resource language in the resource sets.
                    foreach (ResourceSet resourceSet in _resourceSets)
                    {
                        DeleteLanguageInFontDefinitions(resourceSet.FontDefinitions, resourceLanguageName);
                        DeleteLanguageInMedia(resourceSet.Media, resourceLanguageName);
                        DeleteLanguageInTexts(resourceSet.Texts, resourceLanguageName);
                        DeleteLanguageInTemplates(resourceSet.Templates, resourceLanguageName);
                    }
                    // The language entry itself is removed last, after every resource that named
                    // it has been cleared.
                    NotifyEndLoadingTemplates();
                    // Delete the resource language.
                    _languages.Remove(resouceLanguageToDelete);
                }
            }
        }

        /// <summary>
        /// Resource language is used.
        /// </summary>
        /// <param name="resourceLanguageName">Name of the resource language.</param>
        /// <returns></returns>
        public bool ResourceLanguageIsUsed(string resourceLanguageName)
        {
            // Check if the resource language is used in the font definitions.
            if (LanguageIsUsedInFontDefinitions(_fontDefinitions, resourceLanguageName))
            {
                return true;
            }
            // Check if the resource language is used in the styles.
            if (LanguageIsUsedInStyles(_styles, resourceLanguageName))
            {
                return true;
            }
            // Check if the resource language is used in the media.
            if (LanguageIsUsedInMedia(_media, resourceLanguageName))
            {
                return true;
            }
            // Check if the resource language is used in the texts.
            if (LanguageIsUsedInTexts(_texts, resourceLanguageName))
            {
                return true;
            }
            // The begin notification is paired with an end notification in a finally block, so
            // every early return from inside the template checks still sends the end notification.
            NotifyBeginLoadingTemplates();
            try
            {
                // Check if the resource language is used in the templates.
                if (LanguageIsUsedInTemplates(_templates, resourceLanguageName))
                {
                    // Checks stop at the first hit, in this order: top-level font definitions,
                    // styles, media, texts, templates, then each resource set's font definitions,
                    // media, texts and templates. Resource sets have no style collection to check.
                    return true;
                }
                // Check if the resource language is used in the resource sets.
                foreach (ResourceSet resourceSet in _resourceSets)
                {
                    if (LanguageIsUsedInFontDefinitions(resourceSet.FontDefinitions, resourceLanguageName))
                    {
                        return true;
                    }
                    if (LanguageIsUsedInMedia(resourceSet.Media, resourceLanguageName))
                    {
                        return true;
                    }
                    if (LanguageIsUsedInTexts(resourceSet.Texts, resourceLanguageName))
                    {
                        return true;
                    }
                    if (LanguageIsUsedInTemplates(resourceSet.Templates, resourceLanguageName))
                    {
                        return true;
                    }
                }
            }
            finally
            {
                NotifyEndLoadingTemplates();
            }
            return false;
        }

        /// <summary>
        /// Counts only template references, top-level and per resource set; font definitions,
        /// styles, media and texts are not included, so the count can be zero while
        /// ResourceLanguageIsUsed returns true.
        /// </summary>
        public int GetResourceLanguageReferenceCount(ResourceLanguage resourceLanguage)
        {
            int result = 0;
            NotifyBeginLoadingTemplates();
            result += GetLanguageReferenceCountInTemplates(_templates, resourceLanguage.Name);
            foreach (ResourceSet resourceSet in _resourceSets)
            {
                result += GetLanguageReferenceCountInTemplates(resourceSet.Templates, resourceLanguage.Name);
            }
            NotifyEndLoadingTemplates();
            return result;
        }

        /// <summary>
        /// All calls append to one shared list; the first call handles the top-level templates and
        /// each later call tags its results with the owning resource set's name.
        /// </summary>
        public List<ResourceReference> GetResourceLanguageReferences(ResourceLanguage resourceLanguage)
        {
            List<ResourceReference> result = new List<ResourceReference>();
            NotifyBeginLoadingTemplates();
            GetLanguageReferencesInTemplates("", _templates, resourceLanguage.Name, result);
            foreach (ResourceSet resourceSet in _resourceSets)
            {
                GetLanguageReferencesInTemplates(resourceSet.Name, resourceSet.Templates, resourceLanguage.Name, result);
            }
            NotifyEndLoadingTemplates();
            return result;
        }

        /// <summary>
        /// Renames the resource language.
        /// </summary>
        /// <param name="oldResourceLanguageName">Old name of the resource language.</param>
        /// <param name="newResourceLanguageName">New name of the resource language.</param>
        public void RenameResourceLanguage(string oldResourceLanguageName, string newResourceLanguageName)
        {
            // The new name is validated first; an invalid name throws ArgumentException before
            // anything is changed.
            if (Utils.IsValidIdentifier(newResourceLanguageName))
            {
                // Names that differ only in case count as equal, so a case-only rename such as
                // "english" to "English" does nothing and the stored casing stays as it was.
                if (!oldResourceLanguageName.Equals(newResourceLanguageName, StringComparison.OrdinalIgnoreCase))
                {
                    // Delete the new language if it exists
                    if (ResourceLanguageExists(newResourceLanguageName))
                    {
                        // The default language is never deleted, so renaming onto its name is ignored.
                        if (IsDefaultResourceLanguage(newResourceLanguageName))
                        {
                            return;
                        }
                        // The existing language under the target name is deleted together with all
                        // of its content, so the renamed language takes its place. For example,
                        // renaming "Dutch" to "French" when "French" exists and is not the default
                        // first wipes French from every resource, then relabels Dutch as French.
                        DeleteResourceLanguage(newResourceLanguageName);
                    }
                    // Rename the resource language
                    foreach (ResourceLanguage resourceLanguage in _languages)
                    {
                        // Every entry matching the old name is renamed. If none matches, the loop
                        // changes nothing but the renaming of resources below still runs.
                        if (resourceLanguage.Name.Equals(oldResourceLanguageName, StringComparison.OrdinalIgnoreCase))
                        {
                            resourceLanguage.Name = newResourceLanguageName;
                        }
                    }
                    // Rename the default resource language.
                    if (oldResourceLanguageName.Equals(_defaultLanguageName, StringComparison.OrdinalIgnoreCase))
                    {
                        // The stored default name follows the rename so that later defaults, such
                        // as the font definition created for a new text role, use the new name.
                        _defaultLanguageName = newResourceLanguageName;
                    }
                    // Rename the resource language in the font definitions.
                    RenameLanguageInFontDefinitions(_fontDefinitions, oldResourceLanguageName, newResourceLanguageName);
                    // Rename the resource language in the styles.
                    RenameLanguageInStyles(_styles, oldResourceLanguageName, newResourceLanguageName);
                    // Rename the resource language in the media.
                    RenameLanguageInMedia(_media, oldResourceLanguageName, newResourceLanguageName);
                    // Rename the resource language in the texts.
                    RenameLanguageInTexts(_texts, oldResourceLanguageName, newResourceLanguageName);
                    // Rename the resource language in the templates.
                    NotifyBeginLoadingTemplates();
                    // The rename reaches top-level templates and then each resource set's font
                    // definitions, media, texts and templates, all inside one begin/end
                    // notification pair.
                    RenameLanguageInTemplates(_templates, oldResourceLanguageName, newResourceLanguageName);
                    // Rename the resource language in the resource sets.
                    foreach (ResourceSet resourceSet in _resourceSets)
                    {
                        RenameLanguageInFontDefinitions(resourceSet.FontDefinitions, oldResourceLanguageName, newResourceLanguageName);
                        RenameLanguageInMedia(resourceSet.Media, oldResourceLanguageName, newResourceLanguageName);
                        RenameLanguageInTexts(resourceSet.Texts, oldResourceLanguageName, newResourceLanguageName);
                        RenameLanguageInTemplates(resourceSet.Templates, oldResourceLanguageName, newResourceLanguageName);
                    }
                    NotifyEndLoadingTemplates();
                }
            }
            else
            {
                throw new ArgumentException("Not a valid identifier", newResourceLanguageName);
            }
        }

        /// <summary>
        /// Replaces references of old resource language name by new resource language name.
        /// </summary>
        /// <param name="oldResourceLanguageName">Old name of the resource language.</param>
        /// <param name="newResourceLanguageName">New name of the resource language.</param>
        public void ReplaceResourceLanguageReferences(string oldResourceLanguageName, string newResourceLanguageName)
        {
            // Both names must already be registered languages, otherwise nothing happens. Only
            // templates are rewritten; font definitions, media, texts and styles keep the old
            // language, and neither language entry is removed.
            if (ResourceLanguageExists(oldResourceLanguageName) && ResourceLanguageExists(newResourceLanguageName))
            {
                NotifyBeginLoadingTemplates();
                ReplaceLanguageInTemplates(_templates, oldResourceLanguageName, newResourceLanguageName);
                foreach (ResourceSet resourceSet in _resourceSets)
                {
                    ReplaceLanguageInTemplates(resourceSet.Templates, oldResourceLanguageName, newResourceLanguageName);
                }
                NotifyEndLoadingTemplates();
            }
        }

        /// <summary>
        /// Determines whether [is default resource language] [the specified resource language name].
        /// </summary>
        /// <param name="resourceLanguageName">Name of the resource language.</param>
        /// <returns>
        ///     <c>true</c> if [is default resource language] [the specified resource language name]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsDefaultResourceLanguage(string resourceLanguageName)
        {
            // Compares against the language at index 0, ignoring case; with no languages this
            // throws, because GetDefaultResourceLanguage indexes an empty list.
            return resourceLanguageName.Equals(GetDefaultResourceLanguage().Name, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Text Roles

        /// <summary>
        /// Registers six system text roles, each only if no role with that name exists, so calling
        /// this again leaves existing roles, including user-edited ones, as they are. Each add also
        /// creates a font definition for the role through AddResourceTextRole.
        /// </summary>
        private void GenerateDefaultTextRoles()
        {
            // Question
            if (!ResourceTextRoleExists("Question"))
            {
                AddResourceTextRole(
                    new ResourceTextRole()
                    {
                        Name = "Question",
                        Description = "Question Text",
                        TextRoleType = TextRoleType.System
                    });
            }

            // Description
            if (!ResourceTextRoleExists("Description"))
            {
                AddResourceTextRole(
                    new ResourceTextRole()
                    {
                        Name = "Description",
                        Description = "Description Text",
                        TextRoleType = TextRoleType.System
                    });
            }

            // Tag
            if (!ResourceTextRoleExists("Tag"))
            {
                AddResourceTextRole(
                    new ResourceTextRole()
                    {
                        Name = "Tag",
                        Description = "Tag Text",
                        TextRoleType = TextRoleType.System
                    });
            }

            // Category
            if (!ResourceTextRoleExists("Category"))
            {
                AddResourceTextRole(
                    new ResourceTextRole()
                    {
                        Name = "Category",
                        Description = "Category Text",
                        TextRoleType = TextRoleType.System
                    });
            }

            // Title
            if (!ResourceTextRoleExists("Title"))
            {
                AddResourceTextRole(
                    new ResourceTextRole()
                    {
                        Name = "Title",
                        Description = "(Datamodel) Title",
                        TextRoleType = TextRoleType.System
                    });
            }

            // Message
            if (!ResourceTextRoleExists("Message"))
            {
                AddResourceTextRole(
                    new ResourceTextRole()
                    {
                        Name = "Message",
                        Description = "(Error) Message",
                        TextRoleType = TextRoleType.System
                    });
            }
        }

        /// <summary>
        /// Same rebuild-per-call, case-insensitive sorted copy as the language dictionary; role
        /// names that differ only in case would make Add throw, which AddResourceTextRole prevents.
        /// </summary>
        public SortedDictionary<string, ResourceTextRole> GetResourceTextRolesDictionary()
        {
            SortedDictionary<string, ResourceTextRole>
                result = new SortedDictionary<string, ResourceTextRole>(StringComparer.OrdinalIgnoreCase);
            foreach (ResourceTextRole resourceTextRole in _textRoles)
            {
                result.Add(resourceTextRole.Name, resourceTextRole);
            }
            return result;
        }

        /// <summary>
        /// Keeps only roles whose TextRoleType equals the argument, for example only the System
        /// roles made by GenerateDefaultTextRoles.
        /// </summary>
        public SortedDictionary<string, ResourceTextRole> GetResourceTextRolesDictionary(TextRoleType textRoleType)
        {
            SortedDictionary<string, ResourceTextRole>
                result = new SortedDictionary<string, ResourceTextRole>(StringComparer.OrdinalIgnoreCase);
            foreach (ResourceTextRole resourceTextRole in _textRoles)
            {
                if (resourceTextRole.TextRoleType == textRoleType)
                {
                    result.Add(resourceTextRole.Name, resourceTextRole);
                }
            }
            return result;
        }

        /// <summary>
        /// Returned names are in sorted order, not insertion order.
        /// </summary>
        public List<string> GetResourceTextRoleNames()
        {
            return GetResourceTextRolesDictionary().Keys.ToList();
        }

        public List<string> GetResourceTextRoleNames(TextRoleType textRoleType)
        {
            return GetResourceTextRolesDictionary(textRoleType).Keys.ToList();
        }

        public List<ResourceTextRole> GetResourceTextRoles()
        {
            return GetResourceTextRolesDictionary().Values.ToList();
        }

        public List<ResourceTextRole> GetResourceTextRoles(TextRoleType textRoleType)
        {
            return GetResourceTextRolesDictionary(textRoleType).Values.ToList();
        }

        /// <summary>
        /// Adds a new text role.
        /// </summary>
        /// <param name="resourceTextRole">The resource text role.</param>
        public void AddResourceTextRole(ResourceTextRole resourceTextRole)
        {
            // An invalid name throws ArgumentException; a valid name that already exists, ignoring
            // case, is skipped without error.
            if (Utils.IsValidIdentifier(resourceTextRole.Name))
            {
                if (!ResourceTextRoleExists(resourceTextRole.Name))
                {
                    // A new role also gets a styleable font definition in the top-level font
                    // definitions, keyed by the role name and whatever _defaultLanguageName holds
                    // at this moment, which GenerateDefaultResourceLanguage sets.
                    _textRoles.Add(resourceTextRole);
                    // Create standard font definition.
                    AddStyleableFontDefinition(
                        "", 
                        resourceTextRole.Name, 
                        _defaultLanguageName, 
                        FontType.Question, 
                        new StyleableFontDefinition());
                }
            }
            else
            {
                throw new ArgumentException("Not a valid identifier", resourceTextRole.Name);
            }
        }

        /// <summary>
        /// Deletes the resource text role.
        /// </summary>
        /// <param name="resourceTextRoleName">Name of the resource text role.</param>
        public void DeleteResourceTextRole(string resourceTextRoleName)
        {
            // An unknown role name leaves everything untouched.
            ResourceTextRole resourceTextRoleToDelete = GetResourceTextRole(resourceTextRoleName);
            if (resourceTextRoleToDelete != null)
            {
                // Template references to the role are cleared first, inside one notification
                // bracket covering top-level and per-set templates.
                NotifyBeginLoadingTemplates();
                // Delete the resource text role in the templates.
                DeleteTextRoleInTemplates(_templates, resourceTextRoleName);
                // Delete the resource in the resource sets.
                foreach (ResourceSet resourceSet in _resourceSets)
                {
                    DeleteTextRoleInTemplates(resourceSet.Templates, resourceTextRoleName);
                }
                NotifyEndLoadingTemplates();
                // Delete font definitions in the resource sets
                foreach (ResourceSet resourceSet in _resourceSets)
                {
                    // Delete font definition per resource set
                    ResourceFontDefinition resourceFontDefinitionToDelete =
                        GetResourceFontDefinition(resourceSet.Name, resourceTextRoleName, false);
                    // Each resource set loses at most the one font definition that
                    // GetResourceFontDefinition returns for this role; sets without one are
                    // skipped.
                    if (resourceFontDefinitionToDelete != null)
                    {
                        resourceSet.FontDefinitions.Remove(resourceFontDefinitionToDelete);
                    }
                }
                // Delete font definition
                ResourceFontDefinition resourceFontDefinitionToDeleteInMaster =
                    GetResourceFontDefinition("", resourceTextRoleName, true);
                // The top-level font definition for the role is removed from _fontDefinitions, and
                // only after that is the role entry itself dropped.
                if (resourceFontDefinitionToDeleteInMaster != null)
                {
                    _fontDefinitions.Remove(resourceFontDefinitionToDeleteInMaster);
                }
                // Delete the resource text role.
                _textRoles.Remove(resourceTextRoleToDelete);
            }
        }

        /// <summary>
        /// Gets the resource text role.
        /// </summary>
        /// <param name="resourceTextRoleName">Name of the resource text role.</param>
        /// <returns></returns>
        public ResourceTextRole GetResourceTextRole(string resourceTextRoleName)
        {
            // Each lookup rebuilds the sorted role list through GetResourceTextRoles and scans it,
            // returning the first case-insensitive match or null.
            foreach (ResourceTextRole resourceTextRole in GetResourceTextRoles())
            {
                if (resourceTextRole.Name.Equals(resourceTextRoleName, StringComparison.OrdinalIgnoreCase))
                {
                    return resourceTextRole;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks if the resource text role exists.
        /// </summary>
        /// <param name="resourceTextRoleName">Name of the resource text role.</param>
        /// <returns></returns>
        public bool ResourceTextRoleExists(string resourceTextRoleName)
        {
            return (GetResourceTextRole(resourceTextRoleName) != null);
        }

        /// <summary>
        /// Gets a unique resource text role name.
        /// </summary>
        /// <param name="baseName">The base name.</param>
        /// <returns></returns>
        public string GetUniqueResourceTextRoleName(string baseName)
        {
            if (Utils.IsValidIdentifier(baseName))
            {
                int i = 1;
                // The name list is taken once, so the suffix loop checks against that fixed list;
                // for example with "Hint" and "Hint1" present, "Hint" yields "Hint2".
                List<string> resourceTextRoleNames = GetResourceTextRoleNames();
                // Names are compared without regard to case, like ResourceTextRoleExists.
                if (resourceTextRoleNames.Contains(baseName, StringComparer.OrdinalIgnoreCase))
                {
                    string result = baseName + string.Format("{0}", i);
                    while (resourceTextRoleNames.Contains(result, StringComparer.OrdinalIgnoreCase))
                    {
                        result = baseName + string.Format("{0}", ++i);
                    }
                    return result;
                }
                return baseName;
            }
            else
            {
                throw new ArgumentException("Not a valid identifier", baseName);
            }
        }

        /// <summary>
        /// Resource text role is used.
        /// </summary>
        /// <param name="resourceTextRoleName">Name of the resource text role.</param>
        /// <returns></returns>
        public bool ResourceTextRoleIsUsed(string resourceTextRoleName)
        {
            // Check if the resource text role is used in the font definitions.
            if (TextRoleIsUsedInFontDefinitions(_fontDefinitions, resourceTextRoleName))
            {
                return true;
            }
            // The first font-definition check runs before the bracket; template checks are wrapped
            // in try/finally so the end notification is sent on every early return.
            NotifyBeginLoadingTemplates();
            try
            {
                // Check if the resource text role is used in the templates.
                if (TextRoleIsUsedInTemplates(_templates, resourceTextRoleName))
                {
                    return true;
                }
                // Check if the resource text role is used in the resource sets.
                foreach (ResourceSet resourceSet in _resourceSets)
                {
                    // For each resource set, its font definitions are checked before its
                    // templates, and the first hit ends the search.
                    if (TextRoleIsUsedInFontDefinitions(resourceSet.FontDefinitions, resourceTextRoleName))
                    {
                        return true;
                    }
                    if (TextRoleIsUsedInTemplates(resourceSet.Templates, resourceTextRoleName))
                    {
                        return true;
                    }
                }
            }
            finally
            {
                NotifyEndLoadingTemplates();
            }
            return false;
        }

        /// <summary>
        /// Counts template references only, summed over the top-level templates and every resource
        /// set's templates.
        /// </summary>
        public int GetResourceTextRoleReferenceCount(ResourceTextRole resourceTextRole)
        {
            int result = 0;
            NotifyBeginLoadingTemplates();
            result += GetTextRoleReferenceCountInTemplates(_templates, resourceTextRole.Name);
            foreach (ResourceSet resourceSet in _resourceSets)
            {
                result += GetTextRoleReferenceCountInTemplates(resourceSet.Templates, resourceTextRole.Name);
            }
            NotifyEndLoadingTemplates();
            return result;
        }

        /// <summary>
        /// Results from all template collections are appended to one list, each tagged with the
        /// resource set name passed to the call.
        /// </summary>
        public List<ResourceReference> GetResourceTextRoleReferences(ResourceTextRole resourceTextRole)
        {
            List<ResourceReference> result = new List<ResourceReference>();
            NotifyBeginLoadingTemplates();
            GetTextRoleReferencesInTemplates("", _templates, resourceTextRole.Name, result);
            foreach (ResourceSet resourceSet in _resourceSets)
            {
                GetTextRoleReferencesInTemplates(resourceSet.Name, resourceSet.Templates, resourceTextRole.Name, result);
            }
            NotifyEndLoadingTemplates();
            return result;
        }

        /// <summary>
        /// Renames the resource text role.
        /// </summary>
        /// <param name="oldResourceTextRoleName">Old name of the resource text role.</param>
        /// <param name="newResourceTextRoleName">New name of the resource text role.</param>
        public void RenameResourceTextRole(string oldResourceTextRoleName, string newResourceTextRoleName)
        {
            // An invalid new name throws before any change is made.
            if (Utils.IsValidIdentifier(newResourceTextRoleName))
            {
                // A case-only change is treated as no change, so the stored name keeps its casing.
                if (!oldResourceTextRoleName.Equals(newResourceTextRoleName, StringComparison.OrdinalIgnoreCase))
                {
                    // Delete the new text role if it exists
                    if (ResourceTextRoleExists(newResourceTextRoleName))
                    {
                        // An existing role under the target name is deleted, along with its
                        // template references and font definitions, before the old role takes that
                        // name.
                        DeleteResourceTextRole(newResourceTextRoleName);
                    }
                    // Rename the resource text role
                    foreach (ResourceTextRole resourceTextRole in _textRoles)
                    {
                        // Renames every role entry matching the old name ignoring case; the font
                        // definitions and templates that use it are renamed after this.
                        if (resourceTextRole.Name.Equals(oldResourceTextRoleName, StringComparison.OrdinalIgnoreCase))
                        {
                            resourceTextRole.Name = newResourceTextRoleName;
                        }
                    }
                    // Rename the resource text role in the font definitions.
                    RenameTextRoleInFontDefinitions(_fontDefinitions, oldResourceTextRoleName, newResourceTextRoleName);
                    // Rename the resource text role in the templates.
                    NotifyBeginLoadingTemplates();
                    RenameTextRoleInTemplates(_templates, oldResourceTextRoleName, newResourceTextRoleName);
                    // Rename the resource text role in the resource sets.
                    foreach (ResourceSet resourceSet in _resourceSets)
                    {
                        RenameTextRoleInFontDefinitions(resourceSet.FontDefinitions, oldResourceTextRoleName, newResourceTextRoleName);
                        RenameTextRoleInTemplates(resourceSet.Templates, oldResourceTextRoleName, newResourceTextRoleName);
                    }
                    NotifyEndLoadingTemplates();
                }
            }
            else
            {
                throw new ArgumentException("Not a valid identifier", newResourceTextRoleName);
            }
        }

        /// <summary>
        /// Replaces references of old resource text role name by new resource text role name.
        /// </summary>
        /// <param name="oldResourceTextRoleName">Old name of the resource text role.</param>
        /// <param name="newResourceTextRoleName">New name of the resource text role.</param>
        public void ReplaceResourceTextRoleReferences(string oldResourceTextRoleName, string newResourceTextRoleName)
        {
            // Runs only when both roles exist; it rewrites template references from the old role
            // to the new one and leaves both role entries and all font definitions in place.
            if (ResourceTextRoleExists(oldResourceTextRoleName) && ResourceTextRoleExists(newResourceTextRoleName))
            {
                NotifyBeginLoadingTemplates();
                RenameTextRoleInTemplates(_templates, oldResourceTextRoleName, newResourceTextRoleName);
                foreach (ResourceSet resourceSet in _resourceSets)
                {
                    RenameTextRoleInTemplates(resourceSet.Templates, oldResourceTextRoleName, newResourceTextRoleName);
                }
                NotifyEndLoadingTemplates();
            }
        }

        #endregion

        #region Type References

        /// <summary>
        /// Gets the type references.
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<string, ResourceTypeReference> GetResourceTypeReferencesDictionary()
        {
            // Type references use the same pattern as languages and text roles: a plain list
            // copied into a case-insensitive sorted dictionary on each call.
            SortedDictionary<string, ResourceTypeReference>
                result = new SortedDictionary<string, ResourceTypeReference>(StringComparer.OrdinalIgnoreCase);
            foreach (ResourceTypeReference resourceTypeReference in _typeReferences)
            {
                result.Add(resourceTypeReference.Name, resourceTypeReference);
            }
            return result;
        }

        public List<string> GetResourceTypeReferenceNames()
        {
            return GetResourceTypeReferencesDictionary().Keys.ToList();
        }

        public List<ResourceTypeReference> GetResourceTypeReferences()
        {
            return GetResourceTypeReferencesDictionary().Values.ToList();
        }

        /// <summary>
        /// Adds a new type reference.
        /// </summary>
        /// <param name="resourceTypeReference">The resource type reference.</param>
        public void AddResourceTypeReference(ResourceTypeReference resourceTypeReference)
        {
            // Invalid names throw; a name already present, ignoring case, is skipped without
            // error.
            if (Utils.IsValidIdentifier(resourceTypeReference.Name))
            {
                if (!ResourceTypeReferenceExists(resourceTypeReference.Name))
                {
                    _typeReferences.Add(resourceTypeReference);
                }
            }
            else
            {
                throw new ArgumentException("Not a valid identifier", resourceTypeReference.Name);
            }
        }

        /// <summary>
        /// Deletes the resource type reference.
        /// </summary>
        /// <param name="resourceTypeReferenceName">Name of the resource type reference.</param>
        public void DeleteResourceTypeReference(string resourceTypeReferenceName)
        {
            // Template references are removed inside one notification bracket before the type
            // reference entry is dropped; an unknown name does nothing.
            ResourceTypeReference resourceTypeReferenceToDelete = GetResourceTypeReference(resourceTypeReferenceName);
            if (resourceTypeReferenceToDelete != null)
            {
                NotifyBeginLoadingTemplates();
                // Delete the resource type reference in the templates.
                DeleteTypeReferenceInTemplates(_templates, resourceTypeReferenceName);
                // Delete the resource type reference in the resource sets.
                foreach (ResourceSet resourceSet in _resourceSets)
                {
                    DeleteTypeReferenceInTemplates(resourceSet.Templates, resourceTypeReferenceName);
                }
                NotifyEndLoadingTemplates();
                // Delete the resource type reference.
                _typeReferences.Remove(resourceTypeReferenceToDelete);
            }
        }

        /// <summary>
        /// Gets the resource type reference.
        /// </summary>
        /// <param name="resourceTypeReferenceName">Name of the resource type reference.</param>
        /// <returns></returns>
        public ResourceTypeReference GetResourceTypeReference(string resourceTypeReferenceName)
        {
            // Scans the rebuilt sorted list and returns the first case-insensitive match, or null.
            foreach (ResourceTypeReference resourceTypeReference in GetResourceTypeReferences())
            {
                if (resourceTypeReference.Name.Equals(resourceTypeReferenceName, StringComparison.OrdinalIgnoreCase))
                {
                    return resourceTypeReference;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks if the resource type reference exists.
        /// </summary>
        /// <param name="resourceTypeReferenceName">Name of the resource type reference.</param>
        /// <returns></returns>
        public bool ResourceTypeReferenceExists(string resourceTypeReferenceName)
        {
            return (GetResourceTypeReference(resourceTypeReferenceName) != null);
        }

        /// <summary>
        /// Gets a unique resource type reference name.
        /// </summary>
        /// <param name="baseName">The base name.</param>
        /// <returns></returns>
        public string GetUniqueResourceTypeReferenceName(string baseName)
        {
            if (Utils.IsValidIdentifier(baseName))
            {
                int i = 1;
                // Uses one snapshot of names for the whole suffix search; for example "Person"
                // with "Person" and "Person1" present becomes "Person2".
                List<string> resourceTypeReferenceNames = GetResourceTypeReferenceNames();
                // Names are compared without regard to case, like the existence checks elsewhere.
                if (resourceTypeReferenceNames.Contains(baseName, StringComparer.OrdinalIgnoreCase))
                {
                    string result = baseName + string.Format("{0}", i);
                    while (resourceTypeReferenceNames.Contains(result, StringComparer.OrdinalIgnoreCase))
                    {
                        result = baseName + string.Format("{0}", ++i);
                    }
                    return result;
                }
                return baseName;
            }
            else
            {
                throw new ArgumentException("Not a valid identifier", baseName);
            }
        }

        /// <summary>
        /// Resource type reference is used.
        /// </summary>
        /// <param name="resourceTypeReferenceName">Name of the resource type reference.</param>
        /// <returns></returns>
        public bool ResourceTypeReferenceIsUsed(string resourceTypeReferenceName)
        {
            // Only templates can use a type reference, so only they are checked; try/finally sends
            // the end notification on every return path.
            NotifyBeginLoadingTemplates();
            try
            {
                // Check if the resource type reference is used in the templates.
                if (TypeReferenceIsUsedInTemplates(_templates, resourceTypeReferenceName))
                {
                    return true;
                }
                // Check if the resource type reference is used in the resource sets.
                foreach (ResourceSet resourceSet in _resourceSets)
                {
                    if (TypeReferenceIsUsedInTemplates(resourceSet.Templates, resourceTypeReferenceName))
                    {
                        return true;
                    }
                }
            }
            finally
            {
                NotifyEndLoadingTemplates();
            }
            return false;
        }

        #endregion

        #region Resource Sets

        /// <summary>
        /// Rebuilds resource sets from a folder holding an index.txt file plus one subfolder per
        /// set. Any exception while reading is caught and ignored, and sets added before the
        /// failure stay in place.
        /// </summary>
        private void ImportResourceSets(string path)
        {
            // Without the folder or its index file nothing is imported, and the method falls
            // through to the default-set check.
            if (Directory.Exists(path) && 
                File.Exists(Path.Combine(path, "index.txt")))
            {
                try
                {
                    // The index layout is picked by version number: below 4, exactly 4, 5 to 8, 9
                    // to 20, and 21 or above each use a different meta type. For example, version
                    // 7 fails the first two tests and takes the third branch.
                    if (_versionInfo.VersionNumber < 4)
                    {
                        ResourceSetMeta1[] resourceSetMeta1s =
                            ResourceSetsMeta1.DeserializeFromString(File.ReadAllText(Path.Combine(path, "index.txt"))).ResourceSets;
                        foreach (ResourceSetMeta1 resourceSetMeta in resourceSetMeta1s)
                        {
                            string importPath = Path.Combine(path, resourceSetMeta.Name);
                            // An index entry whose subfolder is missing is skipped, so it produces
                            // no resource set.
                            if (Directory.Exists(importPath))
                            {
                                ResourceSet resourceSet = new ResourceSet();
                                resourceSet.Name = resourceSetMeta.Name;
                                // This layout carries only names, so every set gets the name of
                                // the first style; _styles must hold at least one entry here or an
                                // exception ends the import.
                                resourceSet.Style = _styles[0].Name;
                                // The set is registered before its contents are imported, because
                                // each import call below addresses the target set by name.
                                AddResourceSet(resourceSet);
                                ImportFontDefinitions(Path.Combine(importPath, "FontDefinitions"), resourceSet.Name);
                                ImportMedia(Path.Combine(importPath, "Media"), resourceSet.Name);
                                ImportTexts(Path.Combine(importPath, "Texts"), resourceSet.Name);
                                ImportTemplates(Path.Combine(importPath, "Templates"), resourceSet.Name);
                            }
                        }
                    }
                    else if (_versionInfo.VersionNumber == 4)
                    {
                        // Adds the set condition to the fields read by the oldest layout; the
                        // style still defaults to the first style.
                        ResourceSetMeta2[] resourceSetMeta2s =
                            ResourceSetsMeta2.DeserializeFromString(File.ReadAllText(Path.Combine(path, "index.txt"))).ResourceSets;
                        foreach (ResourceSetMeta2 resourceSetMeta in resourceSetMeta2s)
                        {
                            string importPath = Path.Combine(path, resourceSetMeta.Name);
                            if (Directory.Exists(importPath))
                            {
                                ResourceSet resourceSet = new ResourceSet();
                                resourceSet.Name = resourceSetMeta.Name;
                                resourceSet.Condition = resourceSetMeta.Condition;
                                resourceSet.Style = _styles[0].Name;
                                AddResourceSet(resourceSet);
                                ImportFontDefinitions(Path.Combine(importPath, "FontDefinitions"), resourceSet.Name);
                                ImportMedia(Path.Combine(importPath, "Media"), resourceSet.Name);
                                ImportTexts(Path.Combine(importPath, "Texts"), resourceSet.Name);
                                ImportTemplates(Path.Combine(importPath, "Templates"), resourceSet.Name);
                            }
                        }
                    }
                    else if (_versionInfo.VersionNumber < 9)
                    {
                        // Adds page item count, design size, resize mode and intro and receipt
                        // pages to what the older layouts carried.
                        ResourceSetMeta3[] resourceSetMeta3s =
                            ResourceSetsMeta3.DeserializeFromString(File.ReadAllText(Path.Combine(path, "index.txt"))).ResourceSets;
                        foreach (ResourceSetMeta3 resourceSetMeta in resourceSetMeta3s)
                        {
                            string importPath = Path.Combine(path, resourceSetMeta.Name);
                            if (Directory.Exists(importPath))
                            {
                                ResourceSet resourceSet = new ResourceSet();
                                resourceSet.Name = resourceSetMeta.Name;
                                resourceSet.NumberOfPageItems = resourceSetMeta.NumberOfPageItems;
                                resourceSet.DesignWidth = resourceSetMeta.DesignWidth;
                                resourceSet.DesignHeight = resourceSetMeta.DesignHeight;
                                ResizeMode resizeMode;
                                // An unrecognised or missing resize mode text falls back to the
                                // enum's default value instead of failing the import.
                                if (!System.Enum.TryParse<ResizeMode>(resourceSetMeta.ResizeMode, out resizeMode)) resizeMode = default(ResizeMode);
                                resourceSet.ResizeMode = resizeMode;
                                resourceSet.Condition = resourceSetMeta.Condition;
                                resourceSet.IntroPage = resourceSetMeta.IntroPage;
                                resourceSet.ReceiptPage = resourceSetMeta.ReceiptPage;
                                resourceSet.Style = _styles[0].Name;
                                AddResourceSet(resourceSet);
                                ImportFontDefinitions(Path.Combine(importPath, "FontDefinitions"), resourceSet.Name);
                                ImportMedia(Path.Combine(importPath, "Media"), resourceSet.Name);
                                ImportTexts(Path.Combine(importPath, "Texts"), resourceSet.Name);
                                ImportTemplates(Path.Combine(importPath, "Templates"), resourceSet.Name);
                            }
                        }
                    }
                    else if (_versionInfo.VersionNumber < 21)
                    {
                        // Reads a stored style and abort page; RequiredStyle is not part of this
                        // layout and is set to false.
                        ResourceSetMeta4[] resourceSetMeta4s =
                            ResourceSetsMeta4.DeserializeFromString(File.ReadAllText(Path.Combine(path, "index.txt"))).ResourceSets;
                        foreach (ResourceSetMeta4 resourceSetMeta in resourceSetMeta4s)
                        {
                            string importPath = Path.Combine(path, resourceSetMeta.Name);
                            if (Directory.Exists(importPath))
                            {
                                ResourceSet resourceSet = new ResourceSet();
                                resourceSet.Name = resourceSetMeta.Name;
                                resourceSet.NumberOfPageItems = resourceSetMeta.NumberOfPageItems;
                                resourceSet.DesignWidth = resourceSetMeta.DesignWidth;
                                resourceSet.DesignHeight = resourceSetMeta.DesignHeight;
                                ResizeMode resizeMode;
                                if (!System.Enum.TryParse<ResizeMode>(resourceSetMeta.ResizeMode, out resizeMode)) resizeMode = default(ResizeMode);
                                resourceSet.ResizeMode = resizeMode;
                                resourceSet.Condition = resourceSetMeta.Condition;
                                resourceSet.IntroPage = resourceSetMeta.IntroPage;
                                resourceSet.ReceiptPage = resourceSetMeta.ReceiptPage;
                                resourceSet.Style = resourceSetMeta.Style;
                                // An empty or missing stored style falls back to the first style's
                                // name.
                                if (string.IsNullOrEmpty(resourceSet.Style)) resourceSet.Style = _styles[0].Name;
                                resourceSet.RequiredStyle = false;
                                resourceSet.AbortPage = resourceSetMeta.AbortPage;
                                AddResourceSet(resourceSet);
                                ImportFontDefinitions(Path.Combine(importPath, "FontDefinitions"), resourceSet.Name);
                                ImportMedia(Path.Combine(importPath, "Media"), resourceSet.Name);
                                ImportTexts(Path.Combine(importPath, "Texts"), resourceSet.Name);
                                ImportTemplates(Path.Combine(importPath, "Templates"), resourceSet.Name);
                            }
                        }
                    }
                    else
                    {
                        // The current layout's resource set list is copied to an array before the
                        // loop.
                        ResourceSetMeta[] resourceSetMetas = 
                            ResourceSetsMeta.DeserializeFromString(File.ReadAllText(Path.Combine(path, "index.txt"))).ResourceSets.ToArray();
                        foreach (ResourceSetMeta resourceSetMeta in resourceSetMetas)
                        {
                            string importPath = Path.Combine(path, resourceSetMeta.Name);
                            if (Directory.Exists(importPath))
                            {
                                ResourceSet resourceSet = new ResourceSet();
                                resourceSet.Name = resourceSetMeta.Name;
                                resourceSet.NumberOfPageItems = resourceSetMeta.NumberOfPageItems;
                                resourceSet.DesignWidth = resourceSetMeta.DesignWidth;
                                resourceSet.DesignHeight = resourceSetMeta.DesignHeight;
                                ResizeMode resizeMode;
                                if (!System.Enum.TryParse<ResizeMode>(resourceSetMeta.ResizeMode, out resizeMode)) resizeMode = default(ResizeMode);
                                resourceSet.ResizeMode = resizeMode;
                                resourceSet.Condition = resourceSetMeta.Condition;
                                resourceSet.IntroPage = resourceSetMeta.IntroPage;
                                resourceSet.ReceiptPage = resourceSetMeta.ReceiptPage;
                                resourceSet.Style = resourceSetMeta.Style;
                                if (string.IsNullOrEmpty(resourceSet.Style)) resourceSet.Style = _styles[0].Name;
                                // Only this layout stores RequiredStyle, so it is copied from the
                                // index instead of being forced to false.
                                resourceSet.RequiredStyle = resourceSetMeta.RequiredStyle;
                                resourceSet.AbortPage = resourceSetMeta.AbortPage;
                                AddResourceSet(resourceSet);
                                ImportFontDefinitions(Path.Combine(importPath, "FontDefinitions"), resourceSet.Name);
                                ImportMedia(Path.Combine(importPath, "Media"), resourceSet.Name);
                                ImportTexts(Path.Combine(importPath, "Texts"), resourceSet.Name);
                                ImportTemplates(Path.Combine(importPath, "Templates"), resourceSet.Name);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            // Runs whether or not the import happened or succeeded, so the database always ends
            // with at least one resource set.
            if (_resourceSets.Count == 0)
            {
                GenerateDefaultResourceSet();
            }
        }

        #endregion
    }
}
