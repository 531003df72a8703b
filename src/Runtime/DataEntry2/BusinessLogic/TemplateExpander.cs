/*
 * Flattens the layout tree's runtime containers into ordinary controls and binds the resulting
 * controls to render-time data. ReplaceRuntimeContainers walks containers recursively. A
 * RuntimeGrid's relevant items have their children moved into the surrounding Grid, a new Grid, or
 * a table row. Rows and columns are added or inserted, and sibling controls are shifted or
 * widened, so the items tile into fill groups. A RuntimeChoice is swapped for the first control of
 * the entry that references the active field. BindDataObject then attaches data objects to
 * controls through their object references, with fields looked up by name ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Controls;
using PritaNor.Blaise.Layout.InstrumentDefinition;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    public partial class TemplateExpander
    {
        /// <summary>
        /// Maps a Common reference to the DataEntry equivalent by switching on Kind. It copies the
        /// field name plus the special answer or category code. Any other kind returns null. The
        /// value must not be null, since Kind is read first. Kind must also match the concrete
        /// type, because the `as` cast is dereferenced without a check.
        /// </summary>
        static PritaNor.Blaise.Runtime.DataContract.DataEntry.ObjectReference Convert(PritaNor.Blaise.Runtime.DataContract.Common.References.ObjectReference value)
        {
            switch (value.Kind)
            {
                case PritaNor.Blaise.Runtime.DataContract.Common.References.ObjectKind.Field:
                    // A Kind of Field with some other concrete type makes the cast null, and
                    // reading FieldName then throws NullReferenceException.
                    return new PritaNor.Blaise.Runtime.DataContract.DataEntry.FieldReference()
                    {
                        FieldName = (value as PritaNor.Blaise.Runtime.DataContract.Common.References.FieldReference).FieldName
                    };

                case PritaNor.Blaise.Runtime.DataContract.Common.References.ObjectKind.SpecialAnswer:
                    var sar = value as PritaNor.Blaise.Runtime.DataContract.Common.References.SpecialAnswerReference;
                    return new PritaNor.Blaise.Runtime.DataContract.DataEntry.SpecialAnswerReference()
                    {
                        FieldName = sar.FieldName,
                        SpecialAnswer = sar.SpecialAnswer
                    };

                case PritaNor.Blaise.Runtime.DataContract.Common.References.ObjectKind.Category:
                    var car = value as PritaNor.Blaise.Runtime.DataContract.Common.References.CategoryReference;
                    return new PritaNor.Blaise.Runtime.DataContract.DataEntry.CategoryReference()
                    {
                        FieldName = car.FieldName,
                        Code = car.Code
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// The reverse-direction mapping, from DataEntry references to RenderDefinition references,
        /// for the same three kinds. It switches on ObjectKind rather than Kind and returns null
        /// for anything else.
        /// </summary>
        static PritaNor.Blaise.Layout.RenderDefinition.ObjectReference Convert(PritaNor.Blaise.Runtime.DataContract.DataEntry.ObjectReference value)
        {
            switch (value.ObjectKind)
            {
                case PritaNor.Blaise.Runtime.DataContract.DataEntry.ObjectKind.Field:
                    return new PritaNor.Blaise.Layout.RenderDefinition.FieldReference()
                    {
                        FieldName = (value as PritaNor.Blaise.Runtime.DataContract.DataEntry.FieldReference).FieldName
                    };

                case PritaNor.Blaise.Runtime.DataContract.DataEntry.ObjectKind.SpecialAnswer:
                    var sar = value as PritaNor.Blaise.Runtime.DataContract.DataEntry.SpecialAnswerReference;
                    return new PritaNor.Blaise.Layout.RenderDefinition.SpecialAnswerReference()
                    {
                        FieldName = sar.FieldName,
                        SpecialAnswer = sar.SpecialAnswer
                    };

                case PritaNor.Blaise.Runtime.DataContract.DataEntry.ObjectKind.Category:
                    var car = value as PritaNor.Blaise.Runtime.DataContract.DataEntry.CategoryReference;
                    return new PritaNor.Blaise.Layout.RenderDefinition.CategoryReference()
                    {
                        FieldName = car.FieldName,
                        Code = car.Code
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Resolves the reference a control binds through. A reference the control already carries
        /// wins. Otherwise, controls that display interview state get a fresh
        /// InterviewStateReference, and everything else gets null. BindDataObject uses a null
        /// result to decide whether to bind or clear the data object.
        /// </summary>
        static PritaNor.Blaise.Layout.RenderDefinition.ObjectReference GetObjectReference(BaseControl instrumentControl)
        {
            IHaveObjectReference iHaveObjectReference = instrumentControl as IHaveObjectReference;
            if (iHaveObjectReference != null && iHaveObjectReference.Reference != null)
            {
                return iHaveObjectReference.Reference;
            }

            // These state-display controls need no reference of their own, so the generic
            // interview-state reference lets them still be bound.
            switch (instrumentControl.Kind)
            {
                // controls that show the state of the interview
                case ControlKind.CrumbBar:
                case ControlKind.ProgressBar:
                case ControlKind.PageIndex:
                case ControlKind.Timer:
                case ControlKind.StateIndicator:
                    return new InterviewStateReference();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Binds each control in sequence. Nested containers recurse back here through
        /// BindDataObject, so the whole subtree is covered.
        /// </summary>
        static void BindDataObjects(IEnumerable<BaseControl> controls, PritaNor.Blaise.Layout.RenderInformation.RenderState renderState)
        {
            foreach (var c in controls)
            {
                BindDataObject(c, renderState);
            }
        }

        /// <summary>
        /// Decides whether a RuntimeItem is expanded. An item with a reference is judged by the
        /// referenced data: a category needs text, and a special answer depends on the hide
        /// settings. Any other reference kind, such as a plain field reference, makes the item
        /// irrelevant. Only items without a reference fall back to their own IsRelevant value.
        /// </summary>
        private static bool IsRelevant(RuntimeItem item, PritaNor.Blaise.Layout.RenderInformation.RenderState renderState)
        {
            // wrap choices and categories in a runtime container when (one of) its child(ren) is a special answer
            if (item.Reference != null)
            {
                switch (item.Reference.ObjectKind)
                {
                    case PritaNor.Blaise.Layout.RenderDefinition.ObjectKind.Category:
                        // always show controls based on a relevant category
                        var cat = GetDataObject(PritaNor.Blaise.Layout.RenderInformation.DataKind.Category, item.Reference, renderState) as PritaNor.Blaise.Layout.RenderInformation.Category;
                        // A category that does not resolve, or resolves with empty text, hides the
                        // item.
                        return cat != null && !String.IsNullOrEmpty(cat.Text);

                    case PritaNor.Blaise.Layout.RenderDefinition.ObjectKind.SpecialAnswer:
                        // hide controls based on a hidden special answer (first time or when response has been given)
                        var sa = GetDataObject(PritaNor.Blaise.Layout.RenderInformation.DataKind.SpecialAnswer, item.Reference, renderState) as PritaNor.Blaise.Layout.RenderInformation.SpecialAnswer;
                        // A special-answer reference that resolves to nothing hides the item, via
                        // the return false below.
                        if (sa != null)
                        {
                            // always show controls if hide special answer settings are not set
                            if (renderState.LayoutModelState.CurrentDataEntrySettings == null)
                            {
                                return true;
                            }

                            var field = sa.Field;
                            var settings = renderState.LayoutModelState.CurrentDataEntrySettings.RuntimeSettings;
                            // Example: with HideSpecialAnswerFirstTime on and the field not yet
                            // visited, the first clause is false, so the item is hidden. With
                            // HideSpecialAnswerWhenResponse on and the field answered with a real
                            // response, the second clause hides it. With both settings off, the
                            // item is always shown.
                            return (!settings.HideSpecialAnswerFirstTime || field.IsVisited) &&
                                (!settings.HideSpecialAnswerWhenResponse || field.DataValue.AnswerStatus != AnswerStatus.Response);
                        }

                        return false;

                    default:
                        // Field references and any other kinds land here, so items keyed by them
                        // are never expanded.
                        return false;
                }
            }

            // Items without a reference use their own relevance flag.
            return item.IsRelevant.TypedValue;
        }

        // preserves the original column and row index
        static void ReplaceRuntimeGrid(RuntimeGrid rtGrid, PritaNor.Blaise.Layout.RenderInformation.RenderState renderState, Grid currentGrid)
        {
            // Start positions begin at the runtime grid's own cell and advance after each placed
            // item. The item children are moved into currentGrid, not cloned, so their RowIndex
            // and ColumnIndex are overwritten.
            var startRowIndex = rtGrid.GetRowIndex().Value;
            var startColumnIndex = rtGrid.GetColumnIndex().Value;
            // numberCounter is the 0-based fill group being filled. count is the number of items
            // placed so far. total is the number of relevant items, which fixes the group sizes.
            var numberCounter = 0;
            var count = 0;
            var total = 0;
            // Siblings only need adjusting when the grid holds more than the runtime grid itself.
            // The snapshot is taken before new children are appended, so only original controls
            // are shifted later.
            List<BaseControl> originalChildren = currentGrid.Children.Count > 1 ? new List<BaseControl>(currentGrid.GetChildren()) : null;

            // The first pass only counts relevant items, because GetGroupIndex needs the total
            // before any item is placed. IsRelevant is evaluated again in the second pass.
            foreach (var item in rtGrid.Items)
            {
                if (IsRelevant(item, renderState))
                {
                    total++;
                }
            }

            // finalSize holds the largest template extents within the current fill group. It
            // decides how far the next group is offset and is reset when a group starts.
            ReplacementSize finalSize = new ReplacementSize();
            // The size before expansion. The growth later passed to UpdateIndexAndSpan is the new
            // count minus these.
            var columns = currentGrid.ColumnCount;
            var rows = currentGrid.RowCount;
            foreach (var item in rtGrid.Items)
            {
                if (IsRelevant(item, renderState))
                {
                    // The name map and action list are scoped to one item and compare names
                    // ignoring case. A control name that recurs in several items therefore
                    // resolves to the control inside the same item.
                    Dictionary<String, BaseControl> controls = new Dictionary<string, BaseControl>(StringComparer.OrdinalIgnoreCase);
                    List<IHasControlName> actions = new List<IHasControlName>();
                    RememberToggleVisibility(controls, actions, item.Items);

                    // determine template size
                    ReplacementSize templateSize = GetMaxSize(item);

                    // Explicit template rows transfer their heights onto the grid rows this item
                    // will occupy, offset by startRowIndex.
                    if (item.Rows.TypedValue.Count > 0)
                    {
                        var rowCollection = currentGrid.Rows.TypedValue;

                        for (var rowIndex = 0; rowIndex < item.Rows.TypedValue.Count; rowIndex++)
                        {
                            var height = item.Rows.TypedValue[rowIndex].Height.TypedValue;

                            // Past the end of the grid, a generated row with the template's height
                            // is appended.
                            if (currentGrid.Rows.TypedValue.Count <= startRowIndex + rowIndex)
                            {
                                currentGrid.Rows.TypedValue.Add(new Row(height.Value, height.UnitType) { IsGenerated = true });
                            }
                            else
                            {
                                // Rows below the runtime grid's first row that belong to the
                                // original layout must not be taken over. A generated row is
                                // inserted in front of such a row, pushing the original down.
                                // Example: runtime grid at row 2, target row 3 is original, so a
                                // new row 3 is inserted and the old one becomes row 4.
                                if (startRowIndex + rowIndex > rtGrid.GetRowIndex().Value && !rowCollection[startRowIndex + rowIndex].IsGenerated)
                                {
                                    rowCollection.Insert(startRowIndex + rowIndex, new Row(height.Value, height.UnitType) { IsGenerated = true });
                                }

                                // Only Auto rows adopt the template height. A row that already has
                                // an explicit height keeps it.
                                if (height.UnitType != GridUnitType.Auto && rowCollection[startRowIndex + rowIndex].Height.TypedValue.UnitType == GridUnitType.Auto)
                                {
                                    rowCollection[startRowIndex + rowIndex].Height.SetTypedExplicit(new GridUnit(height.Value, height.UnitType));
                                }
                            }
                        }
                    }

                    // Guarantees rows up to the highest child row index even when the template
                    // declares fewer or no rows. The same append-or-insert rule applies, using
                    // default-sized generated rows.
                    for (var rowIndex = 0; rowIndex < templateSize.MaxRowIndex + 1; rowIndex++)
                    {
                        while (currentGrid.RowCount <= startRowIndex + rowIndex)
                        {
                            currentGrid.Rows.TypedValue.Add(new Row() { IsGenerated = true });
                        }

                        if (startRowIndex + rowIndex > rtGrid.GetRowIndex().Value && !currentGrid.Rows.TypedValue[startRowIndex + rowIndex].IsGenerated)
                        {
                            currentGrid.Rows.TypedValue.Insert(startRowIndex + rowIndex, new Row() { IsGenerated = true });
                        }
                    }

                    // Same treatment for columns. The protected boundary here is the last column
                    // the runtime grid spans: columnIndex + colSpan - 1. Rows use only its first
                    // row.
                    if (item.Columns.TypedValue.Count > 0)
                    {
                        var columnCollection = currentGrid.Columns.TypedValue;

                        for (var columnIndex = 0; columnIndex < item.Columns.TypedValue.Count; columnIndex++)
                        {
                            var width = item.Columns.TypedValue[columnIndex].Width.TypedValue;

                            if (columnCollection.Count <= startColumnIndex + columnIndex)
                            {
                                columnCollection.Add(new Column(width.Value, width.UnitType) { IsGenerated = true });
                            }
                            else
                            {
                                // Example: a runtime grid at column 1 with colspan 2 covers
                                // columns 1 and 2. A target column 3 that is not generated gets a
                                // new generated column inserted before it.
                                if (startColumnIndex + columnIndex > rtGrid.GetColumnIndex().Value + rtGrid.GetColSpan().Value - 1 && !columnCollection[startColumnIndex + columnIndex].IsGenerated)
                                {
                                    columnCollection.Insert(startColumnIndex + columnIndex, new Column(width.Value, width.UnitType) { IsGenerated = true });
                                }

                                if (width.UnitType != GridUnitType.Auto && columnCollection[startColumnIndex + columnIndex].Width.TypedValue.UnitType == GridUnitType.Auto)
                                {
                                    columnCollection[startColumnIndex + columnIndex].Width.SetTypedExplicit(new GridUnit(width.Value, width.UnitType));
                                }
                            }
                        }
                    }

                    // Ensures columns exist up to the template's highest child column index,
                    // inserting before original columns beyond the runtime grid's span.
                    for (var columnIndex = 0; columnIndex < templateSize.MaxColumnIndex + 1; columnIndex++)
                    {
                        while (currentGrid.ColumnCount <= startColumnIndex + columnIndex)
                        {
                            currentGrid.Columns.TypedValue.Add(new Column() { IsGenerated = true });
                        }

                        if (startColumnIndex + columnIndex > rtGrid.GetColumnIndex().Value + rtGrid.GetColSpan().Value - 1 && !currentGrid.Columns.TypedValue[startColumnIndex + columnIndex].IsGenerated)
                        {
                            currentGrid.Columns.TypedValue.Insert(startColumnIndex + columnIndex, new Column() { IsGenerated = true });
                        }
                    }

                    // Child indices are relative to the template and become absolute here.
                    // Example: a child at (1,0) with start position row 3, column 2 ends up at
                    // (4,2).
                    foreach (var child in item.Items)
                    {
                        child.RowIndex.SetTypedExplicit(new Cardinal(startRowIndex + child.GetRowIndex().Value));
                        child.ColumnIndex.SetTypedExplicit(new Cardinal(startColumnIndex + child.GetColumnIndex().Value));
                        currentGrid.Children.Add(child);
                    }

                    // ToggleVisibility and CarryForwardByKey actions in this item name their
                    // target by control name. Each is rewritten to the matching control's ID.
                    // ToggleVisibility also gets the containing grid as its root. Names with no
                    // match in this item are left unchanged.
                    if (actions.Count > 0)
                    {
                        foreach (var action in actions)
                        {
                            var name = action.ControlName.TypedValue;
                            if (controls.ContainsKey(name))
                            {
                                BaseControl c = controls[name];
                                action.ControlName.SetTypedExplicit(c.ID);
                                if (action.Kind == ActionKind.ToggleVisibility)
                                {
                                    (action as ToggleVisibilityAction).RootID.SetTypedExplicit(currentGrid.ID);
                                }
                            }
                        }
                    }

                    // ControlName custom properties on the item's direct children get the same
                    // name-to-ID rewrite, rooted at the containing grid. The property value is
                    // cast to string, so a non-string value throws InvalidCastException.
                    foreach (var child in item.Items)
                    {
                        foreach (var customProperty in child.CustomProperties)
                        {
                            if (customProperty.Kind == CustomPropertyKind.ControlName && customProperty.Property != null)
                            {
                                var controlName = (string)customProperty.Property.Value;
                                if (!String.IsNullOrEmpty(controlName) && controls.ContainsKey(controlName))
                                {
                                    var control = controls[controlName];
                                    customProperty.Property.SetValue(control.ID);
                                    customProperty.RootID = currentGrid.ID;
                                }
                            }
                        }
                    }

                    // After the increment, count is also the 0-based index of the next item, which
                    // is what GetGroupIndex is asked about.
                    count++;

                    // The group's extents are the maxima over its templates. This lets unequal
                    // templates still stack without overlap.
                    if (templateSize.MaxColumnIndex > finalSize.MaxColumnIndex)
                    {
                        finalSize.MaxColumnIndex = templateSize.MaxColumnIndex;
                    }
                    if (templateSize.MaxRowIndex > finalSize.MaxRowIndex)
                    {
                        finalSize.MaxRowIndex = templateSize.MaxRowIndex;
                    }

                    bool newGroup = false;

                    // A new group starts only when there is more than one item and more than one
                    // group, and this is not already the last group. The next item's group index
                    // must also exceed the current one. Example: 5 items in 2 groups gives a first
                    // group of 3. After item 3, GetGroupIndex(3,5,2) returns 1, which is greater
                    // than 0, so a new group begins.
                    if (total > 1
                        && rtGrid.GetNumberOfFillGroups() > 1
                        && numberCounter < rtGrid.GetNumberOfFillGroups() - 1
                        && GetGroupIndex(count, total, rtGrid.GetNumberOfFillGroups()) > numberCounter
                        )
                    {
                        newGroup = true;
                        numberCounter++;
                    }

                    // Horizontal fill places templates left to right. A new group returns to the
                    // runtime grid's column and moves down past the tallest template in the
                    // finished group. Vertical fill mirrors this. Example: templates two columns
                    // wide starting at column 0 are placed at columns 0, 2, 4.
                    switch (rtGrid.GetFillOrder())
                    {
                        case Orientation.Horizontal:
                            if (newGroup)
                            {
                                startColumnIndex = rtGrid.GetColumnIndex().Value;
                                startRowIndex = startRowIndex + finalSize.MaxRowIndex + 1;
                            }
                            else
                            {
                                startColumnIndex = startColumnIndex + templateSize.MaxColumnIndex + 1;
                            }
                            break;
                        case Orientation.Vertical:
                            if (newGroup)
                            {
                                startRowIndex = rtGrid.GetRowIndex().Value;
                                startColumnIndex = startColumnIndex + finalSize.MaxColumnIndex + 1;
                            }
                            else
                            {
                                startRowIndex = startRowIndex + templateSize.MaxRowIndex + 1;
                            }
                            break;
                    }

                    // The extents reset after they have been used to offset the new group, so each
                    // group is measured on its own templates.
                    if (newGroup)
                    {
                        finalSize.MaxColumnIndex = 0;
                        finalSize.MaxRowIndex = 0;
                    }
                }
            }

            //update RuntimeGrid col and rowspan if runtimeGrid > 0 and runtimeGrid is smaller than templateSize
            if (originalChildren != null)
            {
                // Growth is measured against the pre-expansion size. Example: a grid of 3 columns
                // that now has 5 gives a column growth of 2, applied to every original sibling
                // except the runtime grid.
                if (currentGrid.ColumnCount > columns || currentGrid.RowCount > rows)
                {
                    ReplacementSize maxSize = new ReplacementSize() { MaxColumnIndex = currentGrid.ColumnCount - columns, MaxRowIndex = currentGrid.RowCount - rows };
                    foreach (var child in originalChildren)
                    {
                        if (child != rtGrid)
                        {
                            //Pass your replacementSize, runtime container and child
                            UpdateIndexAndSpan(maxSize, rtGrid, child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies growth to one sibling. Each axis is handled only when growth is positive and
        /// larger than or equal to the runtime grid's existing span. Rows: siblings starting below
        /// the runtime grid move down by the growth, and siblings on its row get row span growth +
        /// 1. Columns: siblings to its right move right. Siblings covering all of its columns are
        /// widened by growth + 1 - colSpan. Example: colSpan 1, growth 2, sibling span 3 gives 5.
        /// </summary>
        static void UpdateIndexAndSpan(ReplacementSize maxSize, BaseControl rtGrid, BaseControl child)
        {
            if (maxSize.MaxRowIndex > 0 && rtGrid.GetRowSpan().Value <= maxSize.MaxRowIndex)
            {
                //Update row_index
                if (child.GetRowIndex().Value > rtGrid.GetRowIndex().Value)
                {
                    child.RowIndex.SetTypedExplicit(new Cardinal(child.GetRowIndex().Value + maxSize.MaxRowIndex));
                }
                //Update rowSpan
                else if (child.GetRowIndex() == rtGrid.GetRowIndex())
                {
                    child.RowSpan.SetTypedExplicit(new Cardinal(maxSize.MaxRowIndex + 1));
                }
            }

            //If actual column count is smaller than maxSize
            if (maxSize.MaxColumnIndex > 0 && rtGrid.GetColSpan().Value <= maxSize.MaxColumnIndex)
            {
                //Update col_index
                if (child.GetColumnIndex().Value > rtGrid.GetColumnIndex().Value)
                {
                    child.ColumnIndex.SetTypedExplicit(new Cardinal(child.GetColumnIndex().Value + maxSize.MaxColumnIndex));
                }
                else if (ControlHasAllColumns(rtGrid, child))
                {
                    //Update col_span
                    child.ColSpan.SetTypedExplicit(new Cardinal(child.GetColSpan().Value + (maxSize.MaxColumnIndex + 1) - rtGrid.GetColSpan().Value));
                }
            }
        }

        /// <summary>
        /// Same as in Control:
        /// If (row_index = 4; col_span = 3) and the runtime grid (row_index = 5; col_span = 1) the HasAllColumns will return false,
        /// because the runtime grid is not in the columns of the control. 
        /// </summary>
        /// <param name="rtGrid">The runtime grid control</param>
        /// <param name="child">The child control.</param>
        /// <returns></returns>
        static bool ControlHasAllColumns(BaseControl rtGrid, BaseControl child)
        {
            // The test passes when the child's columns [x, x+span) contain the runtime grid's
            // whole range. Example: child at column 1 with span 3 covers 1–3. A grid at column 2
            // with span 1 passes. A grid at column 3 with span 2 ends at 5, beyond 4, and fails.
            int x = child.GetColumnIndex().Value;
            int rtGridx = rtGrid.GetColumnIndex().Value;
            return x <= rtGridx && !(rtGridx + rtGrid.GetColSpan().Value > x + child.GetColSpan().Value);
        }
        /// <summary>
        /// Replaces the runtime grid in a table row.
        /// </summary>
        /// <param name="rtGrid">The runtime grid.</param>
        /// <param name="renderState">State of the render.</param>
        /// <param name="currentTableRow">The current table row.</param>
        static void ReplaceRuntimeGridInTableRow(RuntimeGrid rtGrid, PritaNor.Blaise.Layout.RenderInformation.RenderState renderState, TableRowControl currentTableRow)
        {
            // The table-row variant only ever grows columns. Every item shares the runtime grid's
            // row and is placed left to right with no fill groups. Column definitions are shared
            // with the parent table when there is one.
            var startRowIndex = rtGrid.GetRowIndex().Value;
            var startColumnIndex = rtGrid.GetColumnIndex().Value;
            int numberCounter = 0;
            int count = 0;

            // colIndex keeps the runtime grid's original column. maxColIndex tracks the rightmost
            // column any placed item reaches, which gives the sibling growth afterwards.
            var colIndex = startColumnIndex;
            var maxColIndex = startColumnIndex;
            // Siblings are adjusted only when the row holds other controls. The snapshot is taken
            // before item children are appended.
            List<BaseControl> originalChildren = currentTableRow.Children.Count > 1 ? new List<BaseControl>(currentTableRow.GetChildren()) : null;
            // determine number of indices of items to copy in the runtime grid
            foreach (var item in rtGrid.Items)
            {
                if (IsRelevant(item, renderState))
                {
                    count++;
                }
            }

            //Sets the final grid sizes
            ReplacementSize tableRowSize = new ReplacementSize();

            // Columns are added to the parent table's collection when the row sits in a
            // TableControl, so every row of that table receives the generated columns.
            var tableColumnCollection = currentTableRow.Parent is TableControl ? ((TableControl)currentTableRow.Parent).Columns.TypedValue : currentTableRow.Columns.TypedValue;
            // set row and column indices of the children of all items in the runtime grid
            foreach (var item in rtGrid.Items)
            {
                if (IsRelevant(item, renderState))
                {
                    Dictionary<String, BaseControl> controls = new Dictionary<string, BaseControl>(StringComparer.OrdinalIgnoreCase);
                    List<IHasControlName> actions = new List<IHasControlName>();
                    RememberToggleVisibility(controls, actions, item.Items);

                    // determine template size
                    ReplacementSize templateSize = GetMaxSize(item);

                    if (item.Columns.TypedValue.Count > 0)
                    {
                        for (var columnIndex = 0; columnIndex < item.Columns.TypedValue.Count; columnIndex++)
                        {
                            var width = item.Columns.TypedValue[columnIndex].Width.TypedValue;

                            // Past the end of the column collection, a generated column with the
                            // template width is appended.
                            if (tableColumnCollection.Count <= startColumnIndex + columnIndex)
                            {
                                tableColumnCollection.Add(new Column(width.Value, width.UnitType) { IsGenerated = true });
                            }
                            else
                            {
                                // The same insertion rule as the grid version: original columns
                                // past the runtime grid's last spanned column are pushed right by
                                // a generated one.
                                if (startColumnIndex + columnIndex > rtGrid.GetColumnIndex().Value + rtGrid.GetColSpan().Value - 1 && !tableColumnCollection[startColumnIndex + columnIndex].IsGenerated)
                                {
                                    tableColumnCollection.Insert(startColumnIndex + columnIndex, new Column(width.Value, width.UnitType) { IsGenerated = true });
                                }

                                if (width.UnitType != GridUnitType.Auto && tableColumnCollection[startColumnIndex + columnIndex].Width.TypedValue.UnitType == GridUnitType.Auto)
                                {
                                    tableColumnCollection[startColumnIndex + columnIndex].Width.SetTypedExplicit(new GridUnit(width.Value, width.UnitType));
                                }
                            }
                        }
                    }

                    for (var columnIndex = 0; columnIndex < templateSize.MaxColumnIndex + 1; columnIndex++)
                    {
                        // The count is read from the same owner as tableColumnCollection. Inside
                        // the loop it is refreshed from the collection after each append.
                        var columnCount = currentTableRow.Parent is TableControl ? ((TableControl)currentTableRow.Parent).ColumnCount : currentTableRow.ColumnCount;
                        while (columnCount <= startColumnIndex + columnIndex)
                        {
                            tableColumnCollection.Add(new Column() { IsGenerated = true });
                            columnCount = tableColumnCollection.Count;
                        }

                        if (startColumnIndex + columnIndex > rtGrid.GetColumnIndex().Value + rtGrid.GetColSpan().Value - 1 && !tableColumnCollection[startColumnIndex + columnIndex].IsGenerated)
                        {
                            tableColumnCollection.Insert(startColumnIndex + columnIndex, new Column() { IsGenerated = true });
                        }
                    }

                    // Child positions are offset by the start cell. startRowIndex never changes in
                    // this method, so all items stay on the runtime grid's row.
                    foreach (var child in item.Items)
                    {
                        child.RowIndex.SetTypedExplicit(new Cardinal(startRowIndex + child.GetRowIndex().Value));
                        child.ColumnIndex.SetTypedExplicit(new Cardinal(startColumnIndex + child.GetColumnIndex().Value));
                        currentTableRow.Children.Add(child);
                    }

                    // Rewrites ToggleVisibility and CarryForwardByKey targets from control name to
                    // control ID within this item. ToggleVisibility is rooted at the table row.
                    if (actions.Count > 0)
                    {
                        foreach (var action in actions)
                        {
                            var name = action.ControlName.TypedValue;
                            if (controls.ContainsKey(name))
                            {
                                BaseControl c = controls[name];
                                action.ControlName.SetTypedExplicit(c.ID);
                                if (action.Kind == ActionKind.ToggleVisibility)
                                {
                                    (action as ToggleVisibilityAction).RootID.SetTypedExplicit(currentTableRow.ID);
                                }
                            }
                        }
                    }

                    // ControlName custom properties on the item's direct children are resolved to
                    // IDs in the same way, rooted at the table row.
                    foreach (var child in item.Items)
                    {
                        foreach (var customProperty in child.CustomProperties)
                        {
                            if (customProperty.Kind == CustomPropertyKind.ControlName && customProperty.Property != null)
                            {
                                var controlName = (string)customProperty.Property.Value;
                                if (!String.IsNullOrEmpty(controlName) && controls.ContainsKey(controlName))
                                {
                                    var control = controls[controlName];
                                    customProperty.Property.SetValue(control.ID);
                                    customProperty.RootID = currentTableRow.ID;
                                }
                            }
                        }
                    }

                    numberCounter++;

                    if (templateSize.MaxColumnIndex > tableRowSize.MaxColumnIndex)
                    {
                        tableRowSize.MaxColumnIndex = templateSize.MaxColumnIndex;
                    }
                    if (templateSize.MaxRowIndex > tableRowSize.MaxRowIndex)
                    {
                        tableRowSize.MaxRowIndex = templateSize.MaxRowIndex;
                    }

                    // Example: a runtime grid at column 1 holding three items each two columns
                    // wide places them at 1, 3 and 5. maxColIndex ends at 6.
                    if (startColumnIndex + templateSize.MaxColumnIndex > maxColIndex)
                    {
                        maxColIndex = startColumnIndex + templateSize.MaxColumnIndex;
                    }

                    // The next item starts right after this one.
                    startColumnIndex = startColumnIndex + templateSize.MaxColumnIndex + 1;
                }
            }

            // Growth is the columns used beyond the runtime grid's start: 6 - 1 = 5 in the example
            // above. Row growth is 0, so UpdateIndexAndSpan only moves or widens siblings
            // horizontally.
            if (originalChildren != null && colIndex < maxColIndex)
            {
                ReplacementSize gridReplacementSize = new ReplacementSize() { MaxColumnIndex = maxColIndex - colIndex, MaxRowIndex = 0 };
                foreach (var child in originalChildren)
                {
                    if (child != rtGrid)
                    {
                        UpdateIndexAndSpan(gridReplacementSize, rtGrid, child);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the copied controls depth-first. Every control with a non-empty name is recorded,
        /// and every ToggleVisibility or CarryForwardByKey action from their ActionsEventHandlers
        /// is collected. The callers use both to turn names into control IDs.
        /// </summary>
        static void RememberToggleVisibility(Dictionary<string, BaseControl> controls, IList<IHasControlName> actions, IEnumerable<BaseControl> copiedItems)
        {
            foreach (var c in copiedItems)
            {
                var name = c.Name.TypedValue;
                if (!String.IsNullOrEmpty(name))
                {
                    // When a name occurs twice, the control visited last wins.
                    controls[name] = c;
                }

                foreach (PritaNor.Blaise.Layout.Actions.EventHandler e in c.Events)
                {
                    var handler = e as ActionsEventHandler;
                    if (handler != null && handler.HasActions)
                    {
                        foreach (var action in handler.Actions)
                        {
                            if (action.Kind == ActionKind.ToggleVisibility || action.Kind == ActionKind.CarryForwardByKey)
                            {
                                var a = action as IHasControlName;
                                actions.Add(a);
                            }
                        }
                    }
                }

                // Containers are descended into, so named controls and actions nested inside the
                // template are included too.
                if (c is ControlContainer)
                {
                    RememberToggleVisibility(controls, actions, (c as ControlContainer).GetChildren());
                }
            }
        }

        /// <summary>
        /// Returns the highest column and row index among the item's direct children. Spans are
        /// ignored. An empty item yields (0,0), so it still advances the placement by one cell.
        /// Example: children at (0,0) and (1,2) give MaxRowIndex 1 and MaxColumnIndex 2.
        /// </summary>
        static ReplacementSize GetMaxSize(RuntimeItem item)
        {
            ReplacementSize maxSize = new ReplacementSize();
            foreach (var child in item.Items)
            {
                if (child.GetColumnIndex().Value > maxSize.MaxColumnIndex)
                {
                    maxSize.MaxColumnIndex = child.GetColumnIndex().Value;
                }

                if (child.GetRowIndex().Value > maxSize.MaxRowIndex)
                {
                    maxSize.MaxRowIndex = child.GetRowIndex().Value;
                }
            }
            return maxSize;
        }

        /// <summary>
        /// Gives the 0-based group of the item at index when count items are split into
        /// numberOfGroups as evenly as possible, with earlier groups taking the remainder. One
        /// group, or no items, always gives 0.
        /// </summary>
        static int GetGroupIndex(int index, int count, int numberOfGroups)
        {
            if (numberOfGroups > 1 && count > 0)
            {
                if (count % numberOfGroups == 0)
                {
                    // Even split example: 6 items in 3 groups, index 4 gives (3*4)/6 = 2.
                    return (numberOfGroups * index) / count;
                }

                // Uneven split: the first group takes one extra item and the rest recurse.
                // Example: 7 items in 3 groups puts 3 in the first group, leaving 4 items split 2
                // and 2. Index 5 gives 1 + GetGroupIndex(2,4,2) = 1 + 1 = 2.
                var numberOfItemsInFirstGroup = 1 + count / numberOfGroups;
                if (index >= numberOfItemsInFirstGroup)
                {
                    return 1 + GetGroupIndex(index - numberOfItemsInFirstGroup, count - numberOfItemsInFirstGroup, numberOfGroups - 1);
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns true when the control's slot in its parent was changed, telling the caller to
        /// re-examine the same position. Returns false when the control stayed in place, including
        /// after recursing into an ordinary container. A null control returns false. A container
        /// kind not listed throws ArgumentException.
        /// </summary>
        static public bool ReplaceRuntimeContainers(ControlContainer control, PritaNor.Blaise.Layout.RenderInformation.RenderState renderState)
        {
            if (control != null)
            {
                switch (control.Kind)
                {
                    case ControlKind.RuntimeGrid:
                        // collapse the RuntimeGrid container,
                        // i.e. imagine the RuntimeGrid disappears, it's children become part of the parent container and the RuntimeGrid itself cannot be seen.
                        RuntimeGrid rtGrid = control as RuntimeGrid;

                        // The items are merged into the parent grid first, because the expansion
                        // reads the runtime grid's own index and span. The runtime grid is removed
                        // only afterwards.
                        if (rtGrid.Parent is Grid)
                        {
                            Grid containingGrid = rtGrid.Parent as Grid;
                            // replace the container with the generated layout part
                            ReplaceRuntimeGrid(rtGrid, renderState, containingGrid);
                            // remove runtimeGrid from containingGrid
                            containingGrid.Children.Remove(rtGrid);

                            return true;
                        }

                        // A Panel holds a single child, so a new stretched Grid with the runtime
                        // grid's name takes its place, and the items fill that grid. The new grid
                        // starts without children, so no siblings are adjusted.
                        if (rtGrid.Parent is Panel)
                        {
                            Panel containingPanel = rtGrid.Parent as Panel;
                            Grid containingGrid = new Grid();
                            containingGrid.Width.SetTypedExplicit(Unit.Stretch());
                            containingGrid.Name.SetTypedExplicit(rtGrid.Name.TypedValue);
                            //maintain grid as the containing control for the RuntimeGrid items
                            containingPanel.Replace(rtGrid, containingGrid);

                            ReplaceRuntimeGrid(rtGrid, renderState, containingGrid);

                            return true;
                        }

                        // Same as the grid case, with columns grown on the row or its parent
                        // table.
                        if (rtGrid.Parent is TableRowControl)
                        {
                            TableRowControl currentTableRow = rtGrid.Parent as TableRowControl;
                            ReplaceRuntimeGridInTableRow(rtGrid, renderState, currentTableRow);
                            // remove runtimeGrid from currentTableRow
                            currentTableRow.Children.Remove(rtGrid);

                            return true;
                        }
                        // A runtime grid under any other parent is left as it is, and false is
                        // returned.
                        break;

                    case ControlKind.RuntimeChoice:
                        // collapse the RuntimeChoice container,
                        // i.e. select the active item/grid, add its children to the parent container and remove the runtimeChoice/grid itself
                        RuntimeChoice runtimeChoice = control as RuntimeChoice;
                        // get parent container of this runtimeChoice
                        ControlContainer container = runtimeChoice.Parent;
                        // get active item of runtimechoice
                        BaseControl activeRuntimeItem = GetActiveItem(runtimeChoice, renderState);

                        // The choice is replaced by the first control of the entry matching the
                        // active field, or by null when no entry matches.
                        container.Replace(runtimeChoice, activeRuntimeItem);

                        // A container chosen this way, such as another runtime container, is
                        // processed at once, and its result becomes the answer. A chosen
                        // non-container is final, so false is returned.
                        if (activeRuntimeItem != null && activeRuntimeItem is ControlContainer)
                        {
                            return ReplaceRuntimeContainers(activeRuntimeItem as ControlContainer, renderState);
                        }

                        // return true when we're dealing with an empty choice
                        return activeRuntimeItem == null;

                    // Plain containers only recurse into their children. Their own slot is
                    // unchanged, so false is returned.
                    case ControlKind.Grid:
                        ReplaceRuntimeContainers((control as Grid).Children, renderState);
                        break;

                    case ControlKind.Panel:
                        // a panel acts as a container, so it should also search its children
                        Panel pc = control as Panel;
                        // Replacing a runtime container swaps pc.Child, so the loop repeats on the
                        // new child. Example: a RuntimeGrid child returns true after becoming a
                        // Grid, and the next pass on that Grid returns false.
                        if (pc.Child != null && pc.Child is ControlContainer)
                        {
                            // replace all runtime containers in the child container of this panel control
                            while (ReplaceRuntimeContainers(pc.Child as ControlContainer, renderState)) ;
                        }
                        break;

                    case ControlKind.TableControl:
                        ReplaceRuntimeContainers((control as TableControl).Children, renderState);
                        break;

                    case ControlKind.TableRow:
                        ReplaceRuntimeContainers((control as TableRowControl).Children, renderState);
                        break;

                    default:
                        throw new ArgumentException(String.Format("ReplaceRuntimeContainers: Unexpected ControlContainer of kind {0}", control.Kind));
                }
            }
            return false;
        }

        /// <summary>
        /// The index advances only when nothing was replaced at it. The control that took a runtime
        /// container's place is therefore examined too. Children appended by an expansion are
        /// reached later as the index moves on.
        /// </summary>
        static public void ReplaceRuntimeContainers(BaseControlCollection children, PritaNor.Blaise.Layout.RenderInformation.RenderState renderState)
        {
            int i = 0;
            while (i < children.Count)
            {
                if (children[i] is ControlContainer && ReplaceRuntimeContainers(children[i] as ControlContainer, renderState))
                {
                    // Stay at same index until there are no RuntimeGrids/RuntimeChoices anymore in the ControlContainer
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Picks the first entry whose reference is a FieldReference naming the active field,
        /// ignoring case, and that has at least one control. Only that entry's first control is
        /// returned. The loop stops at the first match, and null is returned when none match.
        /// </summary>
        static BaseControl GetActiveItem(RuntimeChoice choice, PritaNor.Blaise.Layout.RenderInformation.RenderState renderState)
        {
            BaseControl item = null;
            for (int i = 0; item == null && i < choice.Items.Count; i++)
            {
                var ri = choice.Items[i];
                // check if the reference is to a field via the fieldname
                if (ri.Reference != null && ri.Reference is FieldReference && ri.Items.Count > 0)
                {
                    //Take the item if the field name is equal to the active field
                    if (StringComparer.OrdinalIgnoreCase.Equals((ri.Reference as FieldReference).FieldName, renderState.LayoutModelState.ActiveFieldName))
                    {
                        item = ri.Items[0];
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Binding order matters. Expression references come first, then containers are finalized
        /// before their children are bound recursively. Leaf controls that can bind get a data
        /// object through their reference. Leaves that cannot bind are just finalized.
        /// </summary>
        public static void BindDataObject(BaseControl control, PritaNor.Blaise.Layout.RenderInformation.RenderState renderState)
        {
            if (control != null)
            {
                // handle expression references first, as ControlContainer elements must be finalized before being bound
                foreach (ExpressionReference er in control.ExpressionReferences)
                {
                    // An expression reference that carries no object reference at all resolves
                    // with a null reference. One that can carry a reference but has none is
                    // skipped.
                    IHaveObjectReference iHaveObjectreference = er as IHaveObjectReference;
                    PritaNor.Blaise.Layout.RenderDefinition.ObjectReference objectReference = iHaveObjectreference != null ? iHaveObjectreference.Reference : null;
                    if (iHaveObjectreference == null || objectReference != null)
                    {
                        er.DataObject = GetDataObject(er.DataKind, objectReference, renderState);
                    }
                }

                if (control is ControlContainer)
                {
                    control.FinalizeDefinition();
                    BindDataObjects((control as ControlContainer).GetChildren(), renderState);
                }
                else
                {
                    PritaNor.Blaise.Layout.RenderInformation.IBindToDataObject iBindToDataObject = control as PritaNor.Blaise.Layout.RenderInformation.IBindToDataObject;

                    if (iBindToDataObject != null)
                    {
                        PritaNor.Blaise.Layout.RenderDefinition.ObjectReference objectReference = GetObjectReference(control);
                        if (objectReference != null)
                        {
                            //Binding the field to the control
                            IHaveObjectReference iHaveObjectreference = control as IHaveObjectReference;
                            if (iHaveObjectreference != null)
                            {
                                // Stores the resolved reference on the control. For
                                // interview-state controls, this is where their generated
                                // InterviewStateReference is kept.
                                iHaveObjectreference.Reference = objectReference;
                            }
                        }

                        // Array, Direction, Result and Role data kinds are bound even without a
                        // reference.
                        if (objectReference != null || IsNonSpecificDataKind(iBindToDataObject.DataKind))
                        {
                            PritaNor.Blaise.Layout.RenderInformation.IDataObject dataObject = GetDataObject(iBindToDataObject.DataKind, objectReference, renderState);
                            // special answers, set datasource & update
                            iBindToDataObject.DataObject = dataObject;

                            // A drop-down hides its special answers when the field has any answer
                            // status other than Empty, and either first-time hiding is on with the
                            // field unvisited, or when-response hiding is on with a real response.
                            // Because && binds tighter than ||, each setting pairs with its own
                            // condition.
                            if (control.Kind == ControlKind.DropDownList)
                            {
                                var settings = renderState.LayoutModelState.RuntimeSettings;
                                if (settings != null && (settings.HideSpecialAnswerFirstTime || settings.HideSpecialAnswerWhenResponse))
                                {
                                    var field = dataObject as PritaNor.Blaise.Layout.RenderInformation.DataField;
                                    if (field != null && field.AnswerStatus != AnswerStatus.Empty &&
                                        (settings.HideSpecialAnswerFirstTime && !field.IsVisited ||
                                        settings.HideSpecialAnswerWhenResponse && field.AnswerStatus == AnswerStatus.Response))
                                    {
                                        ((DropDownList)control).HideSpecialAnswers();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a reference, a DecisionDetails control is finalized instead
                            // of losing its data object. Every other bindable control has its data
                            // object cleared.
                            if (control.Kind == ControlKind.DecisionDetails)
                            {
                                control.FinalizeDefinition();
                            }
                            else
                            {
                                // erase datasource & update
                                iBindToDataObject.DataObject = null;
                            }
                        }
                    }
                    else
                    {
                        control.FinalizeDefinition();
                    }
                }
            }
        }

        /// <summary>
        /// These kinds have no specific target and are bound with a null reference.
        /// </summary>
        static bool IsNonSpecificDataKind(PritaNor.Blaise.Layout.RenderInformation.DataKind kind)
        {
            switch (kind)
            {
                case PritaNor.Blaise.Layout.RenderInformation.DataKind.Array:
                case PritaNor.Blaise.Layout.RenderInformation.DataKind.Direction:
                case PritaNor.Blaise.Layout.RenderInformation.DataKind.Result:
                case PritaNor.Blaise.Layout.RenderInformation.DataKind.Role:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Looks up a field by name, ignoring case, and takes the first match. It returns null when
        /// no field has that name.
        /// </summary>
        static PritaNor.Blaise.Layout.RenderInformation.Field GetField(PritaNor.Blaise.Layout.RenderInformation.RenderState page, string fieldName)
        {
            return page.Fields.FirstOrDefault(f => StringComparer.OrdinalIgnoreCase.Equals(f.Name, fieldName));
        }

        /// <summary>
        /// isActive reports whether the lookup fell back to the active field name. The fallback
        /// happens for a null reference or a kind other than Category, Field or SpecialAnswer.
        /// Those three kinds supply their own field name and clear isActive.
        /// </summary>
        static PritaNor.Blaise.Layout.RenderInformation.Field GetField(PritaNor.Blaise.Layout.RenderInformation.RenderState page, PritaNor.Blaise.Runtime.DataContract.DataEntry.ObjectReference objectReference, out bool isActive)
        {
            string fieldName = page.LayoutModelState.ActiveFieldName;
            isActive = true;
            if (objectReference != null)
            {
                switch (objectReference.ObjectKind)
                {
                    case PritaNor.Blaise.Runtime.DataContract.DataEntry.ObjectKind.Category:
                        fieldName = (objectReference as PritaNor.Blaise.Runtime.DataContract.DataEntry.CategoryReference).FieldName;
                        isActive = false;
                        break;
                    case PritaNor.Blaise.Runtime.DataContract.DataEntry.ObjectKind.Field:
                        fieldName = (objectReference as PritaNor.Blaise.Runtime.DataContract.DataEntry.FieldReference).FieldName;
                        isActive = false;
                        break;
                    case PritaNor.Blaise.Runtime.DataContract.DataEntry.ObjectKind.SpecialAnswer:
                        fieldName = (objectReference as PritaNor.Blaise.Runtime.DataContract.DataEntry.SpecialAnswerReference).FieldName;
                        isActive = false;
                        break;
                }
            }
            return GetField(page, fieldName);
        }

        /// <summary>
        /// Same contract for render-definition references. Any reference exposing IHasFieldName
        /// supplies the field name, whatever its kind.
        /// </summary>
        static PritaNor.Blaise.Layout.RenderInformation.Field GetField(PritaNor.Blaise.Layout.RenderInformation.RenderState page, PritaNor.Blaise.Layout.RenderDefinition.ObjectReference objectReference, out bool isActive)
        {
            string fieldName = page.LayoutModelState.ActiveFieldName;
            isActive = true;
            if (objectReference != null)
            {
                IHasFieldName iHasFieldName = objectReference as IHasFieldName;
                if (iHasFieldName != null)
                {
                    fieldName = iHasFieldName.FieldName;
                    isActive = false;
                }
            }
            return GetField(page, fieldName);
        }

        /// <summary>
        /// A field property is returned only when the reference names a field explicitly rather
        /// than falling back to the active one, and that field is a DataField. The reference must
        /// also carry a property name. Otherwise the result is null.
        /// </summary>
        static PritaNor.Blaise.Layout.RenderInformation.FieldProperty GetFieldProperty(PritaNor.Blaise.Layout.RenderInformation.RenderState page, PritaNor.Blaise.Layout.RenderDefinition.ObjectReference objectReference)
        {
            bool isActive;
            var field = GetField(page, objectReference, out isActive) as PritaNor.Blaise.Layout.RenderInformation.DataField;
            if (field != null && !isActive)
            {
                IHasFieldPropertyName iHasFieldPropertyName = objectReference as IHasFieldPropertyName;
                if (iHasFieldPropertyName != null)
                {
                    return field.FieldProperties.GetProperty(iHasFieldPropertyName.FieldPropertyName);
                }
            }
            return null;
        }
    }
}
