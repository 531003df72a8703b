/*
 * Builds the render state for one interview page from a page definition, the validated field and
 * group results, and the current interview state. GetRenderState first copies session details from
 * InterviewState. AddDatamodel then fills in languages, field property definitions, datamodel
 * texts, parallels and functions, and returns the culture for the current language. That culture
 * is passed on to AddRouteItems and AddSections so their texts are resolved the same way. Route
 * items recurse through groups into nested collections while also landing in the flat Groups and
 * Fields lists, and sections are built separately from PageObjects.Sections.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State;
using PritaNor.Blaise.Runtime.RenderInformation.Shared;
using ObjectDefinitions = PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using DataValues = PritaNor.Blaise.Data.DataValues;
using MetaDataType = PritaNor.Blaise.Meta.ValueTypes.DataType;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    public static partial class InterviewPageHelper
    {
        /// <summary>
        /// Setup an empty render state and add basic information from the interview state 
        /// </summary>
        internal static RenderState GetRenderState(InterviewState state)
        {
            RenderState renderState
              = new RenderState();
            var lm = renderState.LayoutModelState;
            lm.InstrumentGuid = state.InstrumentId;
            lm.LanguageName = state.LanguageName;
            lm.LayoutSetGroupName = state.LayoutSetGroupName;
            
            lm.ParallelName = state.ParallelName;
            lm.ActualLayoutSetName = state.ActualLayoutSetName;
            lm.ActiveFieldName = state.CurrentFieldName;
            lm.DataEntrySettingsName = state.DataEntrySettingsName;
            lm.RuleSessionId = state.RuleSessionId;
            lm.ServerPark = state.ServerPark;
            lm.IsCawi = state.IsCawi;
            lm.IsCati = state.IsCati;
            lm.InstrumentName = state.InstrumentName;
            lm.StyleName = state.StyleName;

            // Server variables are fetched from the session cache only when a rule session id
            // exists; otherwise ServerVariables keeps whatever the new RenderState starts with.
            if (!String.IsNullOrEmpty(state.RuleSessionId))
                renderState.ServerVariables =
                  SessionStateCache.Instance.GetServerVariables(state.RuleSessionId);

            return renderState;
        }


        internal static RenderState GetRenderState(PageDefinition pageDefinition
            , IDictionary<string, IValidatedField2> validatedFieldDictionary
            , Dictionary<string, ValidatedRouteItem2> validatedGroupDictionary
            , IEnumerable<RoleTextFills> datamodelTextFills
            , InterviewState state
            , DefinitionResolver definitionResolver
            , IEnumerable<ValidatedParallel2> validatedParallels)
        {
            var renderState = GetRenderState(state);
            // The layout model receives the page index minus one, so a PageObjects.PageIndex of 3
            // is stored as 2, while MaxPageIndex is copied unchanged.
            renderState.LayoutModelState.PageIndex = pageDefinition.PageObjects.PageIndex - 1;
            renderState.LayoutModelState.MaxPageIndex
              = pageDefinition.PageObjects.MaxPageIndex;

            var DM = pageDefinition.PageObjects.Datamodel;
            // AddDatamodel must run first because it yields the culture used by route items and
            // sections; that culture is null when there is no datamodel or no language matches.
            CultureInfo ci
              = AddDatamodel(renderState, DM
                             , datamodelTextFills
                             , state
                             , definitionResolver
                             , validatedParallels);

            // Top-level route items go into renderState.RouteItems; nested ones end up in their
            // group's own collection through recursion.
            AddRouteItems(renderState
                          , pageDefinition.PageObjects.RouteItems
                          , validatedFieldDictionary
                          , validatedGroupDictionary
                          , state
                          , definitionResolver
                          , ci
                          , renderState.RouteItems);
            // Sections come after route items and rely on ActiveFieldName, which GetRenderState
            // already copied, to decide which section is active.
            AddSections(renderState, pageDefinition.PageObjects, validatedGroupDictionary
                        , state, definitionResolver, ci);

            return renderState;
        }


        // ---------------------------------------------------------------------------
        // Datamodel
        // ---------------------------------------------------------------------------

        internal static CultureInfo AddDatamodel(RenderState renderState
            , ObjectDefinitions.DatamodelDefinition datamodel
            , IEnumerable<RoleTextFills> datamodelTextFills
            , InterviewState state
            , DefinitionResolver definitionResolver
            , IEnumerable<ValidatedParallel2> validatedParallels)
        {
            // Stays null unless a datamodel language matches the state's language name and has a
            // non-empty CultureID.
            CultureInfo ci = null;
            if (datamodel != null)
            {
                foreach (var info
                           in datamodel.DataEntrySettings)
                    renderState.LayoutModelState.DataEntrySettingsInfo.Add(info);

                // Every language is added to the layout model. The name match ignores case, and if
                // several languages match with a CultureID, the last one decides the culture.
                foreach (LanguageInfo def
                           in datamodel.Languages)
                {
                    renderState.LayoutModelState.LanguageInfo.Add(def);
                    string langName = renderState.LayoutModelState.LanguageName;
                    if (def.Name.Equals(langName
                      , StringComparison.OrdinalIgnoreCase)
                        && !String.IsNullOrEmpty(def.CultureID))
                        ci = System.Globalization.CultureInfo
                               .GetCultureInfo(def.CultureID);
                }

                // Property definitions are cleared and replaced only when the datamodel defines
                // some; with none, the existing list is left as it was.
                if (datamodel.FieldProperties.Count > 0)
                {
                    renderState.Fields.PropertyDefinitions.Clear();
                    foreach (ObjectDefinitions.BaseFieldPropertyDefinition fpInfo
                               in datamodel.FieldProperties)
                        renderState.Fields.PropertyDefinitions.Add(fpInfo);
                }

                if (datamodel.RoleTexts.Count > 0)
                {
                    // Datamodel texts are resolved with the datamodel fills and the language's
                    // culture, and the instrument title is taken from the "Title" role text.
                    SetTexts(renderState.Page.Datamodel.RoleTexts, datamodel.RoleTexts
                             , datamodelTextFills, state.LanguageName
                             , definitionResolver, ci);
                    renderState.InstrumentTitle
                      = renderState.Page.Datamodel.GetRoleText("Title");
                }
                // Parallel information is built only when validated parallels are supplied; a null
                // list skips all parallels, including the unnamed one.
                if (null != validatedParallels)
                {
                    if (datamodel.Parallels.Count > 0)
                    {
                        // An empty name on the first parallel entry marks the datamodel itself as
                        // a parallel, described by the datamodel's name.
                        bool unnamed
                          = StringComparer.OrdinalIgnoreCase
                            .Equals(datamodel.Parallels[0].Name, "");
                        if (unnamed)
                        {
                            // This entry can be active unless the current parallel is "PRIMARY",
                            // and it is active when the current parallel name is empty.
                            var p
                              = new ParallelInfo
                                    {
                                        Name = "",
                                        CanBeActive
                                          = !StringComparer.OrdinalIgnoreCase
                                             .Equals(state.ParallelName, "PRIMARY"),
                                        IsActive
                                          = StringComparer.OrdinalIgnoreCase
                                             .Equals(state.ParallelName, ""),
                                        Description = datamodel.Name,
                                        DisplayName = datamodel.Name,
                                    };
                            // Copying the datamodel role texts lets a "Description" role text
                            // replace the datamodel name through UpdateDescription.
                            foreach (var kvp in renderState.Page.Datamodel.RoleTexts)
                                p.RoleTexts[kvp.Key] = kvp.Value;
                            UpdateDescription(p);
                            renderState.LayoutModelState.ParallelInfo.Add(p);
                        }
                    }
                    // Validated parallels are keyed by name, ignoring case, so a later entry with
                    // the same name replaces an earlier one.
                    var nameToValidatedParallelDictionary
                      = new Dictionary<string, ValidatedParallel2>
                        (StringComparer.OrdinalIgnoreCase);
                    foreach (var p in validatedParallels)
                        nameToValidatedParallelDictionary[p.Name] = p;
                    // The loop starts at the second entry, because the first one becomes a
                    // ParallelInfo only through the unnamed branch above.
                    for (int i = 1; i < datamodel.Parallels.Count; i++)
                    {
                        var p = datamodel.Parallels[i];
                        var info
                          = new ParallelInfo
                            {
                                Name = p.Name,
                                Description = p.Name,
                                DefinedName = p.DefinedName,
                            };
                        // Returns null when no validated parallel has this name.
                        var vp = nameToValidatedParallelDictionary.ContainsKey(p.Name)
                                   ? nameToValidatedParallelDictionary[p.Name]
                                   : null;
                        // A validated parallel supplies the active flags and the text fills.
                        // Description starts as the parallel name and is replaced only if a
                        // "Description" role text results.
                        if (null != vp)
                        {
                            info.IsActive = vp.IsActive;
                            info.CanBeActive = vp.CanBeActive;
                            SetTexts(info.RoleTexts, p.RoleTexts
                                     , vp != null ? vp.TextFills : null
                                     , state.LanguageName, definitionResolver, ci);
                            UpdateDescription(info);
                        }
                        else if (state.ParallelName.Equals(p.Name))
                        {
                            // Without a validated entry, the parallel counts as active only when
                            // its name equals the current parallel name, and this comparison is
                            // case-sensitive; otherwise both flags keep their defaults and no
                            // texts are set.
                            info.IsActive = true;
                            info.CanBeActive = true;
                        }
                        renderState.LayoutModelState.ParallelInfo.Add(info);
                    }
                }

                // Falls back to the datamodel name when no datamodel texts were set or the "Title"
                // role text came out empty.
                if (String.IsNullOrEmpty(renderState.InstrumentTitle))
                {
                    renderState.InstrumentTitle = datamodel.Name;
                }

                // Function definitions are copied as they are into the page's datamodel.
                foreach (ObjectDefinitions.FunctionDefinition fd
                           in datamodel.Functions)
                    renderState.Page.Datamodel.Functions.Add(fd);
            }
            return ci;
        }


        private static void UpdateDescription(ParallelInfo parallel)
        {
            // Description is overwritten only when a "Description" role text exists, so otherwise
            // the name-based default stays.
            if (parallel.RoleTexts.ContainsKey("Description"))
                parallel.Description = parallel.RoleTexts["Description"];
        }


        // ---------------------------------------------------------------------------
        // Route items
        // ---------------------------------------------------------------------------

        internal static void AddRouteItems(RenderState renderState
            , IEnumerable<ObjectDefinitions.RouteItemDefinition> routeItems
            , IDictionary<string, IValidatedField2> validatedFieldDictionary
            , Dictionary<string, ValidatedRouteItem2> validatedGroupDictionary
            , InterviewState state
            , DefinitionResolver definitionResolver
            , CultureInfo ci
            , RouteItemCollection target)
        {
            // Each definition is added in order to the given target collection, which is
            // renderState.RouteItems at the top and a group's RouteItems when recursing.
            foreach (ObjectDefinitions.RouteItemDefinition definition
                       in routeItems)
                AddRouteItem(renderState, definition
                             , validatedFieldDictionary, validatedGroupDictionary
                             , state, definitionResolver, ci, target);
        }

        /// <summary>
        /// Converts one route item definition into a Group or a field. Every item is added both to
        /// the flat renderState list and to the target collection, and its route status and role
        /// texts are set afterwards.
        /// </summary>
        internal static void AddRouteItem(RenderState renderState
            , ObjectDefinitions.RouteItemDefinition definition
            , IDictionary<string, IValidatedField2> validatedFieldDictionary
            , Dictionary<string, ValidatedRouteItem2> validatedGroupDictionary
            , InterviewState state
            , DefinitionResolver definitionResolver
            , CultureInfo ci
            , RouteItemCollection target)
        {
            RouteItem item;
            IEnumerable<RoleTextFills> fills;
            RouteStatus status;

            // group
            if (definition is ObjectDefinitions.GroupDefinition)
            {
                // Every group definition must have a validated entry under the same name; a
                // missing one stops the whole page build with an ArgumentException.
                if (!validatedGroupDictionary.ContainsKey(definition.Name))
                    throw new ArgumentException(
                      "Cannot find validated group " + definition.Name);
                var vi = validatedGroupDictionary[definition.Name];
                fills = vi.Fills;
                status = vi.RouteStatus;

                var obj = definition as ObjectDefinitions.GroupDefinition;
                var group
                  = new Group
                        {
                            Name = definition.Name,
                            TypeName = obj.TypeName,
                            ObjectStructure = obj.ObjectStructure,
                        };
                // Section groups also carry their level and first-appearance flag into the
                // rendered group.
                if (definition is ObjectDefinitions.SectionGroupDefinition)
                {
                    var sobj = definition as ObjectDefinitions.SectionGroupDefinition;
                    group.Level = sobj.Level;
                    group.FirstAppearance = sobj.FirstAppearance;
                }
                // The group is registered before its children are added, so renderState.Groups
                // lists parents ahead of their nested groups.
                renderState.Groups.Add(group);
                target.Add(group);
                item = group;
                // Recursing with group.RouteItems as the target nests child items under this
                // group, while they are still added to the flat lists.
                AddRouteItems(renderState
                              , (definition as ObjectDefinitions.GroupDefinition).RouteItems
                              , validatedFieldDictionary, validatedGroupDictionary
                              , state, definitionResolver, ci, group.RouteItems);
            }
            // field
            else
            {
                // A field with no validated entry raises an ArgumentException, just as a group
                // does.
                if (!validatedFieldDictionary.ContainsKey(definition.Name))
                    throw new ArgumentException(
                      "Cannot find validated field " + definition.Name);
                var vi = validatedFieldDictionary[definition.Name];
                fills = vi.Fills;
                status = vi.RouteStatus;

                var f = definition as ObjectDefinitions.FieldDefinition;
                DataField field;
                // category answer types
                switch (f.ValueType.DataType)
                {
                    // Enumeration and Set answer types become a CategoryField so that each
                    // category can have its own resolved texts.
                    case MetaDataType.Enumeration:
                    case MetaDataType.Set:
                        var categoryField
                          = new CategoryField(f.Name, f.ValueType
                                              , f.IsCritical, f.IsRequired, f.Origin);
                        // Category fills are indexed by a key built from category code and role,
                        // so each category text can find its fills directly.
                        Dictionary<string, FillValueDictionary> 
                          searchDictionary
                          = CreateSearchDictionary(vi.CategoryFills);
                       
                        foreach (ObjectDefinitions.CategoryDefinition cat 
                                     in f.Categories)
                        {
                            foreach (var text in cat.RoleTexts)
                            {
                                // When no fills exist for this code and role, fillValues is null
                                // and the text is resolved without them.
                                var key = GetSearchKey(cat.Code, text.Role);
                                FillValueDictionary fillValues = 
                                  searchDictionary.ContainsKey(key) 
                                    ? searchDictionary[key] 
                                    : null;
                                categoryField.Categories[cat.Code]
                                  .RoleTexts[text.Role] 
                                    = GetText(text, fillValues, state.LanguageName
                                              , definitionResolver, ci);
                            }
                        }

                        field = categoryField;
                        break;

                    default:
                        
                        field = new DataField(f.Name, f.ValueType
                                              , f.IsCritical, f.IsRequired, f.Origin);
                        
                        break;
                }

                field.TypeName = f.TypeName;

                foreach (ObjectDefinitions.SpecialAnswerDefinition sa
                           in f.AllowedSpecialAnswers)
                    field.SpecialAnswers.Add(sa.Name);
                // Edit mode and lookup information come from the validated field and are converted
                // into render types.
                field.EditMode
                  = RenderInformationConvert.Convert(vi.EditMode);
                field.LookupInformation
                  = RenderInformationConvert.Convert(vi.GetLookupInformation());
                // The validated answer is converted by the field definition's field type before
                // being assigned to the field's data value.
                field.DataValue.Assign(
                  RenderInformationConvert.ExtractDataValue(
                  vi.Answer, vi.FieldDefinition.FieldType));
                // Error texts are resolved in the current language and culture, using the field's
                // value type.
                AddErrors(vi.Errors, state.LanguageName, definitionResolver
                          , field.Errors, ci, field.ValueType);
                renderState.Fields.Add(field);
                target.Add(field);
                // Property values are applied only to properties the field already defines;
                // unknown names are skipped, and each value is converted to that property's own
                // data type.
                if (vi.FieldPropertyValues != null)
                {
                    foreach (var pv in vi.FieldPropertyValues)
                    {
                        var p = field.FieldProperties.GetProperty(pv.Name);
                        if (null != p)
                            p.DataValue
                              .Assign(RenderInformationConvert
                                      .ExtractDataValue(pv.Value, p.DataValue.DataType));
                    }
                }
                item = field;
            }
            // The route status is mapped between the two enums by member name. A value whose name
            // does not exist in DataValues.RouteStatus makes Enum.Parse throw.
            item.RouteStatus
              = (DataValues.RouteStatus)Enum.Parse(typeof(DataValues.RouteStatus)
                                                   , Enum.GetName(
                    typeof(RouteStatus)
                  , status));

            // Role texts are set last for both groups and fields, using the fills from the
            // matching validated entry.
            SetTexts(item.RoleTexts, definition.RoleTexts, fills
                     , state.LanguageName, definitionResolver, ci);
        }


        // ---------------------------------------------------------------------------
        // Sections
        // ---------------------------------------------------------------------------

        internal static void AddSections(RenderState renderState
            , ObjectDefinitions.PageObjectsDefinition pageObjectsDefinition
            , Dictionary<string, ValidatedRouteItem2> validatedGroupDictionary
            , InterviewState state
            , DefinitionResolver definitionResolver
            , CultureInfo ci)
        {
            // Top-level sections go into renderState.Page.Sections; nested ones are added through
            // AddSubSections.
            foreach (ObjectDefinitions.SectionGroupDefinition group
                       in pageObjectsDefinition.Sections)
                AddSection(renderState, pageObjectsDefinition, group, validatedGroupDictionary
                           , state, definitionResolver, renderState.Page.Sections, ci);
        }

        internal static void AddSection(RenderState renderState
            , ObjectDefinitions.PageObjectsDefinition pageObjectsDefinition
            , ObjectDefinitions.SectionGroupDefinition definition
            , Dictionary<string, ValidatedRouteItem2> validatedGroupDictionary
            , InterviewState state, DefinitionResolver definitionResolver
            , SectionCollection target, CultureInfo ci)
        {
            // Sections are looked up in the same validated group dictionary as groups and throw
            // the same way when missing.
            if (!validatedGroupDictionary.ContainsKey(definition.Name))
                throw new ArgumentException(
                  "Cannot find validated group " + definition.Name);
            var vi = validatedGroupDictionary[definition.Name];
            var fills = vi.Fills;
            var status = vi.RouteStatus;

            // section

            var section
              = new Section
                {
                    // group part
                    Name = definition.Name,
                    Level = definition.Level,
                    FirstAppearance = definition.FirstAppearance,
                    ObjectStructure = definition.ObjectStructure,
                    TypeName = definition.TypeName,
                    
                    // overall section stuff
                    CanBeActive = vi.IsAllowed
                };

            // IsActive is computed only for allowed sections. It is true when the active field
            // name is found among the route items of the group with this section's name; if no
            // such group exists, IsActive keeps its default.
            if (section.CanBeActive)
            {
                var current = pageObjectsDefinition.FindGroupDefinition(section.Name);
                if (current!=null) {
                section.IsActive
                  = null
                    != ObjectDefinitions.PageObjectsDefinition
                         .FindFieldDefinition(current.RouteItems
                                              , renderState.LayoutModelState
                                                .ActiveFieldName);
                }
            }
            
            // Sections are not added to renderState.Groups; they live only in the section tree.
            target.Add(section);
            section.RouteStatus = (DataValues.RouteStatus)Enum.Parse(typeof(DataValues.RouteStatus), Enum.GetName(
                    typeof(RouteStatus)
                  , status));

            SetTexts(section.RoleTexts, definition.RoleTexts, fills
                     , state.LanguageName, definitionResolver, ci);

            // Child sections are searched for only among this section's direct route items.
            AddSubSections(renderState
                           , pageObjectsDefinition
                           , ((ObjectDefinitions.GroupDefinition)definition).RouteItems
                           , validatedGroupDictionary
                           , state, definitionResolver, section.Sections, ci);
        }

        private static void AddSubSections(RenderState renderState
            , ObjectDefinitions.PageObjectsDefinition pageDefinition
            , IEnumerable<ObjectDefinitions.RouteItemDefinition> routeItems
            , Dictionary<string, ValidatedRouteItem2> validatedGroupDictionary
            , InterviewState state, DefinitionResolver definitionResolver
            , SectionCollection target, CultureInfo ci)
        {
            // Only direct SectionGroupDefinition items become subsections. Fields and plain groups
            // are skipped, and their contents are not searched, so a section group nested inside a
            // plain group is not reached.
            foreach (ObjectDefinitions.RouteItemDefinition definition
                       in routeItems)
            {
                var sgDef = definition as ObjectDefinitions.SectionGroupDefinition;
                if (sgDef != null)
                    AddSection(renderState, pageDefinition, sgDef, validatedGroupDictionary
                               , state, definitionResolver, target, ci);
            }
        }
    }
}
