/*
 * Describes a parallel block: its name, display name, defined name and role texts, including
 * mode-specific role texts. DatamodelDefinition.ApplyMode copies those mode texts in through this
 * class's ApplyMode. DisplayName falls back on its stored value only when Name is empty, and only
 * then is that value written to XML. Expressions query the role texts through HasRoleText and
 * GetRoleText.
 */
using System;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
  public class ParallelDefinition : ObjectDefinition, IName, PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.IHasRoleTextDefinitions, PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.IHasModeRoleTextsDefinitions
  {
    public string Name { get; set; }
    private string _displayName = string.Empty;

    public ParallelDefinition()
    {
      // DefinedName starts empty, so ShouldSerializeDefinedName leaves it out until a value is
      // set.
      DefinedName = string.Empty;
    }

    /// Obsolete property, for backwards compatibility
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string DisplayName
    {
      // Name wins whenever it is non-empty, so a value assigned to DisplayName is returned only
      // for a parallel without a Name.
      get
      {
        if (!string.IsNullOrEmpty(Name)) return Name;
        return _displayName;
      } 
      set
      {
          _displayName=value;
      } 
    }
    /// <summary>
    /// Written only when Name is empty and a display name was set, so the attribute never just
    /// repeats Name.
    /// </summary>
    public bool ShouldSerializeDisplayName()
    { return string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(DisplayName); }

    /// <summary>
    /// Returns the part of DisplayName after the last dot, so "Survey.Interviewer" gives
    /// "Interviewer". A name without dots, or a null or empty name, is returned unchanged.
    /// </summary>
    public string LocalName
    {
      get
      {
        string name = DisplayName;
        if (!string.IsNullOrEmpty(name))
        {
          int position = name.LastIndexOf('.');
          if (position >= 0) return name.Substring(position + 1);
        }
        return name;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string DefinedName { get; set; }
    public bool ShouldSerializeDefinedName()
    { return !string.IsNullOrEmpty(DefinedName); }

    #region IHasRoleText Members

    private Blaise.Layout.RenderInformation.TextDefinitions.RoleTextDefinitionCollection _roleTexts
      = new Blaise.Layout.RenderInformation.TextDefinitions.RoleTextDefinitionCollection();

    public Blaise.Layout.RenderInformation.TextDefinitions.RoleTextDefinitionCollection RoleTexts { get { return _roleTexts; } }

    public bool ShouldSerializeRoleTexts()
    {
      return RoleTexts.Count > 0;
    }

    private Blaise.Layout.RenderInformation.TextDefinitions.ModeRoleTextsDefinitionCollection _modeRoleTexts
     = new Blaise.Layout.RenderInformation.TextDefinitions.ModeRoleTextsDefinitionCollection();

    public Blaise.Layout.RenderInformation.TextDefinitions.ModeRoleTextsDefinitionCollection ModeRoleTexts { get { return _modeRoleTexts; } }

    public bool ShouldSerializeModeRoleTexts()
    {
      return ModeRoleTexts.Count > 0;
    }

    #endregion


    #region Expression functions

    [PritaNor.Blaise.Layout.Shared.AllowInExpressionAttribute()]
    public bool HasRoleText(string role)
    {
      return !string.IsNullOrEmpty(role) && RoleTexts.IndexOf(role) >= 0;
    }

    [PritaNor.Blaise.Layout.Shared.AllowInExpressionAttribute()]
    public BaseTextDefinition GetRoleText(string role)
    {
      int idx = RoleTexts.IndexOf(role);
      if (idx >= 0) return RoleTexts[idx];
      return null;
    }

    #endregion

    /// <summary>
    /// Copies the role texts for the mode into RoleTexts without checking the mode itself;
    /// DatamodelDefinition.ApplyMode checks the multi-mode flag and the empty mode before calling
    /// this.
    /// </summary>
    internal void ApplyMode(string mode)
    {
      ModeRoleTexts.CopyModeRoleTextsTo(mode, RoleTexts);
    }

    public override ObjectDefinitionKind Kind
    {
      get { return ObjectDefinitionKind.Parallel; }
    }
  }
}
