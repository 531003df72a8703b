/*
 * Holds the datamodel-level render information, shaped for XmlSerializer: its name, the multi-mode
 * flag, languages, parallels, data entry settings, layout set groups, field properties, functions
 * and role texts. Each collection is created with the object and exposed through a getter-only
 * property. ShouldSerialize methods keep empty collections out of the XML. The title has no
 * storage of its own: the Text property reads and writes the role text with role "Title" in
 * RoleTexts and is never serialized. ApplyMode copies mode-specific role texts into RoleTexts,
 * first for the datamodel and then for every parallel, so it has to run before role texts are read
 * for that mode.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using IO=System.IO;
using XML=System.Xml;
using XS=System.Xml.Serialization;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
  /// <summary>
  /// Simple, basic datamodel with just the essential attributes and elements for rendering.
  /// The intended structure of the XML file looks like this:
  /// <code>
  ///   &lt;Datamodel Name="BlaiseSurvey"&gt;
  ///   
  ///   &lt;FieldProperties&gt;
  ///     &lt;FieldProperty Name="PGR_FieldName1" Value="GR1"/&gt;
  ///     &lt;FieldProperty Name="PGR_FieldName2" Value="GR2"/&gt;
  ///   &lt;/FieldProperties&gt;
  ///   
  ///     &lt;TitleText&gt;
  ///       ...TextDefinitionElement
  ///     &lt;/TitleText&gt;
  ///     
  ///     &lt;Categories&gt;
  ///       &lt;Category Name="catName"&gt;
  ///         ...TextDefinitionElement
  ///       &lt;/Category&gt;
  ///     &lt;/Categories&gt;
  ///     
  ///     &lt;FieldDefinitions&gt;
  ///       &lt;FieldDefinition Name="fldName" DataType="Enumeration"&gt;
  ///         &lt;QuestionText&gt;
  ///           ...TextDefinitionElement
  ///         &lt;/QuestionText&gt;
  ///   
  ///         &lt;AllowedSpecialAnswers&gt;
  ///           &lt;SpecialAnswer Name="anspecial" Code="99" &gt;
  ///             ...TextDefinitionElement
  ///           &lt;/SpecialAnswer&gt;
  ///         &lt;/AllowedSpecialAnswers&gt;
  ///         
  ///         &lt;ClosedAnswers&gt;
  ///           &lt;ClosedAnswer Reference=catName /&gt;
  ///         &lt;/ClosedAnswers&gt;
  ///         
  ///       &lt;/FieldDefinition&gt;
  ///         
  ///     &lt;/FieldDefinitions&gt;
  ///   &lt;/Datamodel&gt;
  /// </code>
  /// Other attributes include min/max of answers and decimals for numbers.
  /// </summary>
  public class DatamodelDefinition : PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ObjectDefinition, IName, ITextDefinition, PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.IHasRoleTextDefinitions, PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.IHasModeRoleTextsDefinitions
  {
    /// <summary>
    /// Each list is created once here and handed out through a getter-only property, so callers and
    /// the serializer fill these same instances; none of them can be replaced.
    /// </summary>
    List<LanguageInfo> _languages = new List<LanguageInfo>();
    List<ParallelDefinition> _parallels = new List<ParallelDefinition>();
    List<DataEntrySettingsInfo> _dataEntrySettings = new List<DataEntrySettingsInfo>();
    List<LayoutSetGroupInfo> _layoutSetGroupInfo = new List<LayoutSetGroupInfo>();
    Blaise.Layout.RenderInformation.TextDefinitions.RoleTextDefinitionCollection _roleTexts = new Blaise.Layout.RenderInformation.TextDefinitions.RoleTextDefinitionCollection();
    Blaise.Layout.RenderInformation.TextDefinitions.ModeRoleTextsDefinitionCollection _modeRoleTexts = new Blaise.Layout.RenderInformation.TextDefinitions.ModeRoleTextsDefinitionCollection();
    BaseFieldPropertyDefinitionCollection _fieldProperties = new BaseFieldPropertyDefinitionCollection(false);
    List<FunctionDefinition> _functions = new List<FunctionDefinition>();
    
    public DatamodelDefinition()
    {
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Name { get; set; }

    /// <summary>
    /// Gates ApplyMode: while this is false, mode role texts are never copied into RoleTexts.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public bool IsMultiMode { get; set; }

    public TextDefinitions.TextDefinition Text
    {
      get
      {
        // Every read builds a new TextDefinition, so changing its element list does not change the
        // stored title; assign Text again to update it. When there is no Title role text the
        // result is an empty definition, not null.
        TextDefinition td = new TextDefinition();
        int idx = RoleTexts.IndexOf("Title");
        if (idx >= 0)
        {
          CopyElements(RoleTexts[idx].Elements, td);
        }
        return td;
      }
      // set title of Datamodel
      set
      {
        // A null value or one with no elements is ignored, so the title cannot be cleared through
        // this setter. Otherwise the existing Title entry is reused and its elements replaced, or
        // a new entry is created, filled, and only then appended.
        if (value != null && value.Elements.Count > 0)
        {
          int idx = RoleTexts.IndexOf("Title");
          RoleTextDefinition rt = idx >= 0 ? RoleTexts[idx] : new RoleTextDefinition() { Role = "Title" };
          CopyElements(value.Elements, rt);
          if (idx < 0) RoleTexts.Add(rt);
        }
      }
    }

    /// <summary>
    /// Replaces the target's elements with the source's elements in the same order. The target is
    /// cleared first, so its previous elements are dropped, and the source's element objects are
    /// added as they are, not rebuilt.
    /// </summary>
    internal static void CopyElements(IEnumerable<TextElementDefinition> source, BaseTextDefinition target)
    {
      target.Elements.Clear();
      foreach (TextElementDefinition el in source)
      {
        target.Elements.Add(el);
      }
    }

    /// <summary>
    /// Text is derived from RoleTexts, and RoleTexts is serialized itself, so writing Text as well
    /// would store the title twice.
    /// </summary>
    public bool ShouldSerializeText()
    { return false; }

    public List<LanguageInfo> Languages { get { return _languages; } }

    public List<ParallelDefinition> Parallels { get { return _parallels; } }

    public List<DataEntrySettingsInfo> DataEntrySettings { get { return _dataEntrySettings; } }
    
    public List<LayoutSetGroupInfo> LayoutSetGroups { get { return _layoutSetGroupInfo; } }

    public BaseFieldPropertyDefinitionCollection FieldProperties { get { return _fieldProperties; } }
    
    /// <summary>
    /// XmlSerializer calls this, and the other ShouldSerialize methods below, to leave empty
    /// collections out of the output.
    /// </summary>
    public bool ShouldSerializeFieldProperties()
    {
      return FieldProperties.Count > 0;
    }

    [PritaNor.Blaise.Layout.Shared.DisallowInExpressionAttribute()]
    public override ObjectDefinitionKind Kind
    { get { return ObjectDefinitionKind.Datamodel; } }

    /// <summary>
    /// Additional 'well-known' texts at the datamodel level, such as the title.
    /// </summary>
    public RoleTextDefinitionCollection RoleTexts { get { return _roleTexts; } }

    public ModeRoleTextsDefinitionCollection ModeRoleTexts { get { return _modeRoleTexts; } }

    public List<FunctionDefinition> Functions { get { return _functions; } }


    /// conditionals for serialization
    public bool ShouldSerializeRoleTexts()
    {
      return RoleTexts.Count > 0;
    }
    public bool ShouldSerializeModeRoleTexts()
    {
      return ModeRoleTexts.Count > 0;
    }

    public bool ShouldSerializeFunctions()
    {
      return Functions.Count > 0;
    }

    #region Expression functions

    [AllowInExpressionAttribute()]
    public bool HasRoleText(string role)
    {
      // A null or empty role gives false before any lookup; otherwise the result is true when
      // RoleTexts has an entry for the role.
      return !string.IsNullOrEmpty(role) && RoleTexts.IndexOf(role) >= 0;
    }

    [AllowInExpressionAttribute()]
    public BaseTextDefinition GetRoleText(string role)
    {
      // Returns the stored entry itself, not a copy, or null when the role is absent.
      int idx = RoleTexts.IndexOf(role);
      if (idx >= 0) return RoleTexts[idx];
      return null;
    }

    #endregion

    /// <summary>
    /// Transform where data model level role texts in the current mode overrule all defaults.
    /// </summary>
    public void ApplyMode(string mode)
    {
      // Does nothing for a single-mode datamodel or an empty mode. Otherwise the datamodel's own
      // role texts for the mode are copied first, and then each parallel applies the same mode to
      // its own role texts.
      if (IsMultiMode && !string.IsNullOrEmpty(mode))
      {
        ModeRoleTexts.CopyModeRoleTextsTo(mode, RoleTexts);
        foreach(ParallelDefinition p in Parallels) p.ApplyMode(mode);
      }
    }
  }

}
