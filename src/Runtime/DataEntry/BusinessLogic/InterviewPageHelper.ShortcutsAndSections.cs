/*
 * Converts layout-side definitions into data-entry response contracts for an interview page:
 * constant property values, keyboard/gesture shortcuts, parallel-block info with navigation state,
 * and nested page sections. Each kind of contract comes in several numbered variants, and for each
 * kind the variants share one fill helper that copies the common fields, so the builders differ
 * only in which target type and action converter they use. Section building walks the rendered
 * section tree depth-first and pairs each rendered node with a definition by index position,
 * flattening the tree into one list. The shortcut, parallel and section builders return or assign
 * new arrays; GetResourceSetName and SetParallels also write back into the state or response they
 * are given.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.Services.Shared;
using PritaNor.Blaise.Data.DataValues;
using ShortcutDefinition = PritaNor.Blaise.Layout.Actions.ShortcutDefinition;
using ConstantPropertyValue = PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
  public static partial class InterviewPageHelper
  {
    /// <summary>
    /// Dispatches on value.TypeName, compared case-insensitively against the simple CLR name of
    /// each layout type, then casts value.Value to that type; a name like "brush" therefore matches
    /// Brush, and a Value of a different runtime type throws InvalidCastException.
    /// </summary>
    private static ConstantPropertyValue8 ConvertConstantPropertyValue8(ConstantPropertyValue value)
    {
      // A null input yields a null contract value, so callers can pass optional properties
      // straight through.
      if (value == null) { return null; }
      
      var propertyType = typeof(Layout.Types.Brush).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.Brush)value.Value;
        return new BrushPropertyValue8()
        {
          Value = DataContractConverter.ConvertBrush2(typedValue)
        };
      }
      
      propertyType = typeof(Layout.Types.Color).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.Color)value.Value;
        return new ColorPropertyValue8()
        {
          Value = DataContractConverter.ConvertColor(typedValue)
        };
      }

      propertyType = typeof(PritaNor.Blaise.Layout.Types.HorizontalAlignment).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.HorizontalAlignment)value.Value;
        return new HorizontalAlignmentPropertyValue8()
        {
          Value = DataContractConverter.ConvertHorizontalAlignment(typedValue)
        };
      }

      propertyType = typeof(Layout.Types.LineStyle).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.LineStyle)value.Value;
        return new LineStylePropertyValue8()
        {
          Value = DataContractConverter.ConvertLineStyle(typedValue)
        };
      }

      propertyType = typeof(Layout.Types.ScrollBars).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.ScrollBars)value.Value;
        return new ScrollBarsPropertyValue8()
        {
          Value = DataContractConverter.ConvertScrollBars(typedValue)
        };
      }

      propertyType = typeof (Layout.Types.Thickness).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = DataContractConverter.ConvertThickness((PritaNor.Blaise.Layout.Types.Thickness) value.Value);
        return new ThicknessPropertyValue8()
        {
          Value =  typedValue
        };
      }

      propertyType = typeof(Layout.Types.Unit).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.Unit)value.Value;
        return new UnitPropertyValue8()
        {
          Value = DataContractConverter.ConvertUnit(typedValue)
        };
      }

      propertyType = typeof(PritaNor.Blaise.Layout.Types.VerticalAlignment).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.VerticalAlignment)value.Value;
        return new VerticalAlignmentPropertyValue8()
        {
          Value = DataContractConverter.ConvertVerticalAlignment(typedValue)
        };
      }

      propertyType = typeof(PritaNor.Blaise.Layout.Types.Visibility).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.Visibility)value.Value;
        return new VisibilityPropertyValue8()
        {
          Value = DataContractConverter.ConvertVisibility(typedValue)
        };
      }

      // Values whose TypeName matched none of the names above fall through to content checks: a
      // font definition is tried before rich text, so an object carrying both becomes a font
      // value.
      if (value.FontDefinition != null)
      {
        var typedValue = DataConversion.TypesConvert.Convert(value.FontDefinition);
        return new FontPropertyValue8()
        {
          Value = typedValue
        };
      }
      
      // Rich text here goes through ResponseTransformer.Convert8, matching the 8 result type.
      if (value.RichText != null)
      {
        var model = DataEntry2.BusinessLogic.ResponseTransformer.Convert8(value.RichText);
        return new RichTextPropertyValue8()
        {
          Value = model
        };
      }

      // Reached only when TypeName is unknown and neither FontDefinition nor RichText is set.
      throw new ArgumentException("Unexpected ConstantPropertyValue of type " + value.TypeName);
    }

    
    /// <summary>
    /// Same name-based dispatch as ConvertConstantPropertyValue8 but producing the 201606 contract
    /// types, with one extra font path and a different rich-text converter.
    /// </summary>
    private static ConstantPropertyValue201606 ConvertConstantPropertyValue201606(ConstantPropertyValue value)
    {
      if (value == null) { return null; }

      var propertyType = typeof(Layout.Types.Brush).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.Brush)value.Value;
        return new BrushPropertyValue201606()
        {
          Value = DataContractConverter.ConvertBrush2(typedValue)
        };
      }

      propertyType = typeof(Layout.Types.Color).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.Color)value.Value;
        return new ColorPropertyValue201606()
        {
          Value = DataContractConverter.ConvertColor(typedValue)
        };
      }

      propertyType = typeof(PritaNor.Blaise.Layout.Types.HorizontalAlignment).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.HorizontalAlignment)value.Value;
        return new HorizontalAlignmentPropertyValue201606()
        {
          Value = DataContractConverter.ConvertHorizontalAlignment(typedValue)
        };
      }

      propertyType = typeof(Layout.Types.LineStyle).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.LineStyle)value.Value;
        return new LineStylePropertyValue201606()
        {
          Value = DataContractConverter.ConvertLineStyle(typedValue)
        };
      }

      propertyType = typeof(Layout.Types.ScrollBars).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.ScrollBars)value.Value;
        return new ScrollBarsPropertyValue201606()
        {
          Value = DataContractConverter.ConvertScrollBars(typedValue)
        };
      }

      propertyType = typeof(Layout.Types.Thickness).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = DataContractConverter.ConvertThickness((PritaNor.Blaise.Layout.Types.Thickness)value.Value);
        return new ThicknessPropertyValue201606()
        {
          Value = typedValue
        };
      }

      propertyType = typeof(Layout.Types.Unit).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.Unit)value.Value;
        return new UnitPropertyValue201606()
        {
          Value = DataContractConverter.ConvertUnit(typedValue)
        };
      }

      propertyType = typeof(PritaNor.Blaise.Layout.Types.VerticalAlignment).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.VerticalAlignment)value.Value;
        return new VerticalAlignmentPropertyValue201606()
        {
          Value = DataContractConverter.ConvertVerticalAlignment(typedValue)
        };
      }

      propertyType = typeof(PritaNor.Blaise.Layout.Types.Visibility).Name;
      if (StringComparer.OrdinalIgnoreCase.Equals(value.TypeName, propertyType))
      {
        var typedValue = (PritaNor.Blaise.Layout.Types.Visibility)value.Value;
        return new VisibilityPropertyValue201606()
        {
          Value = DataContractConverter.ConvertVisibility(typedValue)
        };
      }

      // A non-empty CombinedFontName takes priority over FontDefinition: the result then carries
      // only FontName and its Value is not set, even when a FontDefinition is present.
      if (!string.IsNullOrEmpty(value.CombinedFontName))
      {
        return new FontPropertyValue201606() { 
          FontName = value.CombinedFontName
        };
      }
      
      if (value.FontDefinition != null)
      {
        var typedValue = DataConversion.TypesConvert.Convert(value.FontDefinition);
        return new FontPropertyValue201606()
        {
          Value = typedValue
        };
      }

      if (value.RichText != null)
      {
        // Rich text for the 201606 type is produced with Convert201603, not a 201606 converter.
        var model = DataEntry2.BusinessLogic.ResponseTransformer.Convert201603(value.RichText);
        return new RichTextPropertyValue201606()
        {
          Value = model
        };
      }

      // Reached only when TypeName is unknown and no combined font name, font definition or rich
      // text is present.
      throw new ArgumentException("Unexpected ConstantPropertyValue of type " + value.TypeName);
    }

    /// <summary>
    /// Builds the base shortcut contract array; the output may be shorter than the input because
    /// shortcuts whose event handler converts to no action are dropped, while input order is kept
    /// for the rest.
    /// </summary>
    internal static PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts.ShortcutDefinition[] ConvertShortcuts(IEnumerable<ShortcutDefinition> shortcuts)
    {
      var containerItems = new List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts.ShortcutDefinition>();
      foreach (var entry in shortcuts)
      {
        var item = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts.ShortcutDefinition();
        // Copies name, kind, key, modifiers, gesture and speech command through the shared
        // IShortcutDefinition helper before the action is attached.
        FillShortcutDefinition(entry, item);

        // Set Action and convert event to actions
        item.OnExecute = DataConversion.ActionDataContractConvert.Convert6(entry.EventHandler, null, null);
        // A shortcut without an executable action would do nothing when triggered, so it is left
        // out of the result.
        if (item.OnExecute != null)
        {
          containerItems.Add(item);
        }
      }
      return containerItems.ToArray();
    }

    /// <summary>
    /// Shared by all three shortcut converters through IShortcutDefinition, so adding a common
    /// field here updates every contract variant at once.
    /// </summary>
    private static void FillShortcutDefinition(PritaNor.Blaise.Layout.Actions.ShortcutDefinition shortcut, IShortcutDefinition target)
    {
      target.Name = shortcut.Name;
      // Kind is mapped by enum member name rather than numeric value, so a layout ShortcutKind
      // member with no identically named contract member makes Enum.Parse throw ArgumentException.
      target.Kind = (PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts.ShortcutKind)Enum.Parse(typeof(PritaNor.Blaise.Runtime.DataContract.DataEntry2.Shortcuts.ShortcutKind), shortcut.Kind.ToString());
      target.Key = shortcut.Key;
      target.Shift = shortcut.Shift;
      target.Ctrl = shortcut.Ctrl;
      target.Alt = shortcut.Alt;
      target.Gesture = shortcut.Gesture;
      target.SpeechCommand = shortcut.SpeechCommand;
    }

    /// <summary>
    /// Same filtering as ConvertShortcuts, but actions come from
    /// ActionDataContractConvert.Convert201603 and items are ShortcutDefinition201603.
    /// </summary>
    internal static ShortcutDefinition201603[] ConvertShortcuts201603(IEnumerable<ShortcutDefinition> shortcuts)
    {
      var containerItems = new List<ShortcutDefinition201603>();
      foreach (var entry in shortcuts)
      {
        var item = new ShortcutDefinition201603();
        FillShortcutDefinition(entry, item);

        // Set Action and convert event to actions
        item.OnExecute = DataConversion.ActionDataContractConvert.Convert201603(entry.EventHandler, null, null);
        if (item.OnExecute != null)
        {
          containerItems.Add(item);
        }
      }
      return containerItems.ToArray();
    }

    /// <summary>
    /// Same filtering as ConvertShortcuts, but actions come from
    /// ActionDataContractConvert.Convert201606 and items are ShortcutDefinition201606.
    /// </summary>
    internal static ShortcutDefinition201606[] ConvertShortcuts201606(IEnumerable<ShortcutDefinition> shortcuts)
    {
      var containerItems = new List<ShortcutDefinition201606>();
      foreach (var entry in shortcuts)
      {
        var item = new ShortcutDefinition201606();
        FillShortcutDefinition(entry, item);

        // Set Action and convert event to actions
        item.OnExecute = DataConversion.ActionDataContractConvert.Convert201606(entry.EventHandler, null, null);
        if (item.OnExecute != null)
        {
          containerItems.Add(item);
        }
      }
      return containerItems.ToArray();
    }

    /// <summary>
    /// Finds the layout set named by interviewState.ActualLayoutSetName and returns its resource
    /// set name, filling in the interview's style name as a side effect when it is still empty.
    /// </summary>
    internal static string GetResourceSetName(InterviewState interviewState,
      DatamodelDefinition datamodel)
    {
      foreach (var gr in datamodel.LayoutSetGroups)
      {
        // An empty LayoutSetGroupName means every group is searched; otherwise only groups whose
        // name matches case-insensitively are considered.
        if (string.IsNullOrEmpty(interviewState.LayoutSetGroupName) ||
            string.Compare(interviewState.LayoutSetGroupName, gr.Name, StringComparison.OrdinalIgnoreCase) == 0)
        {
          foreach (var layoutset in gr.LayoutSets)
          {
            // Groups and sets are scanned in model order and the first case-insensitive name match
            // wins, so a duplicate set name in a later group is never reached.
            if (string.Compare(layoutset.Name, interviewState.ActualLayoutSetName, StringComparison.OrdinalIgnoreCase) ==
                0)
            {
              // An explicitly chosen style is kept; only an empty one is replaced by the matched
              // layout set's default style, and this happens only when a match is found.
              if (String.IsNullOrEmpty(interviewState.StyleName))
              {
                interviewState.StyleName = layoutset.Settings.StyleName;
              }
              return layoutset.Settings.ResourceSetName;
            }
          }
        }
      }
      // No matching set yields an empty string, and StyleName is left untouched.
      return string.Empty;
    }

    /// <summary>
    /// Merges route items into the dictionary keyed by Name, keeping the first item seen for each
    /// name.
    /// </summary>
    private static void AddValidatedRouteItems(Dictionary<string, ValidatedRouteItem2> validatedGroupDictionary, IEnumerable<ValidatedRouteItem2> items)
    {
      // A null sequence is treated as empty, and null entries inside it are skipped.
      if (items == null) { return; }

      foreach (var item in items)
      {
        if (item == null) { continue; }

        // Duplicates are ignored rather than overwritten: if "Q1" is already present, a later "Q1"
        // item leaves the stored one unchanged.
        if (!validatedGroupDictionary.ContainsKey(item.Name))
        {
          validatedGroupDictionary.Add(item.Name, item);
        }
      }
    }
    /// <summary>
    /// Writes parallel-block info and navigation data from the render state onto the response,
    /// choosing the contract shape by which interfaces or class the response object has.
    /// </summary>
    public static void SetParallels(IPageResponse response, RenderState renderState)
    {
      // IHasParallels2 is checked first, so a response implementing it receives ParallelInfo2
      // entries with role texts even if it is also a PageResponse.
      var hasParallels2 = response as IHasParallels2;
      var parallels = renderState.LayoutModelState.ParallelInfo;
      if (hasParallels2 != null)
      {
        var parallels2 = new List<ParallelInfo2>();
        foreach (var layoutParallel in parallels)
        {
          var p = new ParallelInfo2();
          FillParallel(layoutParallel, p);
          // Role texts are converted only when present; with zero entries RoleTexts stays
          // unassigned on the contract instead of becoming an empty array.
          if (layoutParallel.RoleTexts.Count > 0)
          {
            var roleTexts = new List<RoleText>();
            foreach (var entry in layoutParallel.RoleTexts)
            {
              var roleText = new RoleText
              {
                Role = entry.Key,
                Text = entry.Value
              };
              roleTexts.Add(roleText);
            }
            p.RoleTexts = roleTexts.ToArray();
          }
          parallels2.Add(p);
        }

        // Each dictionary entry becomes one RoleText pair, with the key as Role and the value as
        // Text.
        hasParallels2.Parallels = parallels2.ToArray();
      }
      else
      {
        // Fallback for the older PageResponse, which gets only the common parallel fields and no
        // role texts; a response of neither kind receives no parallel info.
        var pr = response as PageResponse;
        if (pr != null)
        {
          var parallels1 = new List<PritaNor.Blaise.Runtime.DataContract.DataEntry.ParallelInfo>();
          foreach (var layoutParallel in parallels)
          {
            var p = new PritaNor.Blaise.Runtime.DataContract.DataEntry.ParallelInfo();
            FillParallel(layoutParallel, p);
            parallels1.Add(p);
          }
          pr.Parallels = parallels1.ToArray();
        }
      }
      
      // Navigation info is applied independently of the parallel branch above, so any response
      // implementing IHasNavigationInfo gets it.
      var hasNavigationInfo = response as IHasNavigationInfo;
      if (hasNavigationInfo != null)
      {
        hasNavigationInfo.PreviousPageIndex = renderState.LayoutModelState.PreviousPageIndex;
        // The direction is translated by member name from the layout enum to the contract enum, so
        // both enums must define the same member names or Enum.Parse throws.
        hasNavigationInfo.NavigationDirection = (PritaNor.Blaise.Runtime.DataContract.DataEntry2.NavigationDirection)Enum.Parse(typeof(PritaNor.Blaise.Runtime.DataContract.DataEntry2.NavigationDirection), Enum.GetName(typeof(PritaNor.Blaise.Layout.Shared.NavigationDirection), renderState.LayoutModelState.NavigationDirection));
      }
    }

    /// <summary>
    /// Copies the four fields shared by both parallel contract types; used by both branches of
    /// SetParallels.
    /// </summary>
    private static void FillParallel(PritaNor.Blaise.Layout.RenderInformation.ParallelInfo source, IParallelInfo target)
    {
      target.CanBeActive = source.CanBeActive;
      target.IsActive = source.IsActive;
      target.Name = source.Name;
      target.Description = source.Description;
    }

    /// <summary>
    /// Fills page.Sections from the rendered sections in state.Page, pairing them with the page
    /// definition's section groups; nothing is assigned when page is null or the definition
    /// declares no sections.
    /// </summary>
    public static void FillSections(IHasSections page, RenderState state, PritaNor.Blaise.Layout.InstrumentDefinition.PageDefinition pageDefinition)
    {
      if (page != null)
      {
        List<SectionGroupDefinition> definedSections = null;
        if (pageDefinition.PageObjects != null)
        {
          definedSections = pageDefinition.PageObjects.Sections;
        }
        // With no defined sections the page's Sections property is left as it was, even if
        // rendered sections exist.
        if (definedSections != null && definedSections.Count > 0)
        {
          var dataContractSections = new List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.Section>();
          AddSections(definedSections,state.Page.Sections, dataContractSections);
          page.Sections = dataContractSections.ToArray();
        }
      }
    }

    /// <summary>
    /// Walks top-level rendered sections in order, appending each one and then, recursively, its
    /// descendants, so the target ends up as a flat pre-order list: sections A (children A1, A2)
    /// and B give A, A1, A2, B.
    /// </summary>
    private static void AddSections(List<SectionGroupDefinition> definedSections,SectionCollection source, List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.Section> target)
    {
      for (int index = 0; index < source.Count; index++)
      {
        PritaNor.Blaise.Layout.RenderInformation.Section layoutSection = source[index];
        SectionGroupDefinition sectionDef = null;
        // Definitions are matched by position, not by name; rendered sections past the end of the
        // definition list get a null definition and so carry no SectionStructure.
        if (index < definedSections.Count)
        {
          sectionDef = definedSections[index];
        }
        var dataSection = CreateSection(layoutSection, sectionDef);
        target.Add(dataSection);

        // Children are matched against the parent definition's RouteItems, so a parent without a
        // definition passes null and its whole subtree is built without definitions.
        if (layoutSection.Sections.Count > 0)
        {
          List<RouteItemDefinition> items = null;
          if (sectionDef != null)
          {
            items = sectionDef.RouteItems;
          }
          AddSubSections(items,layoutSection.Sections, target);
        }
      }
    }

    /// <summary>
    /// Recursive counterpart of AddSections for nested levels: the candidate definitions are route
    /// items, and definedSections may be null.
    /// </summary>
    private static void AddSubSections(List<RouteItemDefinition> definedSections, SectionCollection source, List<PritaNor.Blaise.Runtime.DataContract.DataEntry2.Section> target)
    {
      for (int index = 0; index < source.Count; index++)
      {
        PritaNor.Blaise.Layout.RenderInformation.Section subSection = source[index];
        SectionGroupDefinition sectionDef = null;
        if ((definedSections != null) && (index < definedSections.Count))
        {
          // Route items are matched by index, and an item at that position that is not a
          // SectionGroupDefinition yields a null definition for that rendered section.
          sectionDef = definedSections[index] as SectionGroupDefinition;
        }
        var dataSection = CreateSection(subSection, sectionDef);
        target.Add(dataSection);

        if (subSection.Sections.Count > 0)
        {
          List<RouteItemDefinition> items = null;
          if (sectionDef != null)
          {
            items = sectionDef.RouteItems;
          }
          AddSubSections(items, subSection.Sections, target);
        }
      }
    }

    /// <summary>
    /// Builds one flat section contract from a rendered section, adding the structure kind only
    /// when a definition was matched.
    /// </summary>
    private static PritaNor.Blaise.Runtime.DataContract.DataEntry2.Section CreateSection(PritaNor.Blaise.Layout.RenderInformation.Section layoutSection, SectionGroupDefinition sectionDef)
    {
      var result = new PritaNor.Blaise.Runtime.DataContract.DataEntry2.Section()
      {
        Name = layoutSection.Name,
        IsActive = false,
      };

      if (sectionDef != null)
      {
        // ObjectStructure is mapped to SectionStructure by member name, so both enums must share
        // names or Enum.Parse throws.
        result.SectionStructure = (SectionStructure)Enum.Parse(typeof(SectionStructure), Enum.GetName(typeof(ObjectStructure), sectionDef.ObjectStructure));
      }
      // RouteStatus is likewise translated by member name from the data-value enum to the rules
      // contract enum.
      result.RouteStatus = (PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus)Enum.Parse(typeof(PritaNor.Blaise.Runtime.DataContract.Rules.RouteStatus),
        Enum.GetName(typeof(PritaNor.Blaise.Data.DataValues.RouteStatus), layoutSection.RouteStatus));
      result.CanBeActive = layoutSection.CanBeActive;
      result.IsActive = layoutSection.IsActive;
      return result;
    }

    /// <summary>
    /// Converts each field property definition, in collection order, into a
    /// FieldPropertyDefinition201603 and assigns the list to the page.
    /// </summary>
    private static void FillPropertyDefinitions(IHasFieldPropertyDefinitions page, BaseFieldPropertyDefinitionCollection propertyDefinitions)
    {
      // An empty collection leaves page.FieldPropertyDefinitions unassigned rather than setting an
      // empty list.
      if ( propertyDefinitions.Count > 0)
      {
        var dataContractValues = new List<FieldPropertyDefinition201603>();

        foreach (BaseFieldPropertyDefinition item in propertyDefinitions)
        {
          var dataContractProp = CreateFieldPropertyDefinition20603(item);
          dataContractValues.Add(dataContractProp);
        }
        page.FieldPropertyDefinitions = dataContractValues; 
      }
    }
  }
}
