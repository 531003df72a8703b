/*
 * Base class for every item in a page's route tree, fields and groups alike; it carries the name,
 * the role texts and the template references. LocalName, ArrayIndex and ArrayName are all derived
 * from Name on each read, the last two through RouteItem helpers. The role text collection is
 * hidden from expressions, which reach role texts only through HasRoleText and GetRoleText.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
  public abstract class RouteItemDefinition : ObjectDefinition, IName, PritaNor.Blaise.Layout.RenderInformation.TextDefinitions.IHasRoleTextDefinitions
  {
    /// <summary>
    /// Exposed through SpecifiedTemplates, which XML serialization ignores, so this list's contents
    /// are never written out.
    /// </summary>
    List<TemplateReference> _specifiedTemplates = new List<TemplateReference>();

    protected RouteItemDefinition()
    {
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Name { get; set; }

    /// <summary>
    /// Returns the part of Name after the last dot, so "Block1.Age" gives "Age". A null, empty or
    /// dot-free name comes back unchanged.
    /// </summary>
    public string LocalName
    {
      get
      {
        if (!string.IsNullOrEmpty(Name))
        {
          int position = Name.LastIndexOf('.');
          if (position >= 0) return Name.Substring(position + 1);
        }
        return Name;
      }
    }

    /// <summary>
    /// Computed from Name on each read by RouteItem.GetArrayIndex, so changing Name changes the
    /// result.
    /// </summary>
    public int ArrayIndex
    {
      get
      {
        return RouteItem.GetArrayIndex(Name);
      }
    }

    /// <summary>
    /// Also derived from Name on each read, here through RouteItem.GetArrayName.
    /// </summary>
    public string ArrayName
    {
      get
      {
        return RouteItem.GetArrayName(Name);
      }
    }

    private Blaise.Layout.RenderInformation.TextDefinitions.RoleTextDefinitionCollection _roleTexts
      = new Blaise.Layout.RenderInformation.TextDefinitions.RoleTextDefinitionCollection();

    [PritaNor.Blaise.Layout.Shared.DisallowInExpressionAttribute()]
    public Blaise.Layout.RenderInformation.TextDefinitions.RoleTextDefinitionCollection RoleTexts { get { return _roleTexts; } }
    public bool ShouldSerializeRoleTexts()
    {
      return RoleTexts.Count > 0;
    }

    #region Expression functions

    [PritaNor.Blaise.Layout.Shared.AllowInExpressionAttribute()]
    public bool HasRoleText(string role)
    {
      return !string.IsNullOrEmpty(role) && RoleTexts.IndexOf(role) >= 0;
    }

    [PritaNor.Blaise.Layout.Shared.AllowInExpressionAttribute()]
    public Blaise.Layout.RenderInformation.TextDefinitions.BaseTextDefinition GetRoleText(string role)
    {
      int idx = RoleTexts.IndexOf(role);
      if (idx >= 0) return RoleTexts[idx];
      return null;
    }

    #endregion

    /// <summary>
    /// For TableGroups and SectionGroups the templates in these lists are used in the respective
    /// headers instead of their child nodes. Example:
    /// &lt;TableGroup Name="BMI"&gt;
    ///   &lt;PageText&gt;
    ///     &lt;QuestionText&gt;
    ///       &lt;ParallelText Reference="intF1"&gt;
    ///         &lt;Text&gt;
    ///           &lt;text key=BMI_Title&gt;
    ///         &lt;/Text&gt;
    ///       &lt;/ParallelText&gt;
    ///     &lt;/QuestionText&gt;
    ///   &lt;/PageText&gt;
    /// </summary>
    [System.Xml.Serialization.XmlIgnore()]
    [DisallowInExpressionAttribute()]
    public List<TemplateReference> SpecifiedTemplates { get { return _specifiedTemplates; } }

  }
}
