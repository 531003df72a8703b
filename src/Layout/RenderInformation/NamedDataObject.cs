/*
 * Base class for named render objects, plus two static mappings between kinds. GetDataObjectType
 * maps a data kind to the concrete type that carries it. ToDataKind maps an object definition kind
 * to the data kind of the object built from it. Both throw ArgumentException for any kind they do
 * not list, so a new kind has to be added to whichever switch applies.
 */
using System;
using System.ComponentModel;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// Base class for objects that need to be kept in collections
    /// </summary>
    public abstract class NamedDataObject : IName, IDataObject
    {
        /// <summary>
        /// Name of object.
        /// </summary>
        public string Name { get; set; }


        /// <summary>
        /// Kind of data object
        /// </summary>
        public abstract DataKind Kind { get; }

        /// <summary>
        /// Returns only the type and creates no instance. Some mapped types, such as
        /// ServerVariables and SpecialAnswer, implement the data object interface without deriving
        /// from this class.
        /// </summary>
        public static Type GetDataObjectType(DataKind kind)
        {
            switch (kind)
            {
                case DataKind.Category:
                    return typeof(Category);
                case DataKind.DataEntrySettingsInfo:
                    return typeof(DataEntrySettingsInfo);
                case DataKind.Datamodel:
                    return typeof(Datamodel);
                case DataKind.Error:
                    return typeof(Error);
                case DataKind.Field:
                    // The Field kind maps to DataField, not to a type named Field.
                    return typeof(DataField);
                case DataKind.FieldProperty:
                    return typeof(FieldProperty);
                case DataKind.FieldPropertyCategory:
                    return typeof(FieldPropertyCategory);
                case DataKind.Group:
                    return typeof(Group);
                case DataKind.LanguageInfo:
                    return typeof(LanguageInfo);
                case DataKind.LayoutModelState:
                    return typeof(LayoutModelState);
                case DataKind.LayoutSetGroupInfo:
                    return typeof(LayoutSetGroupInfo);
                case DataKind.LayoutSetInfo:
                    return typeof(LayoutSetInfo);
                case DataKind.Page:
                    return typeof(Page);
                case DataKind.ParallelInfo:
                    return typeof(ParallelInfo);
                case DataKind.RenderState:
                    return typeof(RenderState);
                case DataKind.SpecialAnswer:
                    return typeof(SpecialAnswer);
                case DataKind.Section:
                    return typeof(Section);
                case DataKind.ServerVariables:
                    return typeof(ServerVariables);
                default:
                    // Reached for any DataKind not listed above.
                    throw new ArgumentException(string.Format("NamedDataObject.GetDataObjectType: unexpected kind {0}", kind));
            }
        }

        public static DataKind ToDataKind(ObjectDefinitionKind kind)
        {
            switch (kind)
            {
                case ObjectDefinitionKind.Field:
                    return DataKind.Field;
                case ObjectDefinitionKind.Category:
                    return DataKind.Category;
                case ObjectDefinitionKind.SpecialAnswer:
                    return DataKind.SpecialAnswer;
                // Four group definition kinds collapse into one data kind. For example, RowGroup
                // gives Group and then typeof(Group), so the original group kind cannot be
                // recovered from the data kind.
                case ObjectDefinitionKind.TableGroup:
                case ObjectDefinitionKind.RowGroup:
                case ObjectDefinitionKind.OtherSpecifyGroup:
                case ObjectDefinitionKind.SectionGroup:
                    return DataKind.Group;
                case ObjectDefinitionKind.Datamodel:
                    return DataKind.Datamodel;
                // Some names differ between the enums: PageObjects becomes Page, Language becomes
                // LanguageInfo and Parallel becomes ParallelInfo.
                case ObjectDefinitionKind.PageObjects:
                    return DataKind.Page;
                case ObjectDefinitionKind.Language:
                    return DataKind.LanguageInfo;
                case ObjectDefinitionKind.Parallel:
                    return DataKind.ParallelInfo;
                case ObjectDefinitionKind.FieldProperty:
                    return DataKind.FieldProperty;
                case ObjectDefinitionKind.FieldPropertyCategory:
                    return DataKind.FieldPropertyCategory;
                default:
                    throw new ArgumentException(string.Format("NamedDataObject.ToDataKind: Unexpected kind: {0}", kind));
            }
        }
    }
}
