/*
 * Holds what one page renders: the top-level route items, the owning datamodel definition, the
 * sections, the page index and the maximum page index. Route items form a tree, because each group
 * carries its own RouteItems. The find methods walk that tree depth-first and match names ignoring
 * case. The constructor fills every member, so a page created by code or by XmlSerializer does not
 * start with null lists or a null datamodel. Sections has a setter, though, and may later be set
 * to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IO=System.IO;
using XML = System.Xml;
using XS = System.Xml.Serialization;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;
using PritaNor.Blaise.Layout.RenderInformation.TextDefinitions;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions
{
  /// <summary>
  /// Page level objects contain a list of route items.
  /// </summary>
  public class PageObjectsDefinition : PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.ObjectDefinition
  {
    List<RouteItemDefinition> _routeItems;

    public PageObjectsDefinition()
    {
      _routeItems = new List<RouteItemDefinition>();
      // A blank datamodel is supplied so that Datamodel is not null before one is assigned or read
      // from XML.
      Datamodel = new DatamodelDefinition();
      _sections = new List<SectionGroupDefinition>();
    }

    /// <summary>
    /// The elements in a PageObjects element are nested in lists of the
    /// class from which they are derived. XML serialization uses runtime type discovery 
    /// to determine which one we actually have. For that it must have a complete list
    /// of derived types.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.FieldDefinition))]
    [System.Xml.Serialization.XmlArrayItemAttribute(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.TableGroupDefinition))]
    [System.Xml.Serialization.XmlArrayItemAttribute(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.RowGroupDefinition))]
    [System.Xml.Serialization.XmlArrayItemAttribute(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.OtherSpecifyGroupDefinition))]
    [System.Xml.Serialization.XmlArrayItemAttribute(typeof(PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions.SectionGroupDefinition))]
    public List<RouteItemDefinition> RouteItems { get { return _routeItems; } }

    [PritaNor.Blaise.Layout.Shared.DisallowInExpressionAttribute()]
    public override ObjectDefinitionKind Kind
    { get { return ObjectDefinitionKind.PageObjects; } }

    [PritaNor.Blaise.Layout.Shared.DisallowInExpressionAttribute()]
    public DatamodelDefinition Datamodel { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int PageIndex { get; set; }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public int MaxPageIndex { get; set; }

    List<SectionGroupDefinition> _sections;

    /// <summary>
    /// Unlike RouteItems, this list can be replaced or set to null, and ShouldSerializeSections
    /// allows for both.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute(typeof(SectionGroupDefinition))]
    public List<SectionGroupDefinition> Sections
    {
      get { return _sections; }
      set { _sections = value; }
    }

    public bool ShouldSerializeSections()
    {
      return Sections !=null && Sections.Count > 0;
    }

    /// <summary>
    /// Find the field with the given name in the currently rendered fields. 
    /// Returns null if field not found. Complexity is O(n).
    /// </summary>
    public FieldDefinition FindFieldDefinition(string fieldName)
    {
      // Searches only this page's route items and the groups nested in them.
      return FindFieldDefinition(RouteItems, fieldName);
    }

    /// <summary>
    /// Visits items in order and descends into a group only when the group's own name does not
    /// match. The first name match, ignoring case, ends the search. If that match is a group rather
    /// than a field, the result is null, even when a field with the same name comes later. Example:
    /// for items [Group "Q1" holding Field "Age", Field "q1"], looking up "age" returns the nested
    /// field, but looking up "Q1" returns null.
    /// </summary>
    public static FieldDefinition FindFieldDefinition(List<RouteItemDefinition> routeItems, string fieldName)
    {
      foreach (RouteItemDefinition ri in routeItems)
      {
        if (StringComparer.OrdinalIgnoreCase.Equals(ri.Name, fieldName))
        {
          return ri as FieldDefinition;
        }
        else if (ri is GroupDefinition)
        {
          FieldDefinition fd = FindFieldDefinition((ri as GroupDefinition).RouteItems, fieldName);
          if (fd != null) return fd;
        }
      }
      return null;
    }

    public GroupDefinition FindGroupDefinition(string fieldName)
    {
      return FindGroupDefinition(RouteItems, fieldName);
    }

    /// <summary>
    /// Works like FindFieldDefinition but for groups: the first name match, ignoring case, decides
    /// the result. If that match is a field, the result is null and the search does not continue.
    /// </summary>
    internal static GroupDefinition FindGroupDefinition(List<RouteItemDefinition> routeItems, string fieldName)
    {
      foreach (RouteItemDefinition ri in routeItems)
      {
        if (StringComparer.OrdinalIgnoreCase.Equals(ri.Name, fieldName))
        {
          return ri as GroupDefinition;
        }
        else if (ri is GroupDefinition)
        {
          GroupDefinition panel = FindGroupDefinition((ri as GroupDefinition).RouteItems, fieldName);
          if (panel != null) return panel;
        }
      }
      return null;
    }


  }
} // Blaise.Layout.RenderInformation.ObjectDefinitions
