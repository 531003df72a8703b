/*
 * Builds the instrument-settings part of an interview page response from a layout-side data model
 * definition, and converts computable property definitions into versioned data-contract shapes.
 * CreateInstrumentSettings picks a settings type from the interfaces the response implements,
 * stores a new instance on the response and passes it to FillInstrumentSettings.
 * FillInstrumentSettings converts languages, layout set groups and data entry settings for that
 * type. Layout set group conversion reads and writes InterviewState: it picks the active layout
 * set from the state's group and set names and, when no set name is stored yet, records the first
 * one it chooses. The computable property converters filter definitions and rebuild their
 * conditional values as then/else trees by recursion.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.DataContract.Common.Language;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSet;
using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Common.RuntimeSettings;
using ComputablePropertyDefinition = PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions.ComputablePropertyDefinition;
using LayoutSetGroup = PritaNor.Blaise.Runtime.DataContract.Common.LayoutSetGroup.LayoutSetGroup;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
  public static partial class InterviewPageHelper
  {
    /// <summary>
    /// Converts each layout group into a data-contract LayoutSetGroup, keeping input order, and
    /// picks an active layout set only in groups that match the state's group name. Matching
    /// ignores case, and a null or empty state group name lets every group take part. Because
    /// state.ActualLayoutSetName may be written here, the result depends on the order of groups and
    /// sets, and callers see the updated state afterwards.
    /// </summary>
    private static ArrayOfLayoutSetGroup ConvertLayoutSetGroups(IEnumerable<LayoutSetGroupInfo> value, InterviewState state)
    {
      ArrayOfLayoutSetGroup arrayOfLayoutSetGroup = new ArrayOfLayoutSetGroup();
      foreach (LayoutSetGroupInfo layoutSetGroupInfo in value)
      {
        var layoutSetGroup = new LayoutSetGroup
        {
          Name = layoutSetGroupInfo.Name
        };
        // The active set is chosen by enumerating these converted sets, so ActualLayoutSet is
        // always one of the entries of LayoutSets.
        layoutSetGroup.LayoutSets = ConvertLayoutSets(layoutSetGroupInfo.LayoutSets);

        // Only set the properties if this is the specified layout set group to mimic stateful core behavior
        if (string.IsNullOrEmpty(state.LayoutSetGroupName) || StringComparer.OrdinalIgnoreCase.Equals(state.LayoutSetGroupName, layoutSetGroupInfo.Name))
        {
          // With no stored set name, the first set becomes active; otherwise the set whose name
          // equals the stored one, ignoring case, is picked. If no set matches, ActualLayoutSet is
          // not assigned for this group.
          foreach (var layoutSet in layoutSetGroup.LayoutSets)
          {
            if (string.IsNullOrEmpty(state.ActualLayoutSetName))
            {
              // Use the first layout by default
              if (layoutSetGroup.ActualLayoutSet == null)
              {
                layoutSetGroup.ActualLayoutSet = layoutSet;
                // Writing the name back sends later sets, and later groups when no group name is
                // stored, to the else-if branch. Example: group G1 with sets A, B and group G2
                // with sets B, A, and no stored names: G1 picks A and stores A, then G2 picks its
                // A by name rather than its first set B.
                state.ActualLayoutSetName = layoutSet.Name;
              }
            }
            else if (StringComparer.OrdinalIgnoreCase.Equals(layoutSet.Name, state.ActualLayoutSetName))
            {
              // The loop does not stop on a match, so if several sets share the stored name apart
              // from case, the last of them becomes active.
              layoutSetGroup.ActualLayoutSet = layoutSet;
            }
          }
        }

        // Groups are added whether or not they matched, so a non-matching group is returned with
        // its layout sets but no active set assigned here.
        arrayOfLayoutSetGroup.Add(layoutSetGroup);
      }
      return arrayOfLayoutSetGroup;
    }

    /// <summary>
    /// Applies the same selection rules and state updates as ConvertLayoutSetGroups, but produces
    /// the 201606 contract types and converts the sets with ConvertLayoutSets201606.
    /// </summary>
    private static ArrayOfLayoutSetGroup201606 ConvertLayoutSetGroups201606(IEnumerable<LayoutSetGroupInfo> value, InterviewState state)
    {
      var arrayOfLayoutSetGroup = new ArrayOfLayoutSetGroup201606();
      foreach (var layoutSetGroupInfo in value)
      {
        var layoutSetGroup = new LayoutSetGroup201606
        {
          Name = layoutSetGroupInfo.Name
        };
        layoutSetGroup.LayoutSets = ConvertLayoutSets201606(layoutSetGroupInfo.LayoutSets);

        // Only set the properties if this is the specified layout set group to mimic stateful core behavior
        if (string.IsNullOrEmpty(state.LayoutSetGroupName) || StringComparer.OrdinalIgnoreCase.Equals(state.LayoutSetGroupName, layoutSetGroupInfo.Name))
        {
          foreach (var layoutSet in layoutSetGroup.LayoutSets)
          {
            if (string.IsNullOrEmpty(state.ActualLayoutSetName))
            {
              // Use the first layout by default
              if (layoutSetGroup.ActualLayoutSet == null)
              {
                layoutSetGroup.ActualLayoutSet = layoutSet;
                // As in the other converter, the first set's name is stored in the shared state,
                // so later groups are matched against it by name.
                state.ActualLayoutSetName = layoutSet.Name;
              }
            }
            else if (StringComparer.OrdinalIgnoreCase.Equals(layoutSet.Name, state.ActualLayoutSetName))
            {
              layoutSetGroup.ActualLayoutSet = layoutSet;
            }
          }
        }

        arrayOfLayoutSetGroup.Add(layoutSetGroup);
      }
      return arrayOfLayoutSetGroup;
    }

    /// <summary>
    /// Does nothing when the page, its PageObjects or their Datamodel is null, so in that case the
    /// response gets no new instrument settings.
    /// </summary>
    internal static void CreateInstrumentSettings(PageDefinition pageDefinition, InterviewState state, DataContract.DataEntry2.IPageResponse pageResponse)
    {
      if (pageDefinition != null
        && pageDefinition.PageObjects != null
        && pageDefinition.PageObjects.Datamodel != null)
      {
        CreateInstrumentSettings(pageDefinition.PageObjects.Datamodel, state, pageResponse);
      }
    }

    /// <summary>
    /// Creates a fresh settings object, stores it on the response and then fills it. A null data
    /// model leaves the response untouched.
    /// </summary>
    internal static void CreateInstrumentSettings(DatamodelDefinition datamodelDefinition, InterviewState state, DataContract.DataEntry2.IPageResponse pageResponse)
    {
      if (datamodelDefinition != null)
      {
        // Create settings and fill them
        IInstrumentSettings instrumentSettings = null;

        // The interfaces are tested in this order and the first match wins. A response
        // implementing several of them therefore gets InstrumentSettings through IPageResponse2
        // before any of the versioned types. Each branch reads the settings back through the same
        // property it just set, typed as IInstrumentSettings.
        if (pageResponse is DataContract.DataEntry2.IPageResponse2)
        {
          (pageResponse as DataContract.DataEntry2.IPageResponse2).InstrumentSettings = new InstrumentSettings();
          instrumentSettings = (pageResponse as DataContract.DataEntry2.IPageResponse2).InstrumentSettings;
        }
        else if (pageResponse is DataContract.DataEntry2.IHasInstrumentSettings201606)
        {
          (pageResponse as DataContract.DataEntry2.IHasInstrumentSettings201606).InstrumentSettings = new InstrumentSettings201606();
          instrumentSettings = (pageResponse as DataContract.DataEntry2.IHasInstrumentSettings201606).InstrumentSettings;
        }
        else if (pageResponse is DataContract.DataEntry2.IHasInstrumentSettings3)
        {
          (pageResponse as DataContract.DataEntry2.IHasInstrumentSettings3).InstrumentSettings = new InstrumentSettings3();
          instrumentSettings = (pageResponse as DataContract.DataEntry2.IHasInstrumentSettings3).InstrumentSettings;
        }
        else  // IHasInstrumentSettings2
        {
          (pageResponse as DataContract.DataEntry2.IHasInstrumentSettings2).InstrumentSettings = new InstrumentSettings2();
          // A response matching none of the earlier interfaces is handled as
          // IHasInstrumentSettings2 and receives InstrumentSettings2.
          instrumentSettings = (pageResponse as DataContract.DataEntry2.IHasInstrumentSettings2).InstrumentSettings;
        }
          
        // Filling runs only when the property read returned an object. The fill then dispatches on
        // the concrete settings type created above.
        if (instrumentSettings != null)
        {
          FillInstrumentSettings(instrumentSettings, datamodelDefinition, state);
        }
      }
    }

    /// <summary>
    /// Fills the settings from the data model alone, since no other source is passed in. Languages
    /// are converted for every settings type. Layout set groups and data entry settings are
    /// converted into the shapes the concrete type needs. Converting layout set groups can store an
    /// active layout set name in state.
    /// </summary>
    private static void FillInstrumentSettings(IInstrumentSettings instrumentSettings, DatamodelDefinition datamodelDefinition, InterviewState state)
    {
      //only data model is kept in the pagedefinition. So, have to fill the instrumentsettings here.
      if (datamodelDefinition != null)
        {
            // Fill the language, layoutsetgroup, layoutset & dataentrysettings from the datamodel
            instrumentSettings.Languages = ConvertLanguages(datamodelDefinition.Languages);
            
            // The type tests run in this order and only the first matching branch runs.
            // InstrumentSettings201606 uses the 201606 group converter, while InstrumentSettings3
            // and InstrumentSettings2 use ConvertLayoutSetGroups. Plain InstrumentSettings gets
            // both its groups and its data entry settings as converter return values rather than
            // filling a new array. A type matching none of them keeps only its languages.
            if (instrumentSettings is InstrumentSettings201606)
            {
              var stateInstrumentSettings = instrumentSettings as InstrumentSettings201606;
              stateInstrumentSettings.LayoutSetGroups = ConvertLayoutSetGroups201606(datamodelDefinition.LayoutSetGroups, state);
              // The 201606 settings share the ArrayOfDataEntrySettings3 shape with
              // InstrumentSettings3. The array is created before the call because
              // FillDataEntrySettings3 receives it as its target and fills it in place.
              stateInstrumentSettings.DataEntrySettings = new ArrayOfDataEntrySettings3();
              FillDataEntrySettings3(datamodelDefinition.DataEntrySettings, stateInstrumentSettings.DataEntrySettings);
            }
            else if (instrumentSettings is InstrumentSettings3)
            {
              var stateInstrumentSettings = instrumentSettings as InstrumentSettings3;
              // InstrumentSettings3 uses the plain group converter together with the version 3
              // data entry settings.
              stateInstrumentSettings.LayoutSetGroups = ConvertLayoutSetGroups(datamodelDefinition.LayoutSetGroups, state);
              stateInstrumentSettings.DataEntrySettings = new ArrayOfDataEntrySettings3();
              FillDataEntrySettings3(datamodelDefinition.DataEntrySettings, stateInstrumentSettings.DataEntrySettings);
            }
            else if (instrumentSettings is InstrumentSettings2)
            {
              var stateInstrumentSettings = instrumentSettings as InstrumentSettings2;
              // Version 2 has its own ArrayOfDataEntrySettings2 target, filled by
              // FillDataEntrySettings.
              stateInstrumentSettings.DataEntrySettings = new ArrayOfDataEntrySettings2();
              stateInstrumentSettings.LayoutSetGroups = ConvertLayoutSetGroups(datamodelDefinition.LayoutSetGroups, state);

              FillDataEntrySettings(datamodelDefinition.DataEntrySettings, stateInstrumentSettings.DataEntrySettings);
            }
            else if (instrumentSettings is InstrumentSettings)
            {
              (instrumentSettings as InstrumentSettings).LayoutSetGroups = ConvertLayoutSetGroups(datamodelDefinition.LayoutSetGroups, state);
              (instrumentSettings as InstrumentSettings).DataEntrySettings = ConvertDataEntrySettings(datamodelDefinition.DataEntrySettings);
            }
        }
    }

    #region Computable properties

    /// <summary>
    /// Converts layout-side computable property definitions into the first data-contract version.
    /// Only definitions that are relevant and have a property value are kept. ControlID and
    /// PropertyName are copied as they are, and the value is rebuilt by
    /// ConvertConditionalPropertyValue. The result keeps input order, an empty input gives an empty
    /// array, and a null input throws when foreach enumerates it.
    /// </summary>
    private static ComputablePropertyDefinition[] ConvertComputablePropertyDefinitions(IEnumerable<PritaNor.Blaise.Layout.InstrumentDefinition.ComputablePropertyDefinition> definitions)
    {
      List<ComputablePropertyDefinition> result = new List<DataContract.DataEntry2.ComputablePropertyDefinitions.ComputablePropertyDefinition>();

      foreach (PritaNor.Blaise.Layout.InstrumentDefinition.ComputablePropertyDefinition definition in definitions)
      {
        if (definition.IsRelevant
          && definition.PropertyValue != null)
        {
          ComputablePropertyDefinition computableProperty = new ComputablePropertyDefinition()
          {
            ControlID = definition.ControlID,
            PropertyName = definition.PropertyName,
          };

          // PropertyValue is passed as a conditional value, so the whole then/else tree is
          // converted recursively.
          computableProperty.PropertyValue = ConvertConditionalPropertyValue(definition.PropertyValue);

          result.Add(computableProperty);
        }
      }

      return result.ToArray();
    }

    /// <summary>
    /// Uses the same filter and copying as ConvertComputablePropertyDefinitions, but converts the
    /// value tree with ConvertConditionalPropertyValue2, whose conditions go through
    /// ConvertExpression2.
    /// </summary>
    private static ComputablePropertyDefinition2[] ConvertComputablePropertyDefinitions2(IEnumerable<PritaNor.Blaise.Layout.InstrumentDefinition.ComputablePropertyDefinition> definitions)
    {
      List<ComputablePropertyDefinition2> result = new List<DataContract.DataEntry2.ComputablePropertyDefinitions.ComputablePropertyDefinition2>();

      foreach (PritaNor.Blaise.Layout.InstrumentDefinition.ComputablePropertyDefinition definition in definitions)
      {
        if (definition.IsRelevant
          && definition.PropertyValue != null)
        {
          ComputablePropertyDefinition2 computableProperty = new ComputablePropertyDefinition2()
          {
            ControlID = definition.ControlID,
            PropertyName = definition.PropertyName,
          };

          computableProperty.PropertyValue = ConvertConditionalPropertyValue2(definition.PropertyValue);

          result.Add(computableProperty);
        }
      }

      return result.ToArray();
    }

    /// <summary>
    /// Uses the same filter as the other versions. This version also passes the definition's
    /// Control into the value conversion, so every constant in the tree is converted with that
    /// control.
    /// </summary>
    private static ComputablePropertyDefinition3[] ConvertComputablePropertyDefinitions3(IEnumerable<PritaNor.Blaise.Layout.InstrumentDefinition.ComputablePropertyDefinition> definitions)
    {
      List<ComputablePropertyDefinition3> result = new List<DataContract.DataEntry2.ComputablePropertyDefinitions.ComputablePropertyDefinition3>();

      foreach (PritaNor.Blaise.Layout.InstrumentDefinition.ComputablePropertyDefinition definition in definitions)
      {
        if (definition.IsRelevant
          && definition.PropertyValue != null)
        {
          ComputablePropertyDefinition3 computableProperty = new ComputablePropertyDefinition3()
          {
            ControlID = definition.ControlID,
            PropertyName = definition.PropertyName,
          };

          computableProperty.PropertyValue = ConvertConditionalPropertyValue3(definition.PropertyValue, definition.Control);

          result.Add(computableProperty);
        }
      }

      return result.ToArray();
    }

    /// <summary>
    /// Version 4 keeps the same filter and copying and converts values with
    /// ConvertConditionalPropertyValue4.
    /// </summary>
    private static ComputablePropertyDefinition4[] ConvertComputablePropertyDefinitions4(IEnumerable<PritaNor.Blaise.Layout.InstrumentDefinition.ComputablePropertyDefinition> definitions)
    {
      List<ComputablePropertyDefinition4> result = new List<DataContract.DataEntry2.ComputablePropertyDefinitions.ComputablePropertyDefinition4>();

      foreach (PritaNor.Blaise.Layout.InstrumentDefinition.ComputablePropertyDefinition definition in definitions)
      {
        if (definition.IsRelevant
          && definition.PropertyValue != null)
        {
          ComputablePropertyDefinition4 computableProperty = new ComputablePropertyDefinition4()
          {
            ControlID = definition.ControlID,
            PropertyName = definition.PropertyName,
          };

          computableProperty.PropertyValue = ConvertConditionalPropertyValue4(definition.PropertyValue);

          result.Add(computableProperty);
        }
      }

      return result.ToArray();
    }

    /// <summary>
    /// Version 8 keeps the same filter and copying and converts values with
    /// ConvertConditionalPropertyValue8.
    /// </summary>
    private static ComputablePropertyDefinition8[] ConvertComputablePropertyDefinitions8(IEnumerable<PritaNor.Blaise.Layout.InstrumentDefinition.ComputablePropertyDefinition> definitions)
    {
      var result = new List<ComputablePropertyDefinition8>();

      foreach (var definition in definitions)
      {
        if (definition.IsRelevant
          && definition.PropertyValue != null)
        {
          var computableProperty = new ComputablePropertyDefinition8()
          {
            ControlID = definition.ControlID,
            PropertyName = definition.PropertyName,
          };

          computableProperty.PropertyValue = ConvertConditionalPropertyValue8(definition.PropertyValue);

          result.Add(computableProperty);
        }
      }

      return result.ToArray();
    }

    /// <summary>
    /// Unlike the other versions, this one does not require PropertyValue to be set before
    /// converting. It converts the result of GetPropertyValue and drops the definition afterwards
    /// if the converted value is null. A relevant definition therefore survives only when
    /// ConvertPropertyValue201606 returns a value.
    /// </summary>
    private static ComputablePropertyDefinition201606[] ConvertComputablePropertyDefinitions201606(IEnumerable<PritaNor.Blaise.Layout.InstrumentDefinition.ComputablePropertyDefinition> definitions)
    {
      var result = new List<ComputablePropertyDefinition201606>();

      foreach (var definition in definitions)
      {
        if (definition.IsRelevant)
        {
          var computableProperty = new ComputablePropertyDefinition201606()
          {
            ControlID = definition.ControlID,
            PropertyName = definition.PropertyName,
          };

          // The value comes from GetPropertyValue rather than the PropertyValue property. It goes
          // through ConvertPropertyValue201606 instead of a conditional-specific converter.
          computableProperty.PropertyValue = ConvertPropertyValue201606(definition.GetPropertyValue());

          if (computableProperty.PropertyValue != null)
          {
            result.Add(computableProperty);
          }
        }
      }

      return result.ToArray();
    }

    /// <summary>
    /// Rebuilds a layout-side conditional value as a data-contract ConditionalPropertyValue. The
    /// condition is converted with ConvertExpression, and each branch is converted by its runtime
    /// type: a constant through ConvertConstantPropertyValue and a nested conditional by recursion,
    /// so the result is as deep as the input. Example: if C1 then 1 else (if C2 then 2 else 3)
    /// becomes a node with a constant ThenValue and an ElseValue that is itself a conditional
    /// holding 2 and 3.
    /// </summary>
    private static ConditionalPropertyValue ConvertConditionalPropertyValue(PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue value)
    {
      var result = new ConditionalPropertyValue();

      result.Condition = ExpressionDataContractConvert.ConvertExpression(value.Condition);

      // A branch that is neither a constant nor a conditional, including a null branch, is not
      // assigned, so the result keeps the default of the contract type.
      if (value.ThenValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue)
      {
        result.ThenValue = (PropertyValue)ConvertConstantPropertyValue(value.ThenValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue);
      }
      else if (value.ThenValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue)
      {
        result.ThenValue = (PropertyValue)ConvertConditionalPropertyValue(value.ThenValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue);
      } 

      // The else branch gets the same two type tests independently of the then branch, so the two
      // sides can differ, for example a constant then and a nested conditional else.
      if (value.ElseValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue)
      {
        result.ElseValue = (PropertyValue)ConvertConstantPropertyValue(value.ElseValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue);
      }
      else if (value.ElseValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue)
      {
        result.ElseValue = (PropertyValue)ConvertConditionalPropertyValue(value.ElseValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue);
      }

      return result;
    }

    /// <summary>
    /// Has the same recursive shape as ConvertConditionalPropertyValue, producing
    /// ConditionalPropertyValue2 nodes whose conditions are converted through ConvertExpression2.
    /// </summary>
    private static ConditionalPropertyValue2 ConvertConditionalPropertyValue2(PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue value)
    {
      var result = new ConditionalPropertyValue2();

      result.Condition = ExpressionDataContractConvert.ConvertExpression2(value.Condition);

      if (value.ThenValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue)
      {
        result.ThenValue = (PropertyValue2)ConvertConstantPropertyValue2(value.ThenValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue);
      }
      else if (value.ThenValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue)
      {
        result.ThenValue = (PropertyValue2)ConvertConditionalPropertyValue2(value.ThenValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue);
      }

      if (value.ElseValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue)
      {
        result.ElseValue = (PropertyValue2)ConvertConstantPropertyValue2(value.ElseValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue);
      }
      else if (value.ElseValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue)
      {
        result.ElseValue = (PropertyValue2)ConvertConditionalPropertyValue2(value.ElseValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue);
      }

      return result;
    }

    /// <summary>
    /// Uses the same recursion as the other versions, but carries the control down unchanged to
    /// every nested level. Each constant, however deeply nested, is therefore converted with that
    /// same control.
    /// </summary>
    private static ConditionalPropertyValue3 ConvertConditionalPropertyValue3(PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue value, PritaNor.Blaise.Layout.Controls.BaseControl control)
    {
      var result = new ConditionalPropertyValue3();

      result.Condition = ExpressionDataContractConvert.ConvertExpression2(value.Condition);

      if (value.ThenValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue)
      {
        result.ThenValue = (PropertyValue3)ConvertConstantPropertyValue3(value.ThenValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue, control);
      }
      else if (value.ThenValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue)
      {
        result.ThenValue = (PropertyValue3)ConvertConditionalPropertyValue3(value.ThenValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue, control);
      }

      if (value.ElseValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue)
      {
        result.ElseValue = (PropertyValue3)ConvertConstantPropertyValue3(value.ElseValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue, control);
      }
      else if (value.ElseValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue)
      {
        result.ElseValue = (PropertyValue3)ConvertConditionalPropertyValue3(value.ElseValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue, control);
      }

      return result;
    }

    /// <summary>
    /// Version 4 of the recursive conversion converts conditions with ConvertExpression2, like
    /// versions 2 and 3, and converts constant branches with ConvertConstantPropertyValue4.
    /// </summary>
    private static ConditionalPropertyValue4 ConvertConditionalPropertyValue4(PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue value)
    {
      var result = new ConditionalPropertyValue4();

      result.Condition = ExpressionDataContractConvert.ConvertExpression2(value.Condition);

      if (value.ThenValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue)
      {
        result.ThenValue = (PropertyValue4)ConvertConstantPropertyValue4(value.ThenValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue);
      }
      else if (value.ThenValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue)
      {
        result.ThenValue = (PropertyValue4)ConvertConditionalPropertyValue4(value.ThenValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue);
      }

      if (value.ElseValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue)
      {
        result.ElseValue = (PropertyValue4)ConvertConstantPropertyValue4(value.ElseValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConstantPropertyValue);
      }
      else if (value.ElseValue is PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue)
      {
        result.ElseValue = (PropertyValue4)ConvertConditionalPropertyValue4(value.ElseValue as PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions.ConditionalPropertyValue);
      }

      return result;
    }
    #endregion
  }
}
