/*
 * Resolves a render-time data reference to the object it names, walking from the render state down
 * through layout model state, page, fields and field properties. GetDataObject dispatches on the
 * data kind. Field-based kinds go through GetField, which falls back to the active field, and
 * property-based kinds layer GetFieldProperty on top of it. Absent state objects along the way
 * give null, and every name match goes through NameEquals.
 */
using System;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public partial class TemplateExpander
    {
        /// <summary>
        /// Finds the data object of the given kind that a reference points at in the render state.
        /// Field data without a reference is the active field's; the state objects (render state,
        /// layout model state, page, data model, server variables, current settings) need none.
        /// Names are matched without regard to case. What cannot be found gives null.
        /// </summary>
        static IDataObject GetDataObject(DataKind kind, ObjectReference reference, RenderState renderState)
        {
            // Checked once here so that the cases below can read renderState members directly.
            if (renderState == null)
            {
                return null;
            }
            // Read once and shared by the cases; it may be null, so each case that reads through
            // it checks it first.
            LayoutModelState modelState = renderState.LayoutModelState;
            switch (kind)
            {
                case DataKind.RenderState:
                    return renderState;
                case DataKind.LayoutModelState:
                    return modelState;
                case DataKind.Page:
                    return renderState.Page;
                case DataKind.Datamodel:
                    return renderState.Page != null ? renderState.Page.Datamodel : null;
                case DataKind.ServerVariables:
                    return renderState.ServerVariables;
                case DataKind.DataEntrySettingsInfo:
                    return modelState != null ? modelState.CurrentDataEntrySettings : null;
                case DataKind.LanguageInfo:
                    if (modelState == null || modelState.LanguageInfo == null)
                    {
                        return null;
                    }
                    // A LanguageReference picks its own language, while any other reference, or
                    // none, uses the current language; for example, a reference naming "eng" finds
                    // an entry named "ENG".
                    var languageReference = reference as LanguageReference;
                    string languageName = languageReference != null ? languageReference.LanguageName : modelState.LanguageName;
                    return modelState.LanguageInfo.Find(li => NameEquals(li.Name, languageName));
                case DataKind.ParallelInfo:
                    if (modelState == null || modelState.ParallelInfo == null)
                    {
                        return null;
                    }
                    var parallelReference = reference as ParallelReference;
                    // Same fallback as for languages: the reference's parallel name when it is a
                    // ParallelReference, otherwise the current parallel name.
                    string parallelName = parallelReference != null ? parallelReference.ParallelName : modelState.ParallelName;
                    return modelState.ParallelInfo.Find(pi => NameEquals(pi.Name, parallelName));
                case DataKind.LayoutSetGroupInfo:
                    // The reference is not consulted here; only the current layout set group name
                    // is matched.
                    return modelState != null && modelState.LayoutSetGroupInfo != null ? modelState.LayoutSetGroupInfo.Find(gi => NameEquals(gi.Name, modelState.LayoutSetGroupName)) : null;
                case DataKind.LayoutSetInfo:
                    // Resolved through the group case with a null reference, which that case
                    // ignores, and then that group's actual layout set is taken.
                    var groupInfo = GetDataObject(DataKind.LayoutSetGroupInfo, null, renderState) as LayoutSetGroupInfo;
                    return groupInfo != null ? groupInfo.ActualLayoutSet : null;
                case DataKind.Group:
                    var groupReference = reference as GroupReference;
                    // Needs a GroupReference with a non-null name; the lookup itself is left to
                    // Groups.GetItem.
                    return groupReference != null && groupReference.GroupName != null && renderState.Groups != null ? renderState.Groups.GetItem(groupReference.GroupName) : null;
                case DataKind.Section:
                    var sectionReference = reference as SectionReference;
                    return sectionReference != null && sectionReference.SectionName != null && renderState.Page != null ? renderState.Page.Sections.GetItem(sectionReference.SectionName) : null;
                case DataKind.Field:
                    return GetField(reference, renderState);
                case DataKind.Category:
                    // GetField supplies the active field when the reference carries no field name,
                    // so a category reference without one resolves against the field in focus.
                    var categoryField = GetField(reference, renderState);
                    var categoryReference = reference as BaseCategoryReference;
                    return categoryField != null && categoryReference != null ? categoryField.GetCategoryByCode(categoryReference.Code) : null;
                case DataKind.SpecialAnswer:
                    var specialAnswerField = GetField(reference, renderState);
                    var specialAnswerReference = reference as SpecialAnswerReference;
                    // Built fresh on every call from the reference's special answer and the
                    // resolved field, so two calls never return the same instance.
                    return specialAnswerField != null && specialAnswerReference != null ? new SpecialAnswer(specialAnswerReference.SpecialAnswer, specialAnswerField) : null;
                case DataKind.FieldProperty:
                    return GetFieldProperty(reference, renderState);
                case DataKind.FieldPropertyCategory:
                    var fieldProperty = GetFieldProperty(reference, renderState);
                    var propertyCategoryReference = reference as BaseCategoryReference;
                    // Mirrors the Category case one level down: first the field, then its
                    // property, then that property's category by code.
                    return fieldProperty != null && propertyCategoryReference != null ? fieldProperty.GetCategory(propertyCategoryReference.Code) : null;
                default:
                    // Kinds not handled above resolve to null.
                    return null;
            }
        }

        /// <summary>
        /// The field a reference names; a reference without a field name (none, or the active
        /// field reference) gives the active field.
        /// </summary>
        static DataField GetField(ObjectReference reference, RenderState renderState)
        {
            var hasFieldName = reference as IHasFieldName;
            string fieldName = hasFieldName != null ? hasFieldName.FieldName : null;
            // An empty field name counts as none, so a reference with FieldName "" also falls back
            // to the active field.
            if (String.IsNullOrEmpty(fieldName))
            {
                fieldName = renderState.LayoutModelState != null ? renderState.LayoutModelState.ActiveFieldName : null;
            }
            // Null when neither the reference nor the layout model state gives a name, or when the
            // render state has no field collection.
            return !String.IsNullOrEmpty(fieldName) && renderState.Fields != null ? renderState.Fields.GetField(fieldName) : null;
        }

        /// <summary>
        /// Resolves the field as GetField does, then the property named by the reference; a
        /// reference without a property name gives null even when the field exists.
        /// </summary>
        static FieldProperty GetFieldProperty(ObjectReference reference, RenderState renderState)
        {
            var field = GetField(reference, renderState);
            var hasFieldPropertyName = reference as IHasFieldPropertyName;
            return field != null && hasFieldPropertyName != null ? field.FieldProperties.GetProperty(hasFieldPropertyName.FieldPropertyName) : null;
        }

        static bool NameEquals(string name, string other)
        {
            // Ordinal comparison that ignores case and does not depend on culture; two nulls
            // compare equal, and null never equals a non-null name.
            return StringComparer.OrdinalIgnoreCase.Equals(name, other);
        }
    }
}
