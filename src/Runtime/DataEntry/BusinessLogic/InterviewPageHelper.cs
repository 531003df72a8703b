namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;

  using PritaNor.Blaise.Data.DataValues;
  using PritaNor.Blaise.Layout.Actions;
  using PritaNor.Blaise.Layout.Controls;
  using PritaNor.Blaise.Layout.Expressions;
  using PritaNor.Blaise.Layout.InstrumentDefinition;
  using PritaNor.Blaise.Layout.RenderInformation;
  using PritaNor.Blaise.Layout.Rules;
  using PritaNor.Blaise.Layout.Shared;
  using PritaNor.Blaise.Layout.Types;
  using PritaNor.Blaise.Runtime.DataContract.Common.BasicFieldDefinition;
  using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
  using PritaNor.Blaise.Runtime.DataContract.Common.State;
  using PritaNor.Blaise.Runtime.DataContract.DataEntry;
  using PritaNor.Blaise.Runtime.DataContract.Rules;
  using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;
  using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
  using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic;

  using StringValue = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.StringAnswerValue;
  using DecimalValue = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.DecimalAnswerValue;
  using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
  using NavigationDirection = PritaNor.Blaise.Layout.Shared.NavigationDirection;
  using AnswerStatus = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus;
  using Convert = System.Convert;

  /// <summary>
  /// InterviewPageHelper.
  /// </summary>
  public static partial class InterviewPageHelper
  {
    /// <summary>
    /// Fill PageDefinition
    /// </summary>
    /// <param name="pageDefinition">
    /// PageDefinition
    /// </param>
    /// <param name="validatedFields">
    /// ValidatedFields
    /// </param>
    /// <param name="validatedBlockFields">validated block fields</param>
    /// <param name="validatedGroups">The list of validated groups</param>
    /// <param name="datamodelTextFills">
    /// DatamodelTextFills
    /// </param>
    /// <param name="interviewState">
    /// interviewState
    /// </param>
    /// <param name="definitionResolver">definition resolver</param>
    /// <param name="validatedParallels">The list of validated parallels</param>
    /// <param name="previousPageIndex">
    /// PreviousPageIndex
    /// </param>
    /// <param name="direction">
    /// NavigationDirection
    /// </param>
    /// <param name="validatedFieldDictionary">
    /// ValidatedFieldDictionary
    /// </param>
    /// <returns>
    /// RenderState
    /// </returns>
    internal static RenderState FillPageDefinition(
        PageDefinition pageDefinition,
        IEnumerable<IValidatedField2> validatedFields,
        IEnumerable<ValidatedRouteItem2> validatedBlockFields,
        IEnumerable<ValidatedRouteItem2> validatedGroups,
        IEnumerable<RoleTextFills> datamodelTextFills,
        InterviewState interviewState,
        DefinitionResolver definitionResolver,
        IEnumerable<ValidatedParallel2> validatedParallels,
        int previousPageIndex,
        NavigationDirection direction,
        out Dictionary<string, IValidatedField2> validatedFieldDictionary)
    {
        // Route items are keyed case-insensitively, so names differing only in letter case count
        // as one key. Block fields are added before groups.
        Dictionary<string, ValidatedRouteItem2> validatedRouteItemDictionary = new Dictionary<string, ValidatedRouteItem2>(StringComparer.OrdinalIgnoreCase);
      AddValidatedRouteItems(validatedRouteItemDictionary, validatedBlockFields);
      AddValidatedRouteItems(validatedRouteItemDictionary, validatedGroups);

      // Field lookups here and in ReplaceGlobalFields ignore letter case, so "Age" and "AGE" are
      // the same GLO.
      validatedFieldDictionary = new Dictionary<string, IValidatedField2>(StringComparer.OrdinalIgnoreCase);

      // GLOs should not be added twice. GLOs can be present twice if a page contains the same GLO name in more than one branch.
      foreach (IValidatedField2 validatedField in validatedFields)
      {
        // Null entries are skipped, and when a name occurs more than once the first occurrence is
        // kept and later ones are ignored, so Add never throws on a duplicate.
        if (validatedField != null && !validatedFieldDictionary.ContainsKey(validatedField.FieldDefinition.Name))
        {
          validatedFieldDictionary.Add(validatedField.FieldDefinition.Name, validatedField);
        }
      }

      // The render state is built from the de-duplicated dictionary, not from the raw
      // validatedFields sequence.
      RenderState renderState = GetRenderState(
          pageDefinition,
          validatedFieldDictionary,
          validatedRouteItemDictionary,
          datamodelTextFills,
          interviewState,
          definitionResolver,
          validatedParallels);

      // The page index and direction are set after GetRenderState so that they overwrite whatever
      // the render state was built with.
      renderState.LayoutModelState.PreviousPageIndex = previousPageIndex;
      renderState.LayoutModelState.NavigationDirection = direction;

      // Setup provider of function context
      pageDefinition.Control.TypeContextProvider = new FunctionContextProvider(interviewState.InstrumentId, renderState.Page.Datamodel.Functions);

      // Data is bound before runtime containers are replaced and before styling, so the expanded
      // controls receive both the data and the style.
      TemplateExpander.BindDataObject(pageDefinition.Control, renderState);
      TemplateExpander.ReplaceRuntimeContainers(pageDefinition.Control, renderState);

      // The resource set name chosen here also drives the rich-text expansion below, so the text
      // and the style come from the same set.
      string resourceSetName = GetResourceSetName(interviewState, pageDefinition.PageObjects.Datamodel);
      ResourceContainer resources = ResponseTransformer.GetResources(resourceSetName, interviewState.StyleName, interviewState, true);

      RichTextExpander.ExpandRichtext(renderState, pageDefinition.Control, resourceSetName, interviewState.StyleName, resources);

      pageDefinition.Control.ApplyStyle(resources.Style);

      // Removal runs after binding and styling, so the visibility read by IsAlwaysCollapsed is the
      // value after those steps.
      if (pageDefinition.CanVisibilityChangeDetermined)
      {
        // Pruning runs before the computable properties are evaluated, so removed controls are
        // never evaluated.
        RemoveAlwaysCollapsedChildren(pageDefinition.Control);
      }

      // Computable property expressions can refer only to the names "State" and "Page" that are
      // registered here.
      Context context = new Context();
      context.Variables.Add("State"   , renderState.LayoutModelState);
      context.Variables.Add("Page"    , renderState.Page);

      foreach (ComputablePropertyDefinition computablePropertyDefinition in pageDefinition.ComputablePropertyDefinitions)
      {
        computablePropertyDefinition.SetValue(pageDefinition.Control, context);
      }

      // GLO inlining is skipped for pages without field names, and the rules are then left
      // untouched. The rules are rewritten in place.
      if (pageDefinition.FieldNames.Count > 0)
      {
        ReplaceGlobalFields(validatedFieldDictionary, pageDefinition.Rules);
      }

      return renderState;
    }

    /// <summary>
    /// Replaces GLOs in rules with value expressions.
    /// This is done to prevent that an GLO is modified by a receiver rule from within a sender rules branch.
    /// After splitting a page, GLOs can occur in more than one page of the pagechain.
    /// </summary>
    /// <param name="validatedFieldDictionary">validated fields, containing all GLOs</param>
    /// <param name="rules">the rules collection to be modified</param>
    internal static void ReplaceGlobalFields(
        Dictionary<string, IValidatedField2> validatedFieldDictionary,
        RuleCollection rules)
    {
      // The list is modified inside the loop, so rules.Count is read again on every pass and
      // ruleIndex is moved by hand after each splice.
      for (int ruleIndex = 0; ruleIndex < rules.Count; ruleIndex++)
      {
        Rule rule = rules[ruleIndex];

        FieldAssignment fieldAssignmentRule = rule as FieldAssignment;
        if (fieldAssignmentRule != null)
        {
          // Only the right-hand side is rewritten. The assigned target itself is never replaced by
          // a value.
          fieldAssignmentRule.RightHandSide = ReplaceGlobalFields(validatedFieldDictionary, fieldAssignmentRule.RightHandSide);
        }
        else
        {
          ConditionalRule conditionRule = rule as ConditionalRule;
          if (conditionRule != null)
          {
            bool isConstant;
            bool? conditionResult = null;
            // The condition is inlined first and then simplified. A condition that is still not
            // constant stays in the rule with its GLOs replaced.
            conditionRule.Condition = GetSimplifiedValueExpression(ReplaceGlobalFields(validatedFieldDictionary, conditionRule.Condition), out isConstant);

            // A constant that is not a BooleanConstantExpression, such as a TOREAL call, leaves
            // conditionResult null. Both branches are then processed and the if-rule is kept.
            if (isConstant)
            {
              BooleanConstantExpression booleanConstant = conditionRule.Condition as BooleanConstantExpression;

              if (booleanConstant != null)
              {
                conditionResult = booleanConstant.Value;
              }
            }

            // When the result is unknown, both branches are rewritten in place. When it is known,
            // only the branch that will run is kept and the other is dropped.
            if (conditionResult == null || conditionResult.Value)
            {
              // The branch is rewritten before it is spliced in. The outer loop skips past the
              // spliced rules, so this call is the only processing they get.
              ReplaceGlobalFields(validatedFieldDictionary, conditionRule.ThenBranch);

              // Move then-branch rules out of condition rule to prevent generation of unnecessary 'if' code.
              if (conditionResult != null)
              {
                // After the splice, ruleIndex is set to the last inserted rule. For example, with
                // 3 then-rules at index 2, they occupy indexes 2 to 4, ruleIndex becomes 4, and
                // the loop resumes at 5. With an empty branch the index drops by 1, so the rule
                // that moved into the slot is still visited.
                rules.RemoveAt(ruleIndex);
                rules.InsertRange(ruleIndex,conditionRule.ThenBranch);
                ruleIndex += conditionRule.ThenBranch.Count-1;
              }
            }

            // When conditionResult has a value, only one of the two splice blocks can run, so the
            // rule at ruleIndex is removed exactly once.
            if (conditionResult == null || !conditionResult.Value)
            {
              ReplaceGlobalFields(validatedFieldDictionary, conditionRule.ElseBranch);

              // Move else-branch rules out of condition rule to prevent generation of unnecessary 'if' code.
              if (conditionResult != null)
              {
                // The same index arithmetic applies as for the then-branch. An empty else-branch
                // simply deletes the if-rule.
                rules.RemoveAt(ruleIndex);
                rules.InsertRange(ruleIndex,conditionRule.ElseBranch);
                ruleIndex += conditionRule.ElseBranch.Count-1;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Replaces GLOs in an expression with value expressions.
    /// This is done to prevent that an GLO is modified by a receiver rule from within a sender rules branch.
    /// After splitting a page, GLOs can occur in more than one page of the pagechain.
    /// </summary>
    /// <param name="validatedFieldDictionary">validated fields, containing all GLOs</param>
    /// <param name="ex">the expression to be modified</param>
    /// <returns>the modified expression</returns>
    internal static Expression ReplaceGlobalFields(
        Dictionary<string, IValidatedField2> validatedFieldDictionary,
        Expression ex)
    {
      // Function calls are rebuilt as new instances with their arguments rewritten, so the
      // original expression tree is not modified here.
      if (ex is AppliedFunctionExpression)
      {
        AppliedFunctionExpression appliedFunctionExpression = ex as AppliedFunctionExpression;

        AppliedFunctionExpression newAppliedFunctionExpression = new AppliedFunctionExpression(appliedFunctionExpression.FunctionName);

        foreach (Expression argument in appliedFunctionExpression.Arguments)
        {
          newAppliedFunctionExpression.Arguments.Add(ReplaceGlobalFields(validatedFieldDictionary, argument));
        }

        return newAppliedFunctionExpression;
      }

      // Only the form Record.GetField("name").Child, with exactly one serialized name argument, is
      // replaced. Any other shape, an unknown name, or a field type other than String, Real or
      // Integer is returned unchanged.
      if (ex is ComposedNameExpression)
      {
        ComposedNameExpression composedNameExpression = ex as ComposedNameExpression;

        MethodCallExpression parent = composedNameExpression.Parent as MethodCallExpression;
        if (parent != null && parent.Arguments.Count == 1 && parent.MethodName.Equals("GetField", StringComparison.OrdinalIgnoreCase))
        {
          AtomicNameExpression objectName = parent.ObjectName as AtomicNameExpression;

          if (objectName != null && objectName.Name.Equals("Record", StringComparison.OrdinalIgnoreCase))
          {
            SerializedValue serializedValue = parent.Arguments[0] as SerializedValue;

            if (serializedValue != null && validatedFieldDictionary.ContainsKey(serializedValue.ValueAsString))
            {
              IValidatedField2 validatedField = validatedFieldDictionary[serializedValue.ValueAsString];

              switch (validatedField.FieldDefinition.FieldType)
              {
                case FieldDefinitionType.String:
                  // An unanswered field, or an answered one with a null or empty value, becomes
                  // the empty string.
                  string stringValue = string.Empty;

                  if (validatedField.Answer.Status == AnswerStatus.Response)
                  {
                    stringValue = (validatedField.Answer as StringValue).AnswerValue.Value;
                  }
                  return new SerializedValue() { ValueAsString = string.IsNullOrEmpty(stringValue) ? string.Empty : stringValue };

                case FieldDefinitionType.Real:
                  return GetRealConstantExpression(validatedField);

                case FieldDefinitionType.Integer:

                  // The Child comparison is ordinal and case-sensitive, unlike the other name
                  // checks in this method.
                  bool isIntegerExpression = composedNameExpression.Child.Equals("IntegerValue");
                  // An unanswered integer field is inlined as 0.
                  decimal value = 0;

                  if (validatedField.Answer.Status == AnswerStatus.Response)
                  {
                    value = (validatedField.Answer as DecimalValue).AnswerValue.Value;
                  }

                  // A value outside the Int32 range cannot become an integer constant. For
                  // example, 3000000000 is above 2147483647, so it becomes
                  // TOINTEGER(TOREAL("3000000000")).
                  if (isIntegerExpression && int.MinValue <= value && value <= int.MaxValue)
                  {
                    return new IntegerConstantExpression(Convert.ToInt32(value));
                  }
                  else
                  {
                    Expression constantExpression = GetRealConstantExpression(validatedField);

                    if (isIntegerExpression)
                    {
                      return new AppliedFunctionExpression("TOINTEGER", constantExpression);
                    }
                    else
                    {
                      // don't convert 'Value' to int in expression: cannot be stored in int = exception possible
                      return constantExpression;
                    }
                  }
              }
            }
          }
        }
      }
      return ex;
    }

    /// <summary>
    /// Get simplified value expression.
    /// </summary>
    /// <param name="expression">expression to simplify</param>
    /// <param name="isConstant">flag that indicates if simplification succeeded.</param>
    /// <returns>simplified expression.</returns>
    private static Expression GetSimplifiedValueExpression(Expression expression, out bool isConstant)
    {
      // isConstant tells the caller that all leaves were constants. It does not mean the result is
      // a ConstantExpression, because a TOREAL call also reports true.
      isConstant = false;

      if (expression is ConstantExpression)
      {
        isConstant = true;

        return expression;
      }

      if (expression is AppliedFunctionExpression)
      {
        AppliedFunctionExpression func = expression as AppliedFunctionExpression;

        // On the first non-constant argument the original argument collection is returned and
        // isConstant is false.
        ExpressionCollection simplifiedValueExpressions = GetSimplifiedValueExpressions(func.Arguments, out isConstant);

        if (isConstant)
        {
          // Evaluate expression and return constant if succeeded.
          var funcExpression = new AppliedFunctionExpression
              {FunctionName = func.FunctionName, Arguments = simplifiedValueExpressions};

          // TOREAL already prevents that the value is evaluated: doing an eval in this case leads to recursive calls.
          if ("TOREAL".Equals(func.FunctionName, StringComparison.OrdinalIgnoreCase))
          {
            // The call is returned with isConstant still true, so a condition that reduces to
            // TOREAL(...) is treated as constant but not as boolean.
            return funcExpression;
          }

          object value;
          PropertyEvaluator propertyEvaluator = new PropertyEvaluator();
          string type;
          // Evaluation runs without a data object. Only bool, int and string results become
          // constants. Any other result type, or a failed evaluation, resets isConstant and
          // returns the original expression.
          if (funcExpression.TryEval(null, propertyEvaluator, out value, out type))
          {
            if (value is bool)
            {
              return new BooleanConstantExpression((bool)value);
            } 
            if (value is int)
            {
              return new IntegerConstantExpression((int)value);
            } 
            if (value is string)
            {
              return new SerializedValue((string)value);
            }
          }

          isConstant = false;
        }
      }

      return expression;
    }

    /// <summary>
    /// Get simplified value expressions.
    /// </summary>
    /// <param name="expressions">expressions to simplify</param>
    /// <param name="onlyConstants">flag that indicates if simplification succeeded.</param>
    /// <returns>simplified expressions.</returns>
    private static ExpressionCollection GetSimplifiedValueExpressions(ExpressionCollection expressions, out bool onlyConstants)
    {
      // A new collection is built so that the caller's arguments stay unchanged when any of them
      // is not constant.
      ExpressionCollection newExpressions = new ExpressionCollection();

      onlyConstants = true;

      foreach (Expression expression in expressions)
      {
        bool isExpressionConstant;
        Expression simplifiedExpression = GetSimplifiedValueExpression(expression, out isExpressionConstant);

        if (isExpressionConstant)
        {
          newExpressions.Add(simplifiedExpression);
        }
        else
        {
          onlyConstants = false;

          // Returning early leaves the partially filled newExpressions unused. The caller then
          // keeps the unsimplified arguments.
          return expressions;
        }
      }

      return newExpressions;
    }

    /// <summary>
    /// Get real constant expression for specified validated field.
    /// </summary>
    /// <param name="validatedField">validated field.</param>
    /// <returns>constant real expression.</returns>
    private static Expression GetRealConstantExpression(IValidatedField2 validatedField)
    {
      decimal value;
      value = 0;

      // An unanswered field is inlined as 0, so TOREAL receives "0".
      if (validatedField.Answer.Status == AnswerStatus.Response)
      {
        value = (validatedField.Answer as DecimalValue).AnswerValue.Value;
      }

      // Convert decimal to string using InvariantCulture to get decimal-dot, which is necessary for generated code.
      SerializedValue serializedValue = new SerializedValue(
          value.ToString(CultureInfo.InvariantCulture));

      // Invariant formatting keeps the decimal point regardless of the device culture. For
      // example, 1234.5 is written as "1234.5", not "1234,5".
      return new AppliedFunctionExpression("TOREAL", serializedValue);
    }

    /// <summary>
    /// Determines whether the specified control is always collapsed: it's visibility is Collapsed by definition and it's visibility can not vary in its existence.
    /// </summary>
    /// <param name="control">the control to evaluate</param>
    /// <returns>true if collapsed, otherwise false</returns>
    private static bool IsAlwaysCollapsed(BaseControl control)
    {
      // A null control counts as collapsed, so an empty panel child is cleared. A control that may
      // become visible, or one that holds a referenced error text, is always kept.
      return control == null || (!control.CanVisibilityChange && control.GetVisibility() == Visibility.Collapsed && !IsOrContainsErrorText(control));
    }

    /// <summary>
    /// Determines whether the specified control is or contains an error text control.
    /// </summary>
    /// <param name="control">the control to evaluate</param>
    /// <returns>true if contains error text, otherwise false</returns>
    private static bool IsOrContainsErrorText(BaseControl control)
    {
      if (control.Kind == ControlKind.ErrorText)
      {
        // Only an error text that references something keeps its ancestors. An unreferenced one
        // does not.
        return ((ErrorText)control).Reference != null;
      }

      if (control.TemplateTarget.HasValue)
      {
        // A templated control reports no error text here, so it does not protect its parent from
        // removal.
        return false; // templated control, will be evaluated after filling template
      }

      // check children (templated container control always has template target, so recursive calls are no problem)
      var container = control as ControlContainer;

      if (container != null)
      {
        foreach (BaseControl child in container.GetChildren())
        {
          if (IsOrContainsErrorText(child))
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Removes always collapsed children from the specified control.
    /// </summary>
    /// <param name="container">the control container to analyse (processed recursively: will work on complete control tree)</param>
    private static void RemoveAlwaysCollapsedChildren(ControlContainer container)
    {
      switch (container.Kind)
      {
        case ControlKind.Grid:

          var grid = container as Grid;
          // Indexes at or beyond RowCount or ColumnCount are not recorded, which keeps these
          // arrays in bounds.
          bool[] removedRows = new bool[grid.RowCount];
          bool[] removedColumns = new bool[grid.ColumnCount];
          var remainingControlsPerRowIndex = new Dictionary<int, List<BaseControl>>();
          var remainingControlsPerColumnIndex = new Dictionary<int, List<BaseControl>>();

          // The index advances only when a child is kept. After RemoveAt the next child shifts
          // into slot i.
          for (int i = 0; i < grid.Children.Count; )
          {
            var control = grid.Children[i];
            // Every grid child is expected to carry both a row and a column index, because .Value
            // is read without a check.
            var rowIndex = control.GetRowIndex().Value;
            var columnIndex = control.GetColumnIndex().Value;

            if (IsAlwaysCollapsed(control))
            {
              grid.Children.RemoveAt(i);

              // record removed row index for later removal of empty row
              if (rowIndex < removedRows.Length)
              {
                removedRows[rowIndex] = true;
              }

              // record removed column index for later removal of empty column
              if (columnIndex < removedColumns.Length)
              {
                removedColumns[columnIndex] = true;
              }
            }
            else
            {
              List<BaseControl> controlsToAdjust = null;
              if (remainingControlsPerRowIndex.ContainsKey(rowIndex))
              {
                controlsToAdjust = remainingControlsPerRowIndex[rowIndex];
              }
              else
              {
                controlsToAdjust = new List<BaseControl>();
                remainingControlsPerRowIndex[rowIndex] = controlsToAdjust;
              }

              List<BaseControl> columnControlsToAdjust = null;
              if (remainingControlsPerColumnIndex.ContainsKey(columnIndex))
              {
                columnControlsToAdjust = remainingControlsPerColumnIndex[columnIndex];
              }
              else
              {
                columnControlsToAdjust = new List<BaseControl>();
                remainingControlsPerColumnIndex[columnIndex] = columnControlsToAdjust;
              }

              // recursive calls to descendant grids will update the removedColumns array
              var childContainer = control as ControlContainer;
              if (childContainer != null)
              {
                // Nested containers are pruned before their cell is recorded as occupied. The cell
                // stays occupied even if the nested container ends up empty.
                RemoveAlwaysCollapsedChildren(childContainer);
              }

              controlsToAdjust.Add(control);
              columnControlsToAdjust.Add(control);
              i += 1;
            }
          }

          // remove empty rows and columns (while renumbering occupied rows and columns)
          int removedRowCount = 0;
          // RowCount is read once here because row definitions are removed during the loop.
          // removedRowCount is the next new row number, not a count of removed rows.
          int rowCount = grid.RowCount;
          // For example, if row 1 lost all its controls and is not Auto, controls in rows 2 and 3
          // become rows 1 and 2 and the definition list shrinks by one.
          for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
          {
            if (remainingControlsPerRowIndex.ContainsKey(rowIndex))
            {
              if (removedRowCount < rowIndex)
              {
                // renumber controls
                foreach (var control in remainingControlsPerRowIndex[rowIndex])
                {
                  control.RowIndex.TypedValue.Value = removedRowCount;
                }
              }

              removedRowCount += 1;
            }
            else if (removedRows[rowIndex])
            {
              // Rows sized Auto are kept and take a number. Only fixed or star rows whose controls
              // were all removed are deleted.
              if (removedRowCount < grid.RowCount)
              {
                var rows = grid.GetRows();

                if (rows[removedRowCount].Height.TypedValue.UnitType == GridUnitType.Auto)
                {
                  removedRowCount += 1;
                }
                else
                {
                  rows.RemoveAt(removedRowCount);
                }
              }
            }
            else
            {
              // A row that never held a control is kept as it is.
              removedRowCount += 1;
            }
          }

          int removedColumnCount = 0;
          // The same renumbering is applied to columns, again using the column count captured
          // before any removal.
          int columnCount = grid.ColumnCount;
          for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
          {
            if (remainingControlsPerColumnIndex.ContainsKey(columnIndex))
            {
              if (removedColumnCount < columnIndex)
              {
                // renumber controls
                foreach (var control in remainingControlsPerColumnIndex[columnIndex])
                {
                  control.ColumnIndex.TypedValue.Value = removedColumnCount;
                }
              }

              removedColumnCount += 1;
            }
            else if (removedColumns[columnIndex])
            {
              if (removedColumnCount < grid.ColumnCount)
              {
                var columns = grid.GetColumns();

                // Columns sized Auto are kept and take a number. Only other empty columns are
                // deleted.
                if (columns[removedColumnCount].Width.TypedValue.UnitType == GridUnitType.Auto)
                {
                  removedColumnCount += 1;
                }
                else
                {
                  columns.RemoveAt(removedColumnCount);
                }
              }
            }
            else
            {
              removedColumnCount += 1;
            }
          }

          break;
        case ControlKind.Panel:

          var panel = container as Panel;

          // remove child if necessary, continue recursively otherwise
          if (IsAlwaysCollapsed(panel.Child))
          {
            // The panel is kept with no child rather than being removed itself.
            panel.Child = null;
          }
          else
          {
            var panelChildAsContainer = panel.Child as ControlContainer;

            if (panelChildAsContainer != null)
            {
              RemoveAlwaysCollapsedChildren(panelChildAsContainer);
            }
          }

          break;
        case ControlKind.TableControl:

          var table = container as TableControl;

          for (int i = 0; i < table.Children.Count; )
          {
            // The index advances only when a child is kept, so each shifted child is still
            // checked.
            if (IsAlwaysCollapsed(table.Children[i]))
            {
              table.Children.RemoveAt(i);
            }
            else
            {
              RemoveAlwaysCollapsedChildren(table.Children[i] as ControlContainer);
              i += 1;
            }
          }

          break;
        case ControlKind.TableRow:

          var tableRow = container as TableRowControl;

          for (int i = 0; i < tableRow.Children.Count; )
          {
            if (IsAlwaysCollapsed(tableRow.Children[i]))
            {
              tableRow.Children.RemoveAt(i);
            }
            else
            {
              var childContainer = tableRow.Children[i] as ControlContainer;
              if (childContainer != null)
              {
                RemoveAlwaysCollapsedChildren(childContainer);
              }

              i += 1;
            }
          }

          break;

        // Note: grids within scroll are not removed: makes application state inconsistent in situations where grid is collapsed and then expanded.
      }
    }

    /// <summary>
    /// Fill InterviewPage based on FilledPageDefinition and Response
    /// </summary>
    /// <param name="filledPageDefinition">FilledPageDefinition</param>
    /// <param name="response">Response</param>
    /// <param name="renderState">RenderState</param>
    public static void FillInterviewPage(
      PageDefinition filledPageDefinition,
      IPageResponse response,
      RenderState renderState)
    {
      FillInterviewPage(filledPageDefinition, response.PageItf, renderState, null, null);

      // A fresh InterviewState is built, so only the fields copied from the layout model state are
      // set on the response.
      InterviewState interviewState = new InterviewState();
      CopyModelState(renderState.LayoutModelState, interviewState);
      response.InterviewState = interviewState;

      // Instrument settings and parallels are added after the interview state is attached to the
      // response.
      CreateInstrumentSettings(filledPageDefinition, interviewState, response);
      SetParallels(response, renderState);
    }

    /// <summary>
    /// Copies model state
    /// </summary>
    /// <param name="state">Source state</param>
    /// <param name="target">Target state</param>
    internal static void CopyModelState(LayoutModelState state, InterviewState target)
    {
      // A null state leaves the target with its default values.
      if (state != null)
      {
        target.CurrentFieldName = state.ActiveFieldName;
        target.ActualLayoutSetName = state.ActualLayoutSetName;
        target.DataEntrySettingsName = state.DataEntrySettingsName;
        target.InstrumentId = state.InstrumentGuid;
        target.InstrumentName = state.InstrumentName;
        target.IsCawi = state.IsCawi;
        target.LanguageName = state.LanguageName;
        target.ParallelName = state.ParallelName;
        target.LayoutSetGroupName = state.LayoutSetGroupName;
        target.RuleSessionId = state.RuleSessionId;
        target.ServerPark = state.ServerPark;
        target.StyleName = state.StyleName;
        target.CustomPageName = state.CustomPageName;
        target.FormID = state.FormID;
      }
    }
  }
}
