/*
 * Keeps the database's ordered list of resource sets and the rules for changing it. Lookups match
 * names case-insensitively, names must be valid identifiers, duplicate adds are ignored, and the
 * set at index 0 can never be deleted. Private helpers look at one of a set's three page slots
 * (IntroPage, ReceiptPage, AbortPage) to count, list, rename or clear a template reference.
 * Validate runs its check steps in a fixed order, and the template and resource-set checks sit
 * between the begin and end loading notifications. Control-style setup goes through the
 * database-level templates and then each set's templates, with one shared dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Controls;

namespace PritaNor.Blaise.Layout.Resource
{
	public partial class ResourceDatabase
	{
        /// <summary>
        /// A set has only one slot per target, so the result is 1 or 0. For example, target
        /// ReceiptPage with ReceiptPage "Thanks" and templateName "THANKS" gives 1. The slot
        /// compared must not be null, or the Equals call on it throws.
        /// </summary>
        private int GetTemplateReferenceCountInResourceSet(ResourceSet resourceSet, TemplateTarget templateTarget, string templateName)
        {
            if ((templateTarget == TemplateTarget.IntroPage) && (resourceSet.IntroPage.Equals(templateName, StringComparison.OrdinalIgnoreCase)))
                return 1;
            if ((templateTarget == TemplateTarget.ReceiptPage) && 
				(resourceSet.ReceiptPage.Equals(templateName, StringComparison.OrdinalIgnoreCase)))
                return 1;
            if ((templateTarget == TemplateTarget.AbortPage) && 
				(resourceSet.AbortPage.Equals(templateName, StringComparison.OrdinalIgnoreCase)))
                return 1;
    		return 0;
        }

        /// <summary>
        /// Appends at most one reference, and only for the slot named by templateTarget. Index is
        /// the 1-based position the entry takes in result: if result already holds 3 entries, the
        /// new one gets Index 4.
        /// </summary>
        private void GetTemplateReferencesInResourceSet(ResourceSet resourceSet, TemplateTarget templateTarget, string templateName, List<ResourceReference> result)
        {
			if ((templateTarget == TemplateTarget.IntroPage) && (resourceSet.IntroPage.Equals(templateName, StringComparison.OrdinalIgnoreCase))) {
        		ResourceReference r = new ResourceReference();

				// ItemName takes the stored slot value, so it keeps the set's own casing rather
				// than the casing of the query.
				r.ItemName = resourceSet.IntroPage;
            	r.ResourceSet = resourceSet.Name;
                // The reference points at the set itself rather than at a control or event, so the
                // control, event and subtype fields are left empty and PropertyName records the
                // slot.
                r.ResourceElementType = ResourceElementType.ResourceSet;
                r.ResourceElementSubType = "";
                r.ResourceElementName = resourceSet.Name;
                r.ControlName = "";
                r.PropertyName = "IntroPage";
                r.EventName = "";
                r.Index = result.Count + 1;

                result.Add(r);        	
			}
			else if ((templateTarget == TemplateTarget.ReceiptPage) && (resourceSet.ReceiptPage.Equals(templateName, StringComparison.OrdinalIgnoreCase))) {
        		ResourceReference r = new ResourceReference();

				r.ItemName = resourceSet.ReceiptPage;
            	r.ResourceSet = resourceSet.Name;
                r.ResourceElementType = ResourceElementType.ResourceSet;
                r.ResourceElementSubType = "";
                r.ResourceElementName = resourceSet.Name;
                r.ControlName = "";
                r.PropertyName = "ReceiptPage";
                r.EventName = "";
                r.Index = result.Count + 1;

                result.Add(r);        	
			}
			else if ((templateTarget == TemplateTarget.AbortPage) && (resourceSet.AbortPage.Equals(templateName, StringComparison.OrdinalIgnoreCase))) {
        		ResourceReference r = new ResourceReference();

				r.ItemName = resourceSet.AbortPage;
            	r.ResourceSet = resourceSet.Name;
                r.ResourceElementType = ResourceElementType.ResourceSet;
                r.ResourceElementSubType = "";
                r.ResourceElementName = resourceSet.Name;
                r.ControlName = "";
                r.PropertyName = "AbortPage";
                r.EventName = "";
                r.Index = result.Count + 1;

                result.Add(r);        	
			}
        }

        /// <summary>
        /// Only the slot for templateTarget is replaced, and only when it matches oldTemplateName
        /// ignoring case.
        /// </summary>
        private void RenameTemplateInResourceSet(ResourceSet resourceSet, TemplateTarget templateTarget, string oldTemplateName, string newTemplateName)
        {
			if ((templateTarget == TemplateTarget.IntroPage) && (resourceSet.IntroPage.Equals(oldTemplateName, StringComparison.OrdinalIgnoreCase))) 
				resourceSet.IntroPage = newTemplateName;
			else if ((templateTarget == TemplateTarget.ReceiptPage) && (resourceSet.ReceiptPage.Equals(oldTemplateName, StringComparison.OrdinalIgnoreCase))) 
				resourceSet.ReceiptPage = newTemplateName;
			else if ((templateTarget == TemplateTarget.AbortPage) && (resourceSet.AbortPage.Equals(oldTemplateName, StringComparison.OrdinalIgnoreCase))) 
				resourceSet.AbortPage = newTemplateName;
        }

		/// <summary>
		/// A matching slot is cleared to an empty string rather than null, so later Equals calls on
		/// the slot still work.
		/// </summary>
		private void DeleteTemplateInResourceSet(ResourceSet resourceSet, TemplateTarget templateTarget, string templateName)
		{
			if ((templateTarget == TemplateTarget.IntroPage) && (resourceSet.IntroPage.Equals(templateName, StringComparison.OrdinalIgnoreCase))) 
				resourceSet.IntroPage = "";
			else if ((templateTarget == TemplateTarget.ReceiptPage) && (resourceSet.ReceiptPage.Equals(templateName, StringComparison.OrdinalIgnoreCase))) 
				resourceSet.ReceiptPage = "";
			else if ((templateTarget == TemplateTarget.AbortPage) && (resourceSet.AbortPage.Equals(templateName, StringComparison.OrdinalIgnoreCase))) 
				resourceSet.AbortPage = "";
		}
		
        /// <summary>
        /// Linear scan that returns the first case-insensitive match, or null when no set has the
        /// name.
        /// </summary>
        public ResourceSet GetResourceSet(string name)
        {
            foreach (ResourceSet resourceSet in _resourceSets) {
                if (resourceSet.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    return resourceSet;
            }
            return null;
        }

		/// <summary>
		/// If a set with the same name, ignoring case, is already present, the method returns
		/// without adding anything and without an error. The second ArgumentException argument is
		/// the parameter name, so ParamName carries the rejected name.
		/// </summary>
		public void AddResourceSet(ResourceSet newResourceSet)
		{
            if (Layout.Shared.Utils.IsValidIdentifier(newResourceSet.Name)) {
                foreach (ResourceSet resourceSet in _resourceSets) {
                    if (resourceSet.Name.Equals(newResourceSet.Name, StringComparison.OrdinalIgnoreCase))
                        return;
                }
                _resourceSets.Add(newResourceSet);
            }
            else
                throw new ArgumentException("Not a valid identifier", newResourceSet.Name);
        }
		
		/// <summary>
		/// Numbering starts at 1 and counts up until a free name turns up. For example, with "Set"
		/// and "Set1" taken, "Set1" is tried first and then "Set2", which is returned. A base name
		/// that is free is returned unchanged.
		/// </summary>
		public string GetUniqueResourceSetName(string baseName)
		{
			if (PritaNor.Blaise.Layout.Shared.Utils.IsValidIdentifier(baseName)) {
				int n = 1;
				if (ResourceSetExists(baseName)) {
					string s = baseName + String.Format("{0}", n);
					while (ResourceSetExists(s))
						s = baseName + String.Format("{0}", ++n);
					return s;
				}
				else
					return baseName;
			}
            else
                throw new ArgumentException("Not a valid identifier", baseName);
		}
						
        public bool ResourceSetExists(string name)
        {
        	return (GetResourceSet(name) != null);
        }

        /// <summary>
        /// The new name is validated before anything changes. Names that differ only in case count
        /// as equal, so a rename that only changes case does nothing.
        /// </summary>
        public void RenameResourceSet(string oldResourceSetName, string newResourceSetName)
        {
            if (PritaNor.Blaise.Layout.Shared.Utils.IsValidIdentifier(newResourceSetName)) {
				if (!oldResourceSetName.Equals(newResourceSetName, StringComparison.OrdinalIgnoreCase)) {
					// The delete refuses to remove the first set. If the target name belongs to
					// the first set, the rename is therefore skipped.
					if (ResourceSetExists(newResourceSetName))
				        DeleteResourceSet(newResourceSetName);
					// Still present here only when the target name belongs to the first set, which
					// the delete refuses to remove.
					if (ResourceSetExists(newResourceSetName))
						return;
					
	                // Every entry whose name matches the old name is renamed. If none matches,
	                // nothing is renamed.
	                foreach (ResourceSet resourceSet in _resourceSets)
	                {
	                    if (resourceSet.Name.Equals(oldResourceSetName, StringComparison.OrdinalIgnoreCase))
	                        resourceSet.Name = newResourceSetName;
	                }
				}
            }
	        else
	            throw new ArgumentException("Not a valid identifier", newResourceSetName);
        }

        /// <summary>
        /// The first set is protected by comparing references with _resourceSets[0]. An unknown
        /// name is ignored.
        /// </summary>
        public void DeleteResourceSet(string resourceSetName)
        {
            ResourceSet resourceSet = GetResourceSet(resourceSetName);
			if (resourceSet != null) {
				if (resourceSet != _resourceSets[0])
		            _resourceSets.Remove(resourceSet);
			}
        }

        /// <summary>
        /// i is never -1 here, because the set was found in this same list. When i is 0 the set is
        /// already at the top and the list stays unchanged.
        /// </summary>
        public void MoveResourceSetTop(string resourceSetName)
        {
            ResourceSet resourceSet = GetResourceSet(resourceSetName);
            if (resourceSet != null) {
                int i = _resourceSets.IndexOf(resourceSet);
                if (i > 0) {
                    _resourceSets.RemoveAt(i);
                    _resourceSets.Insert(0, resourceSet);
                }
            }
        }

        /// <summary>
        /// Swaps the set with its predecessor: a set at index 2 is removed and reinserted at index
        /// 1.
        /// </summary>
        public void MoveResourceSetUp(string resourceSetName)
        {
            ResourceSet resourceSet = GetResourceSet(resourceSetName);
            if (resourceSet != null) {
                int i = _resourceSets.IndexOf(resourceSet);
                if (i > 0) {
                    _resourceSets.RemoveAt(i);
                    _resourceSets.Insert(i - 1, resourceSet);
                }
            }
        }

        /// <summary>
        /// The bound check leaves the last set where it is. For A,B,C, moving A removes it to give
        /// B,C, then inserts it at 1 to give B,A,C.
        /// </summary>
        public void MoveResourceSetDown(string resourceSetName)
        {
            ResourceSet resourceSet = GetResourceSet(resourceSetName);
            if (resourceSet != null) {
                int i = _resourceSets.IndexOf(resourceSet);
                if (i < _resourceSets.Count - 1) {
                    _resourceSets.RemoveAt(i);
                    _resourceSets.Insert(i + 1, resourceSet);
                }
            }
        }

        public void MoveResourceSetBottom(string resourceSetName)
        {
            ResourceSet resourceSet = GetResourceSet(resourceSetName);
            if (resourceSet != null) {
                int i = _resourceSets.IndexOf(resourceSet);
                if (i < _resourceSets.Count - 1) {
                    _resourceSets.RemoveAt(i);
                    // RemoveAt has already reduced Count by one, so inserting at Count appends the
                    // set at the end.
                    _resourceSets.Insert(_resourceSets.Count, resourceSet);
                }
            }
        }

        /// <summary>
        /// Sends each child resource of the set through the database's per-kind update methods.
        /// Media and Templates are indexed with every enum value, so each dictionary needs a key
        /// for every MediumType and TemplateTarget value, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public void UpdateResourceSet(ResourceSet resourceSet)
        {
        	foreach (ResourceFontDefinition fd in resourceSet.FontDefinitions) {
        		UpdateResourceFontDefinition(fd);
        	}
        	foreach (MediumType mt in Enum.GetValues(typeof(MediumType))) {
        		foreach (ResourceMedium m in resourceSet.Media[mt]) {
        			UpdateResourceMedium(m);
        		}
        	}
        	foreach (ResourceText t in resourceSet.Texts) {
        		UpdateResourceText(t);
        	}
        	foreach (TemplateTarget tt in Enum.GetValues(typeof(TemplateTarget))) {
        		foreach (ResourceTemplate t in resourceSet.Templates[tt]) {
        			UpdateResourceTemplate(t);
        		}
        	}
        }
					
        private void CalculateReferenceCounts()
        {
        	
		}

		/// <summary>
		/// errors is cleared first, so the result reflects only this run: true when no check added
		/// an error. Only the template and resource-set checks receive fixErrors.
		/// </summary>
		public bool Validate(List<ResourceError> errors, bool fixErrors)
		{
			errors.Clear();
			
			CheckLanguages(errors);
			CheckTextRoles(errors);
			CheckTypeReferences(errors);
			CheckFieldReferences(errors);
			CheckFunctionDeclarations(errors);
			CheckStyleElements(errors);
			CheckStyles(errors);
			CheckEmbeddedFonts(errors);
			CheckFontDefinitions(errors);
			CheckMedia(errors);
			CheckTexts(errors);
		    // Begin is raised only while templates are not yet marked loaded, and End sets that
		    // mark. Repeated Validate calls therefore raise each event at most once in total.
		    NotifyBeginLoadingTemplates();
			CheckTemplates(errors, fixErrors);
			CheckResourceSets(errors, fixErrors);
            NotifyEndLoadingTemplates();

			return errors.Count == 0;
		}
		
		/// <summary>
		/// One tti dictionary is shared by the database-level templates and every set's templates,
		/// so whatever it records carries across all of them.
		/// </summary>
		public void InitControlStyles()
		{
			Dictionary <ControlKind, int> tti = new Dictionary<ControlKind, int>();

			InitControlStyles(_templates, tti);
			foreach (ResourceSet resourceSet in ResourceSets) {
				InitControlStyles(resourceSet.Templates, tti);
			}
		}
		
		/// <summary>
		/// A null dictionary is skipped. Each template is used in its default-language version
		/// only.
		/// </summary>
		internal void InitControlStyles(Dictionary<TemplateTarget, List<ResourceTemplate>> templateDictionary, Dictionary<ControlKind, int> tti) 
		{
			if (templateDictionary != null){
				foreach (List<ResourceTemplate> templates in templateDictionary.Values) {
					foreach (ResourceTemplate r in templates) {
						TemplateWrapper template = r[_defaultLanguageName];
						ControlStyles.InitFrom(template, tti, 2, true);					
					}
				}
			}
		}

		
		/// <summary>
		/// Goes through the same default-language templates as InitControlStyles and calls
		/// ApplyControlStyle(true) on each.
		/// </summary>
		internal void DeleteControlStyles(Dictionary<TemplateTarget, List<ResourceTemplate>> templateDictionary)
		{
			if (templateDictionary != null){
				foreach (List<ResourceTemplate> templates in templateDictionary.Values) {
					foreach (ResourceTemplate r in templates) {
						TemplateWrapper template = r[_defaultLanguageName];
						template.Template.ApplyControlStyle(true);
					}
				}
			}
		}

		/// <summary>
		/// Same traversal as DeleteControlStyles, but it calls DeleteCombinedFonts on each
		/// default-language template.
		/// </summary>
		internal void DeleteCombinedFonts(Dictionary<TemplateTarget, List<ResourceTemplate>> templateDictionary)
		{
			if (templateDictionary != null){
				foreach (List<ResourceTemplate> templates in templateDictionary.Values) {
					foreach (ResourceTemplate r in templates) {
						TemplateWrapper template = r[_defaultLanguageName];
						template.Template.DeleteCombinedFonts();
					}
				}
			}
		}						

		public string Location
		{
			get { return _location; }
			set { _location = value; }
		}

		public bool IsUpgraded
		{
			get {return _isUpgraded; }
		}
		
		public ResourceVersionInfo VersionInfo
		{
			get { return _versionInfo; }
		}

		public int VersionNumber
		{
			// Falls back to 1 when no version info is present.
			get  {return (VersionInfo != null) ? VersionInfo.VersionNumber : 1; }
		}
	
		public List<ResourceLanguage> Languages
		{
			get { return _languages; }
		}
		
		public string DefaultLanguageName
		{
			get { return _defaultLanguageName; }
		}
		
		public List<ResourceTextRole> TextRoles
		{
			get { return _textRoles; }
		}
		
		public List<ResourceTypeReference> TypeReferences
		{
			get { return _typeReferences; }
		}
		
		public ResourceFieldReferenceCollection FieldReferences
		{
			get { return _fieldReferences; }
		}
		
		public ResourceFunctionDeclarationCollection FunctionDeclarations
		{
			get { return _functionDeclarations; }
		}
		
		public ResourceStyleElementCollection StyleElements
		{
			get { return _styleElements; }
		}
		
		public List<ResourceStyle> Styles
		{
			get { return _styles; }
		}
		
		public List<ResourceEmbeddedFont> EmbeddedFonts
		{
			get { return _embeddedFonts; }
		}
		
		public List<ResourceFontDefinition> FontDefinitions
		{
			get { return _fontDefinitions; }
		}
		
		public Dictionary<MediumType, List<ResourceMedium>> Media
		{
			get { return _media; }
		}
		
		public List<ResourceText> Texts
		{
			get { return _texts; }
		}
		
		/// <summary>
		/// These are the database-level templates, kept apart from the Templates that each resource
		/// set holds.
		/// </summary>
		public Dictionary<TemplateTarget, List<ResourceTemplate>> Templates
		{
			get { return _templates; }
		}
		
		public ResourceControlStyleCollection ControlStyles
		{
			get { return _controlStyles; }
		}

		public SortedDictionary<StyleableFontDefinition, string> CombinedFonts
		{
			get { return _combinedFonts; }
		}		

		/// <summary>
		/// Returns the live list, so changes made through it bypass the identifier and duplicate
		/// checks in AddResourceSet.
		/// </summary>
		public List<ResourceSet> ResourceSets
		{
			get { return _resourceSets; }
		}

        /// <summary>
        /// Becomes true when NotifyEndLoadingTemplates first runs.
        /// </summary>
        public bool TemplatesLoaded
        {
            get { return _templatesLoaded; }
        }
        
        #region BeginLoadingTemplates event

        public event BeginLoadingTemplatesEventHandler BeginLoadingTemplates;

        /// <summary>
        /// Does not set the loaded flag, so several calls before NotifyEndLoadingTemplates each
        /// raise the event again.
        /// </summary>
        void NotifyBeginLoadingTemplates()
        {
            if (!_templatesLoaded && (BeginLoadingTemplates != null))
                BeginLoadingTemplates(this, EventArgs.Empty);
        }

        #endregion


        #region EndLoadingTemplates event

        public event EndLoadingTemplatesEventHandler EndLoadingTemplates;

        void NotifyEndLoadingTemplates()
        {
            // The flag is set before the event is raised, so handlers already see TemplatesLoaded
            // as true, and neither notify method raises its event again.
            if (!_templatesLoaded) {
                _templatesLoaded = true;
                if (EndLoadingTemplates != null)
                    EndLoadingTemplates(this, EventArgs.Empty);
            }
        }

        #endregion

	}
	
}
