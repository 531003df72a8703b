/*
 * Base class for all render object definitions. Each subclass reports a fixed
 * ObjectDefinitionKind, and the static lookup maps a kind back to the class that carries it.
 * GetObjectDefinitionType and ToString cover the same fourteen kinds. A new kind therefore has to
 * be added to both switches; otherwise the lookup throws and ToString falls back to a generic
 * text.
 */
using System;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
  public abstract class ObjectDefinition : IObjectDefinition
  {
    /// <summary>
    /// Any kind not listed below throws an ArgumentException whose message includes the kind value.
    /// </summary>
    public static Type GetObjectDefinitionType(ObjectDefinitionKind kind)
    {
      switch (kind)
      {
        case ObjectDefinitionKind.Category:
          return typeof(CategoryDefinition);
        case ObjectDefinitionKind.Datamodel:
          return typeof(DatamodelDefinition);
        case ObjectDefinitionKind.Field:
          return typeof(FieldDefinition);
        case ObjectDefinitionKind.PageObjects:
          return typeof(PageObjectsDefinition);
        case ObjectDefinitionKind.RowGroup:
          return typeof(RowGroupDefinition);
        case ObjectDefinitionKind.SpecialAnswer:
          return typeof(SpecialAnswerDefinition);
        case ObjectDefinitionKind.TableGroup:
          return typeof(TableGroupDefinition);
        case ObjectDefinitionKind.OtherCategory:
          return typeof(OtherCategoryDefinition);
        case ObjectDefinitionKind.OtherSpecifyGroup:
          return typeof(OtherSpecifyGroupDefinition);
        case ObjectDefinitionKind.SectionGroup:
          return typeof(SectionGroupDefinition);
        case ObjectDefinitionKind.Language:
          return typeof(LanguageInfo);
        case ObjectDefinitionKind.Parallel:
          return typeof(ParallelDefinition);
        case ObjectDefinitionKind.FieldProperty:
          return typeof(FieldPropertyDefinition);
        case ObjectDefinitionKind.FieldPropertyCategory:
          return typeof(FieldPropertyCategoryDefinition);
        default:
          throw new ArgumentException(string.Format("ObjectDefinition.GetObjectDefinitionType: unexpected kind {0}", kind));
      }
    }

    /// <summary>
    /// Returns the name of the kind, not the object's Name. A kind missing from this switch gives
    /// "Unknown ObjectDefinition" followed by the kind value.
    /// </summary>
    public override string ToString()
    {
      switch (Kind)
      {
        case ObjectDefinitionKind.Category:
          return "Category";
        case ObjectDefinitionKind.Datamodel:
          return "Datamodel";
        case ObjectDefinitionKind.Field:
          return "Field";
        case ObjectDefinitionKind.Language:
          return "Language";
        case ObjectDefinitionKind.OtherCategory:
          return "OtherCategory";
        case ObjectDefinitionKind.OtherSpecifyGroup:
          return "OtherSpecifyGroup";
        case ObjectDefinitionKind.PageObjects:
          return "PageObjects";
        case ObjectDefinitionKind.Parallel:
          return "Parallel";
        case ObjectDefinitionKind.RowGroup:
          return "RowGroup";
        case ObjectDefinitionKind.SectionGroup:
          return "SectionGroup";
        case ObjectDefinitionKind.SpecialAnswer:
          return "SpecialAnswer";
        case ObjectDefinitionKind.TableGroup:
          return "TableGroup";
        case ObjectDefinitionKind.FieldProperty:
          return "FieldProperty";
        case ObjectDefinitionKind.FieldPropertyCategory:
          return "FieldPropertyCategory";
        default:
          return string.Format("Unknown ObjectDefinition {0}", Kind);
      }
    }

    #region IObjectDefinition Members

    /// <summary>
    /// Each concrete definition returns one fixed value here, and ToString switches on it.
    /// </summary>
    public abstract ObjectDefinitionKind Kind { get; }

    #endregion
  }
}
