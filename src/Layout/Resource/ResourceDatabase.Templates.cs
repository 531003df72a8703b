/*
 * Manages page templates at two levels: database-wide lists per TemplateTarget in _templates, and
 * per-set lists in each ResourceSet's Templates, where a null or empty set name selects the
 * database level. Each ResourceTemplate holds one TemplateWrapper per language name, and a new
 * template must start with the default language. Every lookup goes through
 * GetResourceTemplatesDictionary, which for a set can merge inherited database templates into free
 * Index slots. Renames and deletions first change the template and then walk all templates and
 * resource sets to rewrite or strip references to it. The file also holds the style helpers and
 * maps a set's intro, receipt and abort pages to template targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.Resource.Import;
using PritaNor.Blaise.Layout.Resource.DataLayer;

namespace PritaNor.Blaise.Layout.Resource
{
    public partial class ResourceDatabase
    {
        #region Templates

        /// <summary>
        /// Rewrites references from oldTemplateName to newTemplateName inside every language
        /// version of every template in the given collection. The lists of all targets are visited,
        /// not only the list for templateTarget, because the target is handed to RenameResource
        /// along with the names rather than used to pick a list. This method is called for the
        /// database-level collection and for each resource set's collection.
        /// </summary>
        private void RenameTemplateInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates,
            TemplateTarget templateTarget, string oldTemplateName, string newTemplateName)
        {
            foreach (var templatesEntry in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templatesEntry.Value)
                {
                    foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
                    {
                        templateWrapper.Template.RenameResource(ResourceKind.Template, oldTemplateName, newTemplateName, templateTarget);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the collection in the same way as RenameTemplateInTemplates, but asks each
        /// Template to drop its references to templateName of templateTarget. The ResourceTemplate
        /// entries themselves stay in their lists.
        /// </summary>
        private void DeleteTemplateInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates,
            TemplateTarget templateTarget, string templateName)
        {
            foreach (var templatesEntry in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templatesEntry.Value)
                {
                    foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
                    {
                        templateWrapper.Template.DeleteResource(ResourceKind.Template, templateName, templateTarget);
                    }
                }
            }
        }

        /// <summary>
        /// Sums GetResourceReferenceCount over every language version of every template of every
        /// target. Each language version counts on its own, so one template whose English and
        /// French versions both hold the reference adds 2.
        /// </summary>
        private int GetTemplateReferenceCountInTemplates(Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates,
            TemplateTarget templateTarget, string templateName)
        {
            int referenceCount = 0;
            foreach (var templatesEntry in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templatesEntry.Value)
                {
                    foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
                    {
                        referenceCount += templateWrapper.Template.GetResourceReferenceCount(ResourceKind.Template, templateName, templateTarget);
                    }
                }
            }
            return referenceCount;
        }

        /// <summary>
        /// Appends to result instead of returning a new list, so callers can gather references from
        /// several collections into one list. Each hit is labelled as coming from a page. Its
        /// subtype is the containing template's own target and its element name is that template's
        /// name. resourceSetName is empty for database-level templates.
        /// </summary>
        private void GetTemplateReferencesInTemplates(string resourceSetName, Dictionary<TemplateTarget, List<ResourceTemplate>> allTemplates,
            TemplateTarget templateTarget, string templateName,
            List<ResourceReference> result)
        {
            foreach (var templatesEntry in allTemplates)
            {
                foreach (ResourceTemplate resourceTemplate in templatesEntry.Value)
                {
                    foreach (TemplateWrapper templateWrapper in resourceTemplate.Values)
                    {
                        // The subtype comes from the containing template's TemplateTarget
                        // property, not from templatesEntry.Key.
                        templateWrapper.Template.GetResourceReferences(resourceSetName,
                            ResourceElementType.Page, resourceTemplate.TemplateTarget.ToString(), resourceTemplate.Name,
                            ResourceKind.Template, templateName, templateTarget, result);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the name-to-template map that every other lookup in this file reads from. A null
        /// or empty set name returns the database-level list. A set name alone returns that set's
        /// list, or an empty map if no set has that name. With includeDatabaseLevelTemplates, the
        /// set's templates are merged with the database templates that no set template hides by
        /// name, and the entries are added in ascending Index order. An exact duplicate name makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public Dictionary<string, ResourceTemplate> GetResourceTemplatesDictionary(string resourceSetName, TemplateTarget templateTarget, bool includeDatabaseLevelTemplates)
        {
            Dictionary<string, ResourceTemplate> dictionary = new Dictionary<string, ResourceTemplate>();
            // includeDatabaseLevelTemplates has no effect here, because database templates are the
            // only ones returned.
            if (String.IsNullOrEmpty(resourceSetName))
            {
                foreach (ResourceTemplate resourceTemplate in _templates[templateTarget])
                {
                    dictionary.Add(resourceTemplate.Name, resourceTemplate);
                }
            }
            else if (!includeDatabaseLevelTemplates)
            {
                ResourceSet resourceSet = GetResourceSet(resourceSetName);
                // An unknown set gives an empty map, so set-level lookups by name then return null
                // instead of throwing.
                if (resourceSet != null)
                {
                    foreach (ResourceTemplate resourceTemplate in resourceSet.Templates[templateTarget])
                    {
                        dictionary.Add(resourceTemplate.Name, resourceTemplate);
                    }
                }
            }
            else
            {
                // The keys are ResourceTemplate.Index values, so the set's own order survives the
                // merge. itemNames ignores case, so a set template "Main" hides a database
                // template "main".
                SortedDictionary<int, ResourceTemplate> resourceTemplateSortedList = new SortedDictionary<int, ResourceTemplate>();
                SortedDictionary<string, bool> itemNames = new SortedDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
                ResourceSet resourceSet = GetResourceSet(resourceSetName);
                if (resourceSet != null)
                {
                    foreach (ResourceTemplate resourceTemplate in resourceSet.Templates[templateTarget])
                    {
                        // When two set templates share an Index, only the first one is kept in the
                        // merged result, yet both names still hide database templates.
                        if (!resourceTemplateSortedList.ContainsKey(resourceTemplate.Index))
                        {
                            resourceTemplateSortedList.Add(resourceTemplate.Index, resourceTemplate);
                        }
                        // SortedDictionary.Add throws ArgumentException if two set templates have
                        // names that are equal when case is ignored.
                        itemNames.Add(resourceTemplate.Name, true);
                    }
                }
                //merge with database templates - each goes to the first empty index
                int index = 0;
                // Database templates take the free slots in their list order. index is not reset
                // between them, so each search starts at the last slot filled. Example: set
                // templates A at 0 and B at 2, with database templates X, Y, A. X goes to 1, Y
                // passes 1 and 2 and goes to 3, and database A is hidden, giving A, X, B, Y.
                foreach (ResourceTemplate resourceTemplate in _templates[templateTarget])
                {
                    if (!itemNames.ContainsKey(resourceTemplate.Name))
                    {
                        // Without a set, or with a set that has no templates, no slot is taken and
                        // the database templates land at 0, 1, 2 in their list order.
                        while (resourceTemplateSortedList.ContainsKey(index))
                        {
                            index++;
                        }
                        resourceTemplateSortedList.Add(index, resourceTemplate);
                    }
                }
                // Entries are added in ascending index order with no removals in between, and
                // GetResourceTemplates and IndexOfResourceTemplate read them back in that order.
                foreach (ResourceTemplate resourceTemplate in resourceTemplateSortedList.Values)
                {
                    dictionary.Add(resourceTemplate.Name, resourceTemplate);
                }
            }
            return dictionary;
        }

        public List<string> GetResourceTemplateNames(string resourceSetName, TemplateTarget templateTarget, bool includeDatabaseLevelTemplates)
        {
            return GetResourceTemplatesDictionary(resourceSetName, templateTarget, includeDatabaseLevelTemplates).Keys.ToList();
        }

        /// <summary>
        /// Each call rebuilds the dictionary, so the returned list is a fresh copy. Adding to or
        /// removing from it leaves the stored lists unchanged, but the ResourceTemplate objects in
        /// it are the stored ones.
        /// </summary>
        public List<ResourceTemplate> GetResourceTemplates(string resourceSetName, TemplateTarget templateTarget, bool includeDatabaseLevelTemplates)
        {
            return GetResourceTemplatesDictionary(resourceSetName, templateTarget, includeDatabaseLevelTemplates).Values.ToList();
        }

        /// <summary>
        /// Appends without checking for an existing name or Index, so callers such as AddTemplate
        /// look the name up first. An invalid name throws before anything is stored, while an
        /// unknown set name stores nothing and does not throw.
        /// </summary>
        private void AddResourceTemplate(string resourceSetName, TemplateTarget templateTarget, ResourceTemplate resourceTemplate)
        {
            if (Utils.IsValidIdentifier(resourceTemplate.Name))
            {
                if (String.IsNullOrEmpty(resourceSetName))
                {
                    _templates[templateTarget].Add(resourceTemplate);
                }
                else
                {
                    ResourceSet resourceSet = GetResourceSet(resourceSetName);
                    if (resourceSet != null)
                    {
                        resourceSet.Templates[templateTarget].Add(resourceTemplate);
                    }
                }
            }
            else
            {
                // The template name goes in the exception's parameter-name slot.
                throw new ArgumentException("Not a valid identifier", resourceTemplate.Name);
            }
        }

        /// <summary>
        /// Looks only at the given level (includeDatabaseLevelTemplates is false), so a set name
        /// cannot delete a database template that the set only inherits. An unknown name does
        /// nothing. At database level the template leaves the list first, and then references to it
        /// are stripped from database templates and from every resource set. At set level only that
        /// set's properties and templates are cleaned, without the Notify calls.
        /// </summary>
        public void DeleteResourceTemplate(string resourceSetName, TemplateTarget templateTarget, string resourceTemplateName)
        {
            ResourceTemplate resourceTemplate = GetResourceTemplate(resourceSetName, templateTarget, resourceTemplateName, false);
            if (resourceTemplate != null)
            {
                if (String.IsNullOrEmpty(resourceSetName))
                {
                    _templates[templateTarget].Remove(resourceTemplate);
                    // The Begin and End calls enclose the whole cleaning pass over the database
                    // templates and every set.
                    NotifyBeginLoadingTemplates();
                    DeleteTemplateInTemplates(_templates, templateTarget, resourceTemplateName);
                    foreach (ResourceSet rs in _resourceSets)
                    {
                        // A set's own properties, such as IntroPage, can name a database template,
                        // so each set's properties are cleaned as well as its templates.
                        DeleteTemplateInResourceSet(rs, templateTarget, resourceTemplateName);
                        DeleteTemplateInTemplates(rs.Templates, templateTarget, resourceTemplateName);
                    }
                    NotifyEndLoadingTemplates();
                }
                else
                {
                    ResourceSet resourceSet = GetResourceSet(resourceSetName);
                    if (resourceSet != null)
                    {
                        // At set level the set's properties are cleaned before the template is
                        // removed from the list. At database level the removal comes first.
                        DeleteTemplateInResourceSet(resourceSet, templateTarget, resourceTemplateName);
                        resourceSet.Templates[templateTarget].Remove(resourceTemplate);
                        DeleteTemplateInTemplates(resourceSet.Templates, templateTarget, resourceTemplateName);
                    }
                }
            }
        }

        /// <summary>
        /// Runs a linear search that ignores case over a freshly built list, so each call pays for
        /// a full GetResourceTemplatesDictionary build. With includeDatabaseLevelTemplates, a
        /// set-level call can return a database ResourceTemplate object, and changes to that object
        /// affect every set that inherits it.
        /// </summary>
        public ResourceTemplate GetResourceTemplate(string resourceSetName, TemplateTarget templateTarget, string resourceTemplateName, bool includeDatabaseLevelTemplates)
        {
            foreach (ResourceTemplate resourceTemplate in GetResourceTemplates(resourceSetName, templateTarget, includeDatabaseLevelTemplates))
            {
                if (resourceTemplate.Name.Equals(resourceTemplateName, StringComparison.OrdinalIgnoreCase))
                {
                    return resourceTemplate;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the position in the ordered list from GetResourceTemplates, not the template's
        /// Index property, and returns -1 when the name is absent. Example: set templates A at 0
        /// and B at 5 plus database template X merge to A, X, B, so B has Index 5 but position 2.
        /// </summary>
        public int IndexOfResourceTemplate(string resourceSetName, TemplateTarget templateTarget, string resourceTemplateName, bool includeDatabaseLevelTemplates)
        {
            List<ResourceTemplate> resourceTemplates = GetResourceTemplates(resourceSetName, templateTarget, includeDatabaseLevelTemplates);
            for (int i = 0; i < resourceTemplates.Count; i++)
            {
                if (resourceTemplates[i].Name.Equals(resourceTemplateName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        public bool ResourceTemplateExists(string resourceSetName, TemplateTarget templateTarget, string resourceTemplateName, bool includeDatabaseLevelTemplates)
        {
            return (GetResourceTemplate(resourceSetName, templateTarget, resourceTemplateName, includeDatabaseLevelTemplates) != null);
        }

        /// <summary>
        /// Treats a template as the default when it is the first entry of any target's
        /// database-level list, compared with ==. Set-level lists are never consulted, so a
        /// template that lives only in a set is never the default.
        /// </summary>
        public bool IsDefaultResourceTemplate(ResourceTemplate resourceTemplate)
        {
            foreach (var templatesEntry in _templates)
            {
                if (templatesEntry.Value.Count > 0 && templatesEntry.Value[0] == resourceTemplate)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The name must be a valid identifier before any suffix is added. Digits are added from 1
        /// up until the name is free, for example "Page", "Page1", "Page2" gives "Page3". The check
        /// counts database templates too and ignores case.
        /// </summary>
        public string GetUniqueResourceTemplateName(string resourceSetName, TemplateTarget templateTarget, string baseName)
        {
            // The base name is checked before any digit is added, so a valid base always gives a
            // valid result.
            if (!Utils.IsValidIdentifier(baseName))
            {
                throw new ArgumentException("Not a valid identifier", baseName);
            }
            int i = 1;

            // With an empty set name only database templates are listed. With a set name, the
            // set's templates and every inherited database template are checked, so the new name
            // neither clashes with a set template nor hides a database one.
            List<string> resourceTemplateNames = GetResourceTemplateNames(resourceSetName, templateTarget, true);
            if (resourceTemplateNames.Contains(baseName, StringComparer.OrdinalIgnoreCase))
            {
                // The first candidate uses i = 1 and the loop pre-increments, so no number is
                // skipped or tried twice.
                string name = baseName + String.Format("{0}", i);
                while (resourceTemplateNames.Contains(name, StringComparer.OrdinalIgnoreCase))
                {
                    name = baseName + String.Format("{0}", ++i);
                }
                return name;
            }
            else
            {
                return baseName;
            }
        }

        /// <summary>
        /// Returns false at once when the template does not exist at the given level. A
        /// database-level search covers database templates and every set's properties and
        /// templates, while a set-level search covers only that set. The first hit returns
        /// immediately without checking the rest.
        /// </summary>
        public bool ResourceTemplateIsUsed(string resourceSetName, TemplateTarget templateTarget, string resourceTemplateName)
        {
            if (GetResourceTemplate(resourceSetName, templateTarget, resourceTemplateName, false) != null)
            {
                if (String.IsNullOrEmpty(resourceSetName))
                {
                    NotifyBeginLoadingTemplates();
                    // The try/finally makes NotifyEndLoadingTemplates run even when an early
                    // return leaves the search.
                    try
                    {
                        if (TemplateIsUsedInTemplates(_templates, templateTarget, resourceTemplateName))
                        {
                            return true;
                        }
                        // The loop checks each set's properties first and then that set's
                        // templates, in the order _resourceSets yields them.
                        foreach (ResourceSet i in _resourceSets)
                        {
                            if (TemplateIsUsedInResourceSet(i, templateTarget, resourceTemplateName))
                            {
                                return true;
                            }
                            if (TemplateIsUsedInTemplates(i.Templates, templateTarget, resourceTemplateName))
                            {
                                return true;
                            }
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
                        if (this.TemplateIsUsedInResourceSet(resourceSet, templateTarget, resourceTemplateName))
                        {
                            return true;
                        }
                        if (TemplateIsUsedInTemplates(resourceSet.Templates, templateTarget, resourceTemplateName))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Covers the same scope as ResourceTemplateIsUsed but adds up every hit instead of
        /// stopping at the first. The target and name are read from resourceTemplate, so a null
        /// argument throws NullReferenceException. The template's existence at that level is not
        /// checked. An unknown set name gives 0.
        /// </summary>
        public int GetResourceTemplateReferenceCount(string resourceSetName, ResourceTemplate resourceTemplate)
        {
            int referenceCount = 0;

            if (String.IsNullOrEmpty(resourceSetName))
            {
                NotifyBeginLoadingTemplates();
                referenceCount += GetTemplateReferenceCountInTemplates(_templates, resourceTemplate.TemplateTarget, resourceTemplate.Name);
                foreach (ResourceSet rs in _resourceSets)
                {
                    referenceCount += GetTemplateReferenceCountInResourceSet(rs, resourceTemplate.TemplateTarget, resourceTemplate.Name);
                    // Each set contributes its property hits and then the hits in its templates,
                    // with each language version counted separately.
                    referenceCount += GetTemplateReferenceCountInTemplates(rs.Templates, resourceTemplate.TemplateTarget, resourceTemplate.Name);
                }
                NotifyEndLoadingTemplates();
            }
            else
            {
                ResourceSet resourceSet = GetResourceSet(resourceSetName);
                if (resourceSet != null)
                {
                    NotifyBeginLoadingTemplates();
                    referenceCount += GetTemplateReferenceCountInResourceSet(resourceSet, resourceTemplate.TemplateTarget, resourceTemplate.Name);
                    referenceCount += GetTemplateReferenceCountInTemplates(resourceSet.Templates, resourceTemplate.TemplateTarget, resourceTemplate.Name);
                    NotifyEndLoadingTemplates();
                }
            }
            return referenceCount;
        }

        /// <summary>
        /// Gathers all references into one list in a fixed order: database templates first, then
        /// for each set its own properties followed by its templates. References in database-level
        /// templates carry an empty set name. A set name limits the search to that set's properties
        /// and templates.
        /// </summary>
        public List<ResourceReference> GetResourceTemplateReferences(string resourceSetName, ResourceTemplate resourceTemplate)
        {
            List<ResourceReference> resourceReferences = new List<ResourceReference>();
            if (String.IsNullOrEmpty(resourceSetName))
            {
                NotifyBeginLoadingTemplates();
                // An empty string marks references found in database-level templates.
                GetTemplateReferencesInTemplates("", _templates, resourceTemplate.TemplateTarget, resourceTemplate.Name, resourceReferences);
                foreach (ResourceSet rs in _resourceSets)
                {
                    GetTemplateReferencesInResourceSet(rs, resourceTemplate.TemplateTarget, resourceTemplate.Name, resourceReferences);
                    GetTemplateReferencesInTemplates(rs.Name, rs.Templates, resourceTemplate.TemplateTarget, resourceTemplate.Name, resourceReferences);
                }
                NotifyEndLoadingTemplates();
            }
            else
            {
                ResourceSet resourceSet = GetResourceSet(resourceSetName);
                if (resourceSet != null)
                {
                    NotifyBeginLoadingTemplates();
                    GetTemplateReferencesInResourceSet(resourceSet, resourceTemplate.TemplateTarget, resourceTemplate.Name, resourceReferences);
                    GetTemplateReferencesInTemplates(resourceSet.Name, resourceSet.Templates, resourceTemplate.TemplateTarget, resourceTemplate.Name, resourceReferences);
                    NotifyEndLoadingTemplates();
                }
            }
            return resourceReferences;
        }

        /// <summary>
        /// The new name must be a valid identifier, or ArgumentException is thrown. A rename that
        /// changes only letter case is ignored, because the comparison ignores case. An unknown old
        /// name does nothing. References are rewritten in the same scope that
        /// DeleteResourceTemplate cleans: everything at database level, or one set and its
        /// templates.
        /// </summary>
        public void RenameResourceTemplate(string resourceSetName, TemplateTarget templateTarget, string oldResourceTemplateName, string newResourceTemplateName)
        {
            if (Utils.IsValidIdentifier(newResourceTemplateName))
            {
                if (!oldResourceTemplateName.Equals(newResourceTemplateName, StringComparison.OrdinalIgnoreCase))
                {
                    ResourceTemplate resourceTemplate = GetResourceTemplate(resourceSetName, templateTarget, oldResourceTemplateName, false);
                    if (resourceTemplate != null)
                    {
                        // Example: renaming A to B while B exists. B is deleted and references to
                        // B are stripped, then A becomes B and references to A are rewritten to B,
                        // so every remaining B reference points to the renamed template.
                        if (ResourceTemplateExists(resourceSetName, templateTarget, newResourceTemplateName, false))
                        {
                            DeleteResourceTemplate(resourceSetName, templateTarget, newResourceTemplateName);
                        }
                        // The name changes before references are rewritten, so from here on
                        // lookups by the old name fail.
                        resourceTemplate.Name = newResourceTemplateName;
                        if (String.IsNullOrEmpty(resourceSetName))
                        {
                            NotifyBeginLoadingTemplates();
                            // The rewrite covers database templates, every set's properties and
                            // every set's templates, all within one Begin/End pair.
                            RenameTemplateInTemplates(_templates, templateTarget, oldResourceTemplateName, newResourceTemplateName);
                            foreach (ResourceSet rs in _resourceSets)
                            {
                                RenameTemplateInResourceSet(rs, templateTarget, oldResourceTemplateName, newResourceTemplateName);
                                RenameTemplateInTemplates(rs.Templates, templateTarget, oldResourceTemplateName, newResourceTemplateName);
                            }
                            NotifyEndLoadingTemplates();
                        }
                        else
                        {
                            ResourceSet resourceSet = GetResourceSet(resourceSetName);
                            if (resourceSet != null)
                            {
                                RenameTemplateInResourceSet(resourceSet, templateTarget, oldResourceTemplateName, newResourceTemplateName);
                                RenameTemplateInTemplates(resourceSet.Templates, templateTarget, oldResourceTemplateName, newResourceTemplateName);
                            }
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentException("Not a valid identifier", newResourceTemplateName);
            }
        }

        /// <summary>
        /// At database level the template moves to position 0 of its list, which makes it the
        /// default according to IsDefaultResourceTemplate. At set level, order lives in both the
        /// Index property and the list position. The template steps down one Index at a time,
        /// swapping with whichever template holds the Index below, until its Index is 0.
        /// </summary>
        public void MoveResourceTemplateTop(string resourceSetName, TemplateTarget templateTarget, string resourceTemplateName)
        {
            ResourceTemplate resourceTemplate = GetResourceTemplate(resourceSetName, templateTarget, resourceTemplateName, false);
            if (resourceTemplate != null)
            {
                if (!String.IsNullOrEmpty(resourceSetName))
                {
                    // Example: list A at 0, B at 1, C at 2, moving C. The first pass makes B 2 and
                    // C 1, with list A, C, B. The second pass makes A 1 and C 0, with list C, A,
                    // B. newIndex is then -1 and the loop ends.
                    int newIndex = resourceTemplate.Index - 1;
                    while (newIndex >= 0)
                    {
                        ResourceSet resourceSet = GetResourceSet(resourceSetName);
                        if (resourceSet != null)
                        {
                            List<ResourceTemplate> pageTemplates = resourceSet.Templates[templateTarget];
                            ResourceTemplate swapResourceTemplate = null;
                            foreach (ResourceTemplate iterateResourceTemplate in pageTemplates)
                            {
                                if (iterateResourceTemplate.Index == newIndex)
                                {
                                    swapResourceTemplate = iterateResourceTemplate;
                                    swapResourceTemplate.Index++;
                                    break;
                                }
                            }
                            // If no template holds the lower Index, only this template's Index
                            // drops and the list order stays, so each pass lowers Index by one.
                            resourceTemplate.Index = newIndex;
                            if (swapResourceTemplate != null)
                            {
                                // The list swap moves the template one slot earlier, so the list
                                // keeps matching Index order only if the two matched before the
                                // move.
                                int i = pageTemplates.IndexOf(resourceTemplate);
                                pageTemplates.RemoveAt(i);
                                pageTemplates.Insert(i - 1, resourceTemplate);
                            }
                        }
                        newIndex = resourceTemplate.Index - 1;
                    }
                }
                else
                {
                    List<ResourceTemplate> resourceTemplates = _templates[templateTarget];
                    int index = resourceTemplates.IndexOf(resourceTemplate);
                    if (index > 0)
                    {
                        resourceTemplates.RemoveAt(index);
                        resourceTemplates.Insert(0, resourceTemplate);
                    }
                }
            }
        }

        /// <summary>
        /// Makes one step of the swap used by MoveResourceTemplateTop. At set level the template
        /// takes Index - 1, the holder of that Index takes one more, and their list positions swap.
        /// At Index 0 nothing changes. At database level the template swaps list positions with the
        /// previous entry, and the first entry stays where it is.
        /// </summary>
        public void MoveResourceTemplateUp(string resourceSetName, TemplateTarget templateTarget, string resourceTemplateName)
        {
            ResourceTemplate resourceTemplate = GetResourceTemplate(resourceSetName, templateTarget, resourceTemplateName, false);
            if (resourceTemplate != null)
            {
                if (!String.IsNullOrEmpty(resourceSetName))
                {
                    int newIndex = resourceTemplate.Index - 1;
                    if (newIndex >= 0)
                    {
                        ResourceSet resourceSet = GetResourceSet(resourceSetName);
                        if (resourceSet != null)
                        {
                            List<ResourceTemplate> pageTemplates = resourceSet.Templates[templateTarget];
                            ResourceTemplate swapResourceTemplate = null;
                            foreach (ResourceTemplate iterateResourceTemplate in pageTemplates)
                            {
                                if (iterateResourceTemplate.Index == newIndex)
                                {
                                    swapResourceTemplate = iterateResourceTemplate;
                                    swapResourceTemplate.Index++;
                                    break;
                                }
                            }
                            resourceTemplate.Index = newIndex;
                            if (swapResourceTemplate != null)
                            {
                                int i = pageTemplates.IndexOf(resourceTemplate);
                                pageTemplates.RemoveAt(i);
                                pageTemplates.Insert(i - 1, resourceTemplate);
                            }
                        }
                    }
                }
                else
                {
                    List<ResourceTemplate> resourceTemplates = _templates[templateTarget];
                    int index = resourceTemplates.IndexOf(resourceTemplate);
                    if (index > 0)
                    {
                        resourceTemplates.RemoveAt(index);
                        resourceTemplates.Insert(index - 1, resourceTemplate);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors MoveResourceTemplateUp. At set level the template takes Index + 1, the holder of
        /// that Index gets one less, and the template moves one slot later in the list. At database
        /// level it swaps list positions with the next entry.
        /// </summary>
        public void MoveResourceTemplateDown(string resourceSetName, TemplateTarget templateTarget, string resourceTemplateName)
        {
            ResourceTemplate resourceTemplate = GetResourceTemplate(resourceSetName, templateTarget, resourceTemplateName, false);
            if (resourceTemplate != null)
            {
                if (!String.IsNullOrEmpty(resourceSetName))
                {
                    int newIndex = resourceTemplate.Index + 1;

                    // The set is dereferenced directly. It exists here because GetResourceTemplate
                    // found the template in that set's list.
                    List<ResourceTemplate> pageTemplates = GetResourceSet(resourceSetName).Templates[templateTarget];
                    ResourceTemplate swapResourceTemplate = null;
                    foreach (ResourceTemplate iterateResourceTemplate in pageTemplates)
                    {
                        if (iterateResourceTemplate.Index == newIndex)
                        {
                            swapResourceTemplate = iterateResourceTemplate;
                            swapResourceTemplate.Index--;
                            break;
                        }
                    }
                    // When no template holds Index + 1, only this template's Index changes and the
                    // list order stays.
                    resourceTemplate.Index = newIndex;
                    if (swapResourceTemplate != null)
                    {
                        int i = pageTemplates.IndexOf(resourceTemplate);
                        pageTemplates.RemoveAt(i);
                        pageTemplates.Insert(i + 1, resourceTemplate);
                    }
                }
                else
                {
                    List<ResourceTemplate> resourceTemplates = _templates[templateTarget];
                    int index = resourceTemplates.IndexOf(resourceTemplate);
                    // The last entry and a missing entry (IndexOf returns -1) are left where they
                    // are.
                    if (index >= 0 && index < resourceTemplates.Count - 1)
                    {
                        resourceTemplates.RemoveAt(index);
                        resourceTemplates.Insert(index + 1, resourceTemplate);
                    }
                }
            }
        }

        /// <summary>
        /// At set level the MoveResourceTemplateDown step repeats until no template holds the next
        /// Index. Example: A at 0, B at 1, C at 2, moving A. B becomes 0 with list B, A, C. Then C
        /// becomes 1 with list B, C, A. Then no template holds Index 3, which ends the loop. At
        /// database level the template moves to the end of its list.
        /// </summary>
        public void MoveResourceTemplateBottom(string resourceSetName, TemplateTarget templateTarget, string resourceTemplateName)
        {
            ResourceTemplate resourceTemplate = GetResourceTemplate(resourceSetName, templateTarget, resourceTemplateName, false);
            if (resourceTemplate != null)
            {
                if (!String.IsNullOrEmpty(resourceSetName))
                {
                    int newIndex = resourceTemplate.Index + 1;
                    bool done = false;
                    while (!done)
                    {
                        List<ResourceTemplate> pageTemplates = GetResourceSet(resourceSetName).Templates[templateTarget];
                        ResourceTemplate swapResourceTemplate = null;
                        foreach (ResourceTemplate iterateResourceTemplate in pageTemplates)
                        {
                            if (iterateResourceTemplate.Index == newIndex)
                            {
                                swapResourceTemplate = iterateResourceTemplate;
                                swapResourceTemplate.Index--;
                                break;
                            }
                        }
                        resourceTemplate.Index = newIndex;
                        if (swapResourceTemplate != null)
                        {
                            int i = pageTemplates.IndexOf(resourceTemplate);
                            pageTemplates.RemoveAt(i);
                            pageTemplates.Insert(i + 1, resourceTemplate);
                            // newIndex advances only after a swap, and a pass that finds no holder
                            // sets done.
                            newIndex = resourceTemplate.Index + 1;
                        }
                        else
                        {
                            done = true;
                        }
                    }
                }
                else
                {
                    List<ResourceTemplate> resourceTemplates = _templates[templateTarget];
                    int index = resourceTemplates.IndexOf(resourceTemplate);
                    if (index >= 0 && index < resourceTemplates.Count - 1)
                    {
                        resourceTemplates.RemoveAt(index);
                        // After RemoveAt the Count is one smaller, so inserting at Count appends
                        // the template.
                        resourceTemplates.Insert(resourceTemplates.Count, resourceTemplate);
                    }
                }
            }
        }

        /// <summary>
        /// If the default language has no entry, whichever entry First() returns is moved under
        /// _defaultLanguageName with its wrapper kept. An empty ResourceTemplate makes First()
        /// throw InvalidOperationException. SetTemplateContext then runs on the default-language
        /// wrapper, whether it was just re-keyed or already present.
        /// </summary>
        public void UpdateResourceTemplate(ResourceTemplate resourceTemplate)
        {
            //Make sure that the base language is defined
            if (!resourceTemplate.ContainsKey(_defaultLanguageName))
            {
                // First() is called once for the value and once for the key, so both calls must
                // yield the same entry for the wrapper and the removed key to match.
                TemplateWrapper wrapper = resourceTemplate.First().Value;
                resourceTemplate.Remove(resourceTemplate.First().Key);
                resourceTemplate.Add(_defaultLanguageName, wrapper);
            }

            //Set the template context on the base language template
            SetTemplateContext(resourceTemplate[_defaultLanguageName]);
        }

        /// <summary>
        /// For each resource template in the chosen scope, picks the Template for languageName and
        /// falls back to the default language when includeDefaultLanguageTemplate is set. A
        /// template with neither is left out, so the result can be shorter than
        /// GetResourceTemplates. The keys are resource template names.
        /// </summary>
        public Dictionary<string, Template> GetTemplatesDictionary(string resourceSetName, string languageName, TemplateTarget templateTarget, bool includeDatabaseLevelTemplates, bool includeDefaultLanguageTemplate)
        {
            Dictionary<string, Template> dictionary = new Dictionary<string, Template>();
            foreach (ResourceTemplate resourceTemplate in GetResourceTemplates(resourceSetName, templateTarget, includeDatabaseLevelTemplates))
            {
                Template template = GetTemplate(resourceTemplate, languageName, includeDefaultLanguageTemplate);
                if (template != null)
                {
                    dictionary.Add(resourceTemplate.Name, template);
                }
            }
            return dictionary;
        }

        public List<string> GetTemplateNames(string resourceSetName, string languageName, TemplateTarget templateTarget, bool includeDatabaseLevelTemplates, bool includeDefaultLanguageTemplate)
        {
            return GetTemplatesDictionary(resourceSetName, languageName, templateTarget, includeDatabaseLevelTemplates, includeDefaultLanguageTemplate).Keys.ToList();
        }

        public List<Template> GetTemplates(string resourceSetName, string languageName, TemplateTarget templateTarget, bool includeDatabaseLevelTemplates, bool includeDefaultLanguageTemplate)
        {
            return GetTemplatesDictionary(resourceSetName, languageName, templateTarget, includeDatabaseLevelTemplates, includeDefaultLanguageTemplate).Values.ToList();
        }

        /// <summary>
        /// Wraps a bare Template in a new TemplateWrapper and forwards the call to the overload
        /// that takes a wrapper.
        /// </summary>
        public void AddTemplate(string resourceSetName, TemplateTarget templateTarget,
            string templateName, string templateDescription, byte[] templateImage, int templateIndex,
            string languageName, Template template)
        {
            AddTemplate(resourceSetName, templateTarget, templateName, templateDescription, templateImage, templateIndex, languageName, new TemplateWrapper(template));
        }

        /// <summary>
        /// Adds or replaces one language version. If the name exists at the given level, the
        /// wrapper goes in under languageName and replaces any earlier one, while description,
        /// image and index are ignored. A new ResourceTemplate is created only for the default
        /// language, so every template starts with a default-language entry. Any other language for
        /// an unknown name throws Exception. SetTemplateContext runs on the wrapper before these
        /// checks.
        /// </summary>
        public void AddTemplate(string resourceSetName, TemplateTarget templateTarget,
            string templateName, string templateDescription, byte[] templateImage, int templateIndex,
            string languageName, TemplateWrapper wrapper)
        {
            if (Utils.IsValidIdentifier(templateName))
            {
                //Set the template context
                this.SetTemplateContext(wrapper);

                //Update template
                ResourceTemplate resourceTemplate = GetResourceTemplate(resourceSetName, templateTarget, templateName, false);
                if (resourceTemplate != null)
                {
                    // Language keys are matched by ResourceTemplate's own key lookup, while the
                    // default-language test below ignores case.
                    if (resourceTemplate.ContainsKey(languageName))
                    {
                        resourceTemplate[languageName] = wrapper;
                    }
                    else
                    {
                        resourceTemplate.Add(languageName, wrapper);
                    }
                }
                else if (_defaultLanguageName.Equals(languageName, StringComparison.OrdinalIgnoreCase))
                {
                    resourceTemplate = new ResourceTemplate();
                    resourceTemplate.Name = templateName;
                    resourceTemplate.Description = templateDescription;
                    resourceTemplate.TemplateTarget = templateTarget;
                    // Clone gives the stored template its own copy of the image bytes, so later
                    // writes to the caller's array do not reach it.
                    resourceTemplate.Image = (templateImage != null) ? (byte[])templateImage.Clone() : null;
                    resourceTemplate.Index = templateIndex;
                    resourceTemplate.Add(languageName, wrapper);

                    // AddResourceTemplate checks the name again, and for an unknown set name it
                    // stores nothing without throwing.
                    AddResourceTemplate(resourceSetName, templateTarget, resourceTemplate);
                }
                else
                {
                    throw new Exception("The template cannot be added");
                }
            }
            else
            {
                throw new ArgumentException("Not a valid identifier", templateName);
            }
        }

        /// <summary>
        /// Removes one language version only. The ResourceTemplate stays in its list even after its
        /// last version is gone, and references to it are not touched. An unknown template name or
        /// language does nothing.
        /// </summary>
        public void DeleteTemplate(string resourceSetName, TemplateTarget templateTarget, string templateName, string languageName)
        {
            ResourceTemplate resourceTemplate = GetResourceTemplate(resourceSetName, templateTarget, templateName, false);
            if (resourceTemplate != null)
            {
                if (resourceTemplate.ContainsKey(languageName))
                {
                    resourceTemplate.Remove(languageName);
                }
            }
        }

        /// <summary>
        /// A null resourceTemplate gives null. The exact language key is tried first, the default
        /// language is used only when includeDefaultLanguageTemplate is true, and null is returned
        /// otherwise.
        /// </summary>
        public Template GetTemplate(ResourceTemplate resourceTemplate, string languageName, bool includeDefaultLanguageTemplate)
        {
            Template template = null;
            if (resourceTemplate != null)
            {
                if (resourceTemplate.ContainsKey(languageName))
                {
                    template = resourceTemplate[languageName].Template;
                }
                else if (includeDefaultLanguageTemplate)
                {
                    template = resourceTemplate[_defaultLanguageName].Template;
                }
            }
            return template;
        }

        /// <summary>
        /// Builds the whole per-language dictionary and then scans it ignoring case. A template
        /// that exists at that level but has no version for the language, and no fallback,
        /// therefore returns null.
        /// </summary>
        public Template GetTemplate(string resourceSetName, TemplateTarget templateTarget, string templateName, string languageName, bool includeDatabaseLevelTemplates, bool includeDefaultLanguageTemplate)
        {
            foreach (var templateEntry in GetTemplatesDictionary(resourceSetName, languageName, templateTarget, includeDatabaseLevelTemplates, includeDefaultLanguageTemplate))
            {
                if (templateEntry.Key.Equals(templateName, StringComparison.OrdinalIgnoreCase))
                {
                    return templateEntry.Value;
                }
            }
            return null;
        }

        public bool TemplateExists(string resourceSetName, TemplateTarget templateTarget, string templateName, string languageName, bool includeDatabaseLevelTemplates, bool includeDefaultLanguageTemplate)
        {
            return (GetTemplate(resourceSetName, templateTarget, templateName, languageName, includeDatabaseLevelTemplates, includeDefaultLanguageTemplate) != null);
        }

        #endregion

        /// <summary>
        /// Creates the built-in default set through ResourceSet.GenerateDefaultResourceSet and
        /// registers it with AddResourceSet.
        /// </summary>
        private void GenerateDefaultResourceSet()
        {
            ResourceSet defaultResourceSet = ResourceSet.GenerateDefaultResourceSet();
            this.AddResourceSet(defaultResourceSet);
        }

        /// <summary>
        /// A set names exactly one style in its Style property, compared ignoring case. For the
        /// same reason the count helper below returns only 0 or 1.
        /// </summary>
        private bool StyleIsUsedInResourceSet(ResourceSet resourceSet, string styleName)
        {
            if (resourceSet.Style.Equals(styleName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        private int GetStyleReferenceCountInResourceSet(ResourceSet resourceSet, string styleName)
        {
            if (resourceSet.Style.Equals(styleName, StringComparison.OrdinalIgnoreCase))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// ItemName takes the stored Style value, with its own casing, rather than styleName. Empty
        /// strings fill the fields that a set-level reference has no value for: subtype, control
        /// and event.
        /// </summary>
        private void GetStyleReferencesInResourceSet(ResourceSet resourceSet, string styleName, List<ResourceReference> result)
        {
            if (resourceSet.Style.Equals(styleName, StringComparison.OrdinalIgnoreCase))
            {
                ResourceReference resourceReference = new ResourceReference();
                resourceReference.ItemName = resourceSet.Style;
                resourceReference.ResourceSet = resourceSet.Name;
                resourceReference.ResourceElementType = ResourceElementType.ResourceSet;
                resourceReference.ResourceElementSubType = "";
                resourceReference.ResourceElementName = resourceSet.Name;
                resourceReference.ControlName = "";
                resourceReference.PropertyName = "Style";
                resourceReference.EventName = "";
                // Index is 1-based and equals the reference's position in result after it is
                // added. Example: two earlier references give this one Index 3.
                resourceReference.Index = result.Count + 1;
                result.Add(resourceReference);
            }
        }

        private void RenameStyleInResourceSet(ResourceSet resourceSet, string oldStyleName, string newStyleName)
        {
            if (resourceSet.Style.Equals(oldStyleName, StringComparison.OrdinalIgnoreCase))
            {
                resourceSet.Style = newStyleName;
            }
        }

        /// <summary>
        /// A set whose style is deleted falls back to the first entry of _styles, so _styles needs
        /// at least one style when this runs.
        /// </summary>
        private void DeleteStyleInResourceSet(ResourceSet resourceSet, string styleName)
        {
            if (resourceSet.Style.Equals(styleName, StringComparison.OrdinalIgnoreCase))
            {
                resourceSet.Style = _styles[0].Name;
            }
        }

        /// <summary>
        /// A set names one template for each of three targets: IntroPage for InitialTemplate,
        /// ReceiptPage for ReceiptTemplate and AbortPage for AbortedTemplate, each compared
        /// ignoring case. For any other target this returns false.
        /// </summary>
        private bool TemplateIsUsedInResourceSet(ResourceSet resourceSet, TemplateTarget templateTarget, string templateName)
        {
            if (templateTarget == TemplateTarget.InitialTemplate
                && resourceSet.IntroPage.Equals(templateName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (templateTarget == TemplateTarget.ReceiptTemplate
                && resourceSet.ReceiptPage.Equals(templateName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (templateTarget == TemplateTarget.AbortedTemplate
                && resourceSet.AbortPage.Equals(templateName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }
    }
}
