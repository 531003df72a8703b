/*
 * Converts layout-model elements into Android views for the data-entry screens. Each NativeControl
 * override receives an element together with its data field, field property, category, special
 * answer, action collection, group or page. It either builds the view inline or forwards to a
 * private CreateNativeControl overload, which applies the font, background drawable and other
 * element properties before returning the view as object. The factory's shared state is the
 * Android context, the IsLeftToRight flag passed to Bind and CopyProperties, and the dependency
 * controller read by image and table creation. Rich text goes through GetRichTextControl and
 * CreateRichTextGrid, and four text-box builders create their views on the UI thread while the
 * caller waits.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.ControlsAndroid;
using PritaNor.Blaise.Layout.Measurement;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataEntry.Shared;
using PritaNor.Blaise.Runtime.DataEntry.Shared.Controller;
using System;
using System.Collections.Generic;
using System.Linq;
using Action = PritaNor.Blaise.Layout.Actions.Action;
using Orientation = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Orientation;
using Group = PritaNor.Blaise.Layout.RenderInformation.Group;
using Section = PritaNor.Blaise.Layout.RenderInformation.Section;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;
using IActionsControl = PritaNor.Blaise.Layout.Actions.IActionsControl;


namespace PritaNor.Blaise.Runtime.AndroidConversion
{
    /// <summary>
    /// Maps each layout element type to a native Android control. NativeControl overrides are the
    /// entry points, and each forwards to a private CreateNativeControl overload for its element
    /// type. The context must be an Activity for the overloads that marshal onto the UI thread.
    /// </summary>
    public class ControlFactoryAndroid : ControlFactory
    {
        /// <summary>
        /// Passed as the context to every view this factory constructs. RunOnUiThreadAndWait casts
        /// it to Activity to reach the UI thread.
        /// </summary>
        private Context _context;
        /// <summary>
        /// Assigned only through the write-only DepControllerAndroid property. Image creation reads
        /// its MediaCache, and table creation stores the new table in it.
        /// </summary>
        private DepControllerAndroid _depControllerAndroid;
        /// <summary>
        /// Backing field for IsLeftToRight. It holds false until the property is assigned, and
        /// every Bind and CopyProperties call in this class reads it at creation time.
        /// </summary>
        private bool _isLeftToRight;

        /// <summary>
        /// Only the context is captured here. The text direction and the dependency controller
        /// arrive later through their properties, so the instance is not ready for images or tables
        /// until DepControllerAndroid has been set.
        /// </summary>
        public ControlFactoryAndroid(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// Posts the action to the Activity's UI thread and blocks the calling thread until the
        /// action has finished. Because Set sits in a finally block, the event is signalled whether
        /// the action completes or throws, so the waiting thread is released in both cases.
        /// </summary>
        private void RunOnUiThreadAndWait(System.Action action)
        {
            // Created unsignalled, so Wait below blocks until the UI-thread callback reaches its
            // finally block.
            var done = new System.Threading.ManualResetEventSlim(false);
            (_context as Activity).RunOnUiThread(() =>
            {
                try { action(); }
                finally { done.Set(); }
            });
            // The builders return their view through a local captured by the lambda. That local is
            // assigned before Set runs, so once Wait returns the caller reads the view the UI
            // thread created.
            done.Wait();
        }

        /// <summary>
        /// Text direction passed to Bind and CopyProperties for every control this factory creates.
        /// Set it before building controls.
        /// </summary>
        internal bool IsLeftToRight
        {
            set { _isLeftToRight = value; }
            get { return _isLeftToRight; }
        }

        /// <summary>
        /// Write-only. Image and table creation read it, so it must be assigned before those
        /// elements are converted.
        /// </summary>
        internal DepControllerAndroid DepControllerAndroid
        {
            set { _depControllerAndroid = value; }
        }

#region CreateRichTextGrid

        /// <summary>
        /// Builds a single-column RichTextGrid with one Automatic-height row per rich text element.
        /// Tables and paragraphs fill their row's cell, and the action controls of any nested
        /// tables or grids are collected into the new grid. Returns null when richText is null.
        /// Being static, it takes its context and the pools for the grid's own column and rows from
        /// Helper; the pool parameters go only to the RichTextGrid and nested table constructors.
        /// </summary>
        private static RichTextGrid CreateRichTextGrid(IRichText richText, IBaseControl baseControl, RenderState renderState, bool isLeftToRight, bool hasActions, Pool<MeasuredColumn> columnPool, Pool<MeasuredRow> rowPool, Category category = null)
        {
            RichTextGrid grid = null;
            if (richText != null)
            {
                // Starts at -1 so that the first increment in the loop puts the first element on
                // row 0. Column stays 0 throughout because the grid has exactly one column.
                int row = -1;
                int column = 0;
                grid = new RichTextGrid(Helper.Context, baseControl, columnPool, rowPool, renderState);
                // Copies the element's base properties onto the grid's measured control before any
                // cells are added, so the container carries the element's own settings.
                Util.CopyBaseControlProperties(baseControl, grid.MeasuredControl);
                // Maps a row index to that row's cell. Only rows whose element produced a control
                // get an entry, and the array built at the end is filled from these keys.
                Dictionary<int, MeasuredGridCell> cells = new Dictionary<int, MeasuredGridCell>();
                MeasuredColumn col = null;
                FontInfo font = null;
                // Font stays null when the element does not implement IHasFont. In that case null
                // is passed on to nested tables and paragraphs.
                if (baseControl is IHasFont)
                {
                    font = ((IHasFont)baseControl).Font;
                }
                // Alignment defaults to Left and Top when the element declares none.
                // IHasHorizontalTextAlignment is checked before ITextControl, so an explicit
                // alignment property wins.
                HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left;
                if (baseControl is IHasHorizontalTextAlignment)
                {
                    horizontalAlignment = ((IHasHorizontalTextAlignment)baseControl).HorizontalTextAlignment;
                }
                else if (baseControl is ITextControl)
                {
                    if (((ITextControl)baseControl).GetHorizontalTextAlignment().HasValue)
                        horizontalAlignment = ((ITextControl)baseControl).GetHorizontalTextAlignment().Value;
                }
                else if (baseControl is IErrorTextControl)
                {
                    IHasHorizontalTextAlignment hasHorizontalTextAlignment = baseControl as IHasHorizontalTextAlignment;
                    if (hasHorizontalTextAlignment != null)
                    {
                        if (hasHorizontalTextAlignment.GetHorizontalTextAlignment().HasValue)
                            horizontalAlignment = hasHorizontalTextAlignment.GetHorizontalTextAlignment().Value;
                    }
                }
                // Vertical alignment has only the one source; any element that does not implement
                // IHasVerticalTextAlignment keeps Top.
                VerticalAlignment verticalAlignment = VerticalAlignment.Top;
                if (baseControl is IHasVerticalTextAlignment)
                {
                    verticalAlignment = ((IHasVerticalTextAlignment)baseControl).VerticalTextAlignment;
                }


                // Tables and paragraphs both pass their action controls up into this grid's
                // ActionControls, so actions nested in rich text stay reachable from the outer
                // grid.
                foreach (IRichTextElement element in richText.GetTextElements())
                {
                    // The row advances for every element, including ones that produce no cell, so
                    // row indexes match element positions.
                    row++;
                    if (element is ITable)
                    {
                        // A nested table becomes its own RichTextTableGrid, built with the same
                        // pools, render state, font and direction as the outer grid.
                        RichTextTableGrid table = new RichTextTableGrid(Helper.Context, (ITable)element, columnPool, rowPool, renderState, font, isLeftToRight);
                        // Places the table's measured grid at column 0 of the current row, so it
                        // lines up with the row index used as the cell key.
                        AndroidConverter.FillProperties(table.MeasuredGrid, column, row);
                        MeasuredGridCell cell = new MeasuredGridCell();
                        // Keys are unique because row is incremented once per element before any
                        // cell is added.
                        cells.Add(row, cell);
                        cell.Controls.Add(table.MeasuredGrid);
                        // Setting the parent to the outer grid's measured grid is what makes
                        // layout treat the table as a child of this grid.
                        table.MeasuredControl.Parent = grid.MeasuredGrid;
                        foreach (IActionsControl actionControl in table.ActionControls)
                        {
                            grid.ActionControls.Add(actionControl);
                        }

                    }
                    else
                        if (element is IParagraph)
                    {
                        // Converts the paragraph into a measured control positioned at (column,
                        // row), using the font and alignments resolved above. A null result leaves
                        // the row without a cell.
                        IHasMeasuredControl iHasControl = AndroidConverter.GetRichTextControl(element as IParagraph, font, verticalAlignment, horizontalAlignment, column, row, renderState, isLeftToRight);
                        if (iHasControl != null)
                        {
                            MeasuredGridCell cell = new MeasuredGridCell();
                            cells.Add(row, cell);
                            cell.Controls.Add(iHasControl.MeasuredControl);
                            // As with tables, the paragraph's control is parented to the outer
                            // measured grid.
                            iHasControl.MeasuredControl.Parent = grid.MeasuredGrid;
                            // Only a nested RichTextGrid carries ActionControls, so a plain label
                            // result contributes nothing to the outer list.
                            if (iHasControl is RichTextGrid)
                            {
                                foreach (IActionsControl actionControl in (iHasControl as RichTextGrid).ActionControls)
                                {
                                    grid.ActionControls.Add(actionControl);
                                }
                            }
                        }
                    }
                }
                // The column and the rows come from Helper's pools, not from the columnPool and
                // rowPool parameters.
                col = Helper.ColumnPool.Acquire();
                // A single Remainder column of weight 1 takes all the width the grid is given.
                col.Width = new GridUnit {UnitType = GridUnitType.Remainder, Value = 1};

                grid.MeasuredGrid.Columns.Add(col);
                // Rows are numbered 0 to row, with one row per text element. Three elements leave
                // row at 2 and add three Automatic-height rows. An empty element list leaves row
                // at -1, so no rows are added and the cell array is 1 by 0.
                for (int i = 0; i <= row; i++)
                {
                    // One pooled row per element index. Every row is sized Automatic, so each row
                    // takes the height of its content.
                    MeasuredRow measuredRow = Helper.RowPool.Acquire();
                    measuredRow.Height = new GridUnit {UnitType = GridUnitType.Automatic};
                    grid.MeasuredGrid.Rows.Add(measuredRow);
                }

                // One column, and one cell slot per row. Elements that are neither table nor
                // paragraph, and paragraphs with no control, leave their slot null.
                MeasuredGridCell[,] cellsArray = new MeasuredGridCell[1, row + 1];
                // Copies each keyed cell into its row slot. For example, elements table, other,
                // paragraph give rows 0 to 2 and keys 0 and 2, so the array is 1 by 3 with slot 1
                // left null.
                foreach (int i in cells.Keys)
                {
                    cellsArray[0, i] = cells[i];
                }
                // Cells are assigned only after the column and all rows exist, so every key maps
                // to an existing row.
                grid.MeasuredGrid.Cells = cellsArray;
            }   
            return grid;
        }
#endregion

        /// <summary>
        /// Produces the measured control for an element's text. Multi-part rich text becomes a
        /// RichTextGrid; otherwise a single button or label is chosen from hasActions, a data field
        /// and category. When RichTextNeedsGrid is false and the text is null, neither branch runs
        /// and null is returned.
        /// </summary>
        private static IHasMeasuredControl GetRichTextControl(IBaseControl baseControl, RenderState renderState, bool isLeftToRight, bool hasActions, Pool<MeasuredColumn> columnPool, Pool<MeasuredRow> rowPool, Category category = null)
        {
            IHasMeasuredControl control = null;
            IRichText tekst = Util.GetText(baseControl);
            // Rich text that needs a grid becomes a RichTextGrid. Otherwise the first paragraph is
            // rendered as a single button or label.
            if (Util.RichTextNeedsGrid(tekst))
            {
                control = CreateRichTextGrid(tekst, baseControl, renderState, isLeftToRight, hasActions, columnPool, rowPool, category);
                // The grid already holds its cells, and the element's properties are then copied
                // onto its measured control with the factory's direction.
                AndroidConverter.CopyProperties(baseControl, control.MeasuredControl, isLeftToRight);
            }
            else
                if (tekst != null)
                {
                    foreach (IRichTextElement element in tekst.GetTextElements())
                    {
                        if (element is IParagraph)
                        {
                            // With actions, a data field binds the button to that field. Failing
                            // that, a category binds it to the category's field. Without either,
                            // the button only runs actions. Without actions, a category still
                            // yields a data-object button bound to the category itself.
                            if (hasActions)
                            {
                                if (baseControl is IHasDataField)
                                {
                                    // This button is bound to the element's own field, so the
                                    // field is passed rather than the category.
                                    control = new BlaiseDataObjectButton(Helper.Context, baseControl,
                                        ((IHasDataField)baseControl).Field, isLeftToRight);
                                }
                                else if (category != null)
                                {
                                    // Here the button is bound to the category's Field, not the
                                    // category object that the no-actions branch below uses.
                                    control = new BlaiseDataObjectButton(Helper.Context, baseControl,
                                        category.Field, isLeftToRight);
                                }
                                else
                                    control = new BlaiseActionsButton(Helper.Context, null,
                                        baseControl);
                            }
                            else if (category != null)
                                control = new BlaiseDataObjectButton(Helper.Context, baseControl, category, isLeftToRight);
                            else 
                                control = new BlaiseLabel(Helper.Context, baseControl);
                        }
                        AndroidConverter.CopyProperties(baseControl, control.MeasuredControl, isLeftToRight);
                        // Only the first text element is looked at; later elements are ignored in
                        // the single-control path.
                        break;
                    }
                    // Reached when the text has no elements, so the same control choice is made
                    // from the base control alone.
                    if (control == null)
                    {
                        if (hasActions)
                        {
                            if (baseControl is IHasDataField)
                            {
                                control = new BlaiseDataObjectButton(Helper.Context, baseControl,
                                    ((IHasDataField) baseControl).Field, isLeftToRight);
                            }
                            else if (category != null)
                            {
                                control = new BlaiseDataObjectButton(Helper.Context, baseControl, category.Field,
                                    isLeftToRight);
                            }
                            else
                                control = new BlaiseActionsButton(Helper.Context, null, baseControl);
                        }
                        else if (category != null)
                            control = new BlaiseDataObjectButton(Helper.Context, baseControl, category, isLeftToRight);
                        else 
                            control = new BlaiseLabel(Helper.Context, baseControl);

                        AndroidConverter.CopyProperties(baseControl, control.MeasuredControl, isLeftToRight);
                    }
                }
            return control;
        }

        /// <summary>
        /// Builds the group-level error text as a RouteItemsErrorTextControl over the group's route
        /// items and returns it as a BlaiseLabel.
        /// </summary>
        protected override object NativeControl(IGroupErrorText errorTextControl, Group group, IHasGridLinesDefined parentGrid)
        {
            // Group and page error texts list errors across the route items of their container,
            // narrowed by the kind filter from GetFilter.
            BlaiseLabel blaiseLabel = new RouteItemsErrorTextControl(_context, group.RouteItems, errorTextControl, errorTextControl.IncludeGroupErrors, GetFilter(errorTextControl));
            // Bind applies the element's layout properties together with the factory's text
            // direction.
            blaiseLabel.Bind(errorTextControl, _isLeftToRight);
            return blaiseLabel;
        }

        /// <summary>
        /// Page counterpart of the group error text: the same control and filter, built over the
        /// page's route items.
        /// </summary>
        protected override object NativeControl(IPageErrorText errorTextControl, Page page, IHasGridLinesDefined parentGrid)
        {
            BlaiseLabel blaiseLabel = new RouteItemsErrorTextControl(_context, page.RouteItems, errorTextControl, errorTextControl.IncludeGroupErrors, GetFilter(errorTextControl));
            blaiseLabel.Bind(errorTextControl, _isLeftToRight);
            return blaiseLabel;
        }
        /// <summary>
        /// Builds a button that suppresses signals across the group's route items. The null
        /// argument fills the event-handler position used by the other route-item controls.
        /// </summary>
        protected override object NativeControl(IGroupSuppressButton suppressButton, Group group, IHasGridLinesDefined parentGrid)
        {
            // The suppress button acts on the route items of the whole group; IncludeGroupErrors
            // controls whether group-level errors are included.
            RouteItemsSuppressButtonControl control = new RouteItemsSuppressButtonControl(_context, null, suppressButton, group.RouteItems, suppressButton.IncludeGroupErrors);
            // Binding happens after construction so the element's properties and direction apply
            // to the finished button.
            control.Bind(suppressButton, _isLeftToRight);
            return control;

        }

        /// <summary>
        /// Page counterpart of the group suppress button, built over the page's route items.
        /// </summary>
        protected override object NativeControl(IPageSuppressButton suppressButton, Page page, IHasGridLinesDefined parentGrid)
        {
            RouteItemsSuppressButtonControl control = new RouteItemsSuppressButtonControl(_context, null, suppressButton, page.RouteItems, suppressButton.IncludeGroupErrors);
            control.Bind(suppressButton, _isLeftToRight);
            return control;

        }

        /// <summary>
        /// Builds an index item button whose single action navigates to the section. The action
        /// type depends on the section's object structure, and the target is the section's Name.
        /// </summary>
        protected override object NativeControl(IIndexItemButton sectionButton, Section section, IHasGridLinesDefined parentGrid)
        {
            // A new handler per button, so each section button carries only its own goto action.
            ActionsEventHandler eventHanderler = new ActionsEventHandler();
            Action action = null;
            // Block sections navigate by field name; any other structure navigates by group name.
            // In both cases the section's Name is used.
            if (section.ObjectStructure == ObjectStructure.BlockField)
            {
                action = new GotoBlockFieldAction();
                ((GotoBlockFieldAction)action).FieldName.SetTypedExplicit(@section.Name);
            }
            else
            {
                action = new GotoGroupAction();
                ((GotoGroupAction)action).GroupName.SetTypedExplicit(@section.Name);
            }

            // Both branches above assign action, so this block runs every time and the handler
            // always receives a one-item collection.
            if (action != null)
            {
                ActionCollection actions = new ActionCollection();
                actions.Add(action);
                eventHanderler.Actions = actions;
            }
            // The handler is supplied at construction; the rich text and background are set
            // afterwards on the finished button.
            var button = new BlaiseActionsButton(_context, eventHanderler, sectionButton);
            button.SetRichText(sectionButton);
            // Unlike the panel and grid builders, the drawable is assigned even when it is null.
            var drawable = AndroidConverter.GetBackgroundDrawable(sectionButton);
            button.Background = drawable;
            return button;
        }

        /// <summary>
        /// Builds a button that switches language. Its handler holds a single SetLanguageAction,
        /// and the element's rich text and background are applied to the button.
        /// </summary>
        protected override object NativeControl(ILanguageButton languageButton, LanguageInfo languageInfo, IHasGridLinesDefined parentGrid)
        {
            ActionsEventHandler eventHanderler = new ActionsEventHandler();
            SetLanguageAction action = new SetLanguageAction();
            // Clicking sets the interview language to this button's language name.
            action.LanguageProperty = languageInfo.Name;
            ActionCollection actions = new ActionCollection();
            actions.Add(action);
            eventHanderler.Actions = actions;
            var button = new BlaiseActionsButton(_context, eventHanderler, languageButton);
            button.SetRichText(languageButton);
            var drawable = AndroidConverter.GetBackgroundDrawable(languageButton);
            button.Background = drawable;
            return button;
        }

        /// <summary>
        /// Builds a button that selects a parallel. Its single SetParallelAction carries the
        /// parallel's name, and the button is built the same way as the language button.
        /// </summary>
        protected override object NativeControl(IParallelButton parallelButton, ParallelInfo parallelInfo, IHasGridLinesDefined parentGrid)
        {
            ActionsEventHandler eventHanderler = new ActionsEventHandler();
            SetParallelAction action = new SetParallelAction();
            // The parallel is identified by the Name of the ParallelInfo this button was created
            // for.
            action.ParallelProperty = parallelInfo.Name;
            ActionCollection actions = new ActionCollection();
            actions.Add(action);
            eventHanderler.Actions = actions;
            var button = new BlaiseActionsButton(_context, eventHanderler, parallelButton);
            button.SetRichText(parallelButton);
            var drawable = AndroidConverter.GetBackgroundDrawable(parallelButton);
            button.Background = drawable;
            // The handler is also set on OnActionHandler after construction, as in the suppress
            // button.
            button.OnActionHandler = eventHanderler;
            return button;
        }

        /// <summary>
        /// Forwards to the UI-thread string text box builder with the DataField as its data value
        /// object. The FieldProperty override further down reaches the same builder.
        /// </summary>
        protected override object NativeControl(IStringTextBox stringTextBox, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(stringTextBox, field);
        }

        /// <summary>
        /// Forwards to the suppress-button builder, which targets one check by name.
        /// </summary>
        protected override object NativeControl(ISuppressButton suppressButton, DataField field, IHasGridLinesDefined parentGrid)
        {

            return CreateNativeControl(suppressButton, field);
        }

        protected override object NativeControl(ITimeControl timeControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(timeControl, field);
        }

        /// <summary>
        /// Plain text needs neither a data object nor actions, so only the element is forwarded.
        /// </summary>
        protected override object NativeControl(ITextControl textControl, IHasGridLinesDefined parentGrid)
        {

            return CreateNativeControl(textControl);
        }

        /// <summary>
        /// Forwards to the Category overload. A separate overload handles FieldPropertyCategory.
        /// </summary>
        protected override object NativeControl(ICategoryCheckBox categoryCheckBox, Category category, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(categoryCheckBox, category);
        }

        protected override object NativeControl(ICategoryRadioButton categoryRadioButton, Category category, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(categoryRadioButton, category);
        }

        protected override object NativeControl(ICategoryButton categoryButton, Category category, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(categoryButton, category);
        }

        /// <summary>
        /// Forwards to the classification builder, which restricts typing to digits and periods.
        /// </summary>
        protected override object NativeControl(IClassificationControl classificationControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(classificationControl, field);
        }

        /// <summary>
        /// The DataField is passed as the data value object; the FieldProperty variant below uses
        /// the same builder.
        /// </summary>
        protected override object NativeControl(IDateControl dateControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(dateControl, field);
        }

        protected override object NativeControl(IDropDownList dropdownlist, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(dropdownlist, field);
        }

        /// <summary>
        /// Shapes such as the ellipse, the line and the rectangle take only the element and build a
        /// drawing view from it.
        /// </summary>
        protected override object NativeControl(IEllipse ellipse, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(ellipse);
        }

        protected override object NativeControl(IErrorTextControl errorTextControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(errorTextControl, field);
        }

        /// <summary>
        /// The parent grid argument is not forwarded, so the grid builder works from the element
        /// alone.
        /// </summary>
        protected override object NativeControl(IGrid grid, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(grid);
        }

        protected override object NativeControl(ILanguageSelector languageSelector, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(languageSelector);
        }

        protected override object NativeControl(ILine line, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(line);
        }

        /// <summary>
        /// The lookup builder takes a DataField specifically and has no FieldProperty counterpart
        /// in this class.
        /// </summary>
        protected override object NativeControl(ILookupControl lookupControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(lookupControl, field);
        }

        /// <summary>
        /// Forwards to the number text box builder, which runs on the UI thread.
        /// </summary>
        protected override object NativeControl(INumberTextBox numberTextBox, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(numberTextBox, field);
        }

        protected override object NativeControl(IPanel panel, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(panel);
        }

        protected override object NativeControl(IParallelTabs control, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(control);
        }

        protected override object NativeControl(IRectangle control, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(control);
        }

        protected override object NativeControl(IResponseControl responseControl, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(responseControl, field);
        }

        /// <summary>
        /// Special answers come as a check box, a radio button or a button, each built with the
        /// SpecialAnswer it represents.
        /// </summary>
        protected override object NativeControl(ISpecialAnswerCheckBox specialAnswerCheckBox, SpecialAnswer specialAnswer, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(specialAnswerCheckBox, specialAnswer);
        }

        protected override object NativeControl(ISpecialAnswerRadioButton specialAnswerRadioButton, SpecialAnswer specialAnswer, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(specialAnswerRadioButton, specialAnswer);
        }

        protected override object NativeControl(ISpecialAnswerButton specialAnswerButton, SpecialAnswer specialAnswer, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(specialAnswerButton, specialAnswer);
        }

        /// <summary>
        /// The element's action collection is wrapped in a new ActionsEventHandler by the builder.
        /// </summary>
        protected override object NativeControl(IButton button, ActionCollection actions, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(button, actions);
        }

        protected override object NativeControl(IHyperLink link, ActionCollection actions, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(link, actions);
        }

        /// <summary>
        /// Image creation reads the dependency controller's media cache, so DepControllerAndroid
        /// must be set before this override runs.
        /// </summary>
        protected override object NativeControl(IImageControl image, ActionCollection actions, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(image, actions);
        }

        protected override object NativeControl(IIndexControl indexControl, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(indexControl);
        }

        /// <summary>
        /// The lookup text box is built directly on the calling thread, unlike the string text box.
        /// </summary>
        protected override object NativeControl(ILookupTextBox lookupTextBox, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(lookupTextBox, field);
        }

        protected override object NativeControl(INumberSlider numberSlider, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(numberSlider, field);
        }

        /// <summary>
        /// Forwards to the set text box builder, which creates its view on the UI thread.
        /// </summary>
        protected override object NativeControl(ISetTextBox setTextBox, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(setTextBox, field);
        }

        /// <summary>
        /// Creates the set text box on the UI thread and waits for it. The view gets the element's
        /// font, the converted background unless the element defines a transparent solid brush, and
        /// a visible cursor.
        /// </summary>
        private object CreateNativeControl(ISetTextBox setTextBox, IDataValueObject dataValueObject)
        {
            //Warning: Making UI thread calls. Workaround for race condition,CreateNativeControl is called from a BackGroundCoder 
            //which races with ProcessMultiColumnQualifiedSetCalculationsAndUpdateUI which is on the UI thread
            object controlView = null;
            RunOnUiThreadAndWait(() =>
            {
                // Constructed inside the lambda so that the view itself is created on the UI
                // thread.
                var textView = new BlaiseSetTextBox(_context, dataValueObject, setTextBox);
                bool useDefaultBackground = true;
                // The false argument is passed to every SetTypeface call in this class that takes
                // a font.
                textView.SetTypeface(setTextBox.Font, false);
                IBrush brush = null;
                // A transparent solid background suppresses the default drawable, leaving the
                // view's own platform background in place. Any other brush, or none, gets the
                // converted background.
                if (setTextBox.BackgroundDefined(out brush) && brush is ISolidColorBrush && AndroidConverter.IsTransparent(brush as ISolidColorBrush))
                {
                    useDefaultBackground = false;
                }

                if (useDefaultBackground)
                {
                    var drawable = AndroidConverter.GetBackgroundDrawable(setTextBox);
                    textView.Background = drawable;
                }
                // Stored in the captured local so that the view can be returned once
                // RunOnUiThreadAndWait comes back.
                controlView = textView;
                // The cursor is made visible on both background paths, after the view has been
                // stored.
                textView.SetCursorVisible(true);
            }
             );
            return controlView;
        }

        protected override object NativeControl(IEnumerationTextBox enumerationTextBox, DataField field, IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(enumerationTextBox, field);
        }

        /// <summary>
        /// Returns null when no pool is given. Reset runs before SetBaseControl so the recycled
        /// control carries no state from its previous use.
        /// </summary>
        private static IMeasuredControl AquireFromPool(Pool<IMeasuredControl> pool, IBaseControl baseControl)
        {
            IMeasuredControl control = null;
            // The pool is the only source of a control here; no new instance is created when the
            // pool is null.
            if (pool != null)
            {
                control = pool.Acquire();
                ((IPoolable)control).Reset();
                ((IPoolable)control).SetBaseControl(baseControl);
            }
            return control;
        }

        /// <summary>
        /// Creates the string text box on the UI thread and waits for it. It uses the render
        /// state's layout model state and follows the same transparent-background rule as the set
        /// text box, but makes no cursor call.
        /// </summary>
        private object CreateNativeControl(IStringTextBox stringTextBox, IDataValueObject dataValueObject)
        {

            //Warning: Making UI thread calls. Workaround for race condition,CreateNativeControl is called from a BackGroundCoder
            //which races with ProcessMultiColumnQualifiedSetCalculationsAndUpdateUI which is on the UI thread
            object controlView = null;
            RunOnUiThreadAndWait(() =>
            {
                // RenderState.LayoutModelState is handed to the text box, as it is for the number,
                // date and time boxes.
                BlaiseTextBox control = new BlaiseTextBox(_context, dataValueObject, stringTextBox, RenderState.LayoutModelState);
                bool useDefaultBackground = true;
                control.SetTypeface(stringTextBox.Font, false);
                IBrush brush = null;
                if (stringTextBox.BackgroundDefined(out brush) && brush is ISolidColorBrush && AndroidConverter.IsTransparent(brush as ISolidColorBrush))
                {
                    useDefaultBackground = false;
                }
                if (useDefaultBackground)
                {
                    var drawable = AndroidConverter.GetBackgroundDrawable(stringTextBox);
                    control.Background = drawable;
                }
                controlView = control;

            }
            );
            return controlView;
        }

        /// <summary>
        /// Builds the lookup text box on the calling thread. It takes the element's font, then
        /// either returns early for a transparent solid background or applies the converted
        /// drawable and shows the cursor.
        /// </summary>
        private object CreateNativeControl(ILookupTextBox lookupTextBox, DataField field)
        {
            BlaiseLookupTextBox control = new BlaiseLookupTextBox(_context, field, lookupTextBox);
            control.SetTypeface(lookupTextBox.Font, false);
            IBrush brush = null;
            // A transparent solid background returns the control here, before any drawable is set
            // and before the cursor call below.
            if (lookupTextBox.BackgroundDefined(out brush) && brush is ISolidColorBrush && AndroidConverter.IsTransparent(brush as ISolidColorBrush))
                return control;
            // Reached only when the background is not a transparent solid brush, including when no
            // background is defined.
            var drawable = AndroidConverter.GetBackgroundDrawable(lookupTextBox);
            control.Background = drawable;
            control.SetCursorVisible(true);
            return control;
        }

        /// <summary>
        /// Builds a scrollable panel with its scroll bars hidden, a background when one converts,
        /// and grid-line settings from whichever grid-line interface the element implements.
        /// </summary>
        private object CreateNativeControl(IPanel panel)
        {
            var control = new BlaisePanel(_context, panel, Helper.ColumnPool, Helper.RowPool); 
            control.VerticalScrollBarEnabled = false;
            control.HorizontalScrollBarEnabled = false;
            var drawable = AndroidConverter.GetBackgroundDrawable(panel);
            // A null drawable leaves the view's existing background untouched instead of clearing
            // it.
            if(drawable != null)
                control.Background = drawable;
            Color gridLineColor = null;
            int gridLineWidth = 0;
            GridType gridType = GridType.None;
            // Out parameters must be assigned, so these three calls overwrite the initial values
            // above whatever they return. Their bool results are not checked, and the panel takes
            // the written values as they are.
            if (panel is IHasGridLinesDefined)
            {
                ((IHasGridLinesDefined)panel).GridLineColorDefined(out gridLineColor);
                ((IHasGridLinesDefined)panel).GridLineWidthDefined(out gridLineWidth);
                ((IHasGridLinesDefined)panel).GridLinesDefined(out gridType);
                control.GridLineColor = gridLineColor;
                control.GridType = gridType;
                control.GridLineWidth = gridLineWidth;
            }
            else if (panel is IHasGridLines)
            {
                control.GridLineColor = ((IHasGridLines)panel).GridLineColor;
                control.GridType = ((IHasGridLines)panel).GridLines;
                control.GridLineWidth = ((IHasGridLines)panel).GridLineWidth;
            }
            return control;
        }

        /// <summary>
        /// Builds a rectangle view from the element; like the panel, it is given a background only
        /// when the drawable is non-null.
        /// </summary>
        private object CreateNativeControl(IRectangle control)
        {
            var rect = new BlaiseRect(_context, control);
            var drawable = AndroidConverter.GetBackgroundDrawable(control);
            if (drawable != null)
                rect.Background = drawable;
            return rect;
        }


        /// <summary>
        /// Builds a category drop-down over the data value object. Only the item typeface is set
        /// here; no background is applied.
        /// </summary>
        private object CreateNativeControl(IDropDownList dropdownlist, IDataValueObject dataValueObject)
        {
            var dropDownList = new BlaiseCategoryDropDownList2(_context, dataValueObject, dropdownlist);
            // The item typeface is converted from the element's font, so list entries use the
            // layout font.
            dropDownList.ItemTypeface = AndroidConverter.ConvertTypeface(dropdownlist.Font);
            return dropDownList;
        }


        /// <summary>
        /// Builds an image box whose handler wraps the given actions. It loads a bitmap through the
        /// media cache, sets the background through SetBackground, and marks the measured control
        /// as having media.
        /// </summary>
        private object CreateNativeControl(IImageControl image, ActionCollection actions)
        {
            // The handler is created inline, so each image box owns its own handler around the
            // shared action collection.
            BlaiseImageBox box = new BlaiseImageBox(_context, new ActionsEventHandler {Actions = actions}, image);
            Unit width = null;
            Unit height = null;
            // A bitmap is loaded only when both width and height are defined; the sizes are passed
            // on for scaling. ImageControl is checked before IHasSource, so it uses URI and alt
            // text rather than Source.
            if (image.WidthDefined(out width) && image.HeightDefined(out height))
            {
                if (image is ImageControl)
                {
                    var imageControl = (image as ImageControl);
                    // The alt text is flattened to a plain string and used as the content
                    // description.
                    box.ContentDescription = AndroidConverter.ConvertRichTextToString(imageControl.AltText);
                    // The media cache comes from the dependency controller, so
                    // DepControllerAndroid must be set before images are created.
                    box.SetBitmap(_depControllerAndroid.MediaCache,imageControl.URI, width, height);
                }
                else if (image is IHasSource)
                {
                    var imageControl = (IHasSource)image;
                    box.SetBitmap(_depControllerAndroid.MediaCache, imageControl.Source,  width, height);
                }
                
            }
            IBrush brush = null;
            // Background is applied only when the element defines one, through SetBackground
            // rather than GetBackgroundDrawable.
            if (image.BackgroundDefined(out brush))
            {
                AndroidConverter.SetBackground(box, brush);
            }
            // Image boxes are always flagged as having media, whether or not a bitmap was loaded.
            box.MeasuredControl.HasMedia = true;
            return box;
        }

        /// <summary>
        /// Builds the image check box for a special answer and assigns the converted background
        /// even when it is null.
        /// </summary>
        private object CreateNativeControl(ISpecialAnswerCheckBox specialAnswerCheckBox, SpecialAnswer specialAnswer)
        {
            BlaiseImageSpecialAnswerCheckBox imageCheckBox = new BlaiseImageSpecialAnswerCheckBox(_context, specialAnswer,
                specialAnswerCheckBox);

            var drawable = AndroidConverter.GetBackgroundDrawable(specialAnswerCheckBox);
            imageCheckBox.Background = drawable;
            return imageCheckBox;
        }


        /// <summary>
        /// Radio-button counterpart of the special answer check box, with the same background
        /// handling.
        /// </summary>
        private object CreateNativeControl(ISpecialAnswerRadioButton specialAnswerRadioButton,
            SpecialAnswer specialAnswer)
        {
            BlaiseImageSpecialAnswerRadioButton imageRadioButton = new BlaiseImageSpecialAnswerRadioButton(_context,
                specialAnswer, specialAnswerRadioButton);

            var drawable = AndroidConverter.GetBackgroundDrawable(specialAnswerRadioButton);
            imageRadioButton.Background = drawable;
            return imageRadioButton;
        }


        /// <summary>
        /// Builds an ellipse view. Stroke colour, style and width, the fill colour and the layout
        /// size are each applied only when the element defines them; an undefined one keeps the
        /// view's own value.
        /// </summary>
        private object CreateNativeControl(IEllipse ellipse)
        {
            BlaiseEllipse ovalView = new BlaiseEllipse(_context, ellipse);
            Color color = null;
            if (ellipse.StrokeColorDefined(out color))
            {
                // The element's colour is converted to an Android colour before it is assigned.
                ovalView.StrokeColor = color.ConvertColor();

            }
            LineStyle lineStyle = default(LineStyle);
            if (ellipse.StrokeStyleDefined(out lineStyle))
            {
                ovalView.StrokeStyle = lineStyle;

            }

            int strokeWidth;
            if (ellipse.StrokeWidthDefined(out strokeWidth))
            {
                // Taken as a plain integer with no unit conversion.
                ovalView.StrokeWidth = strokeWidth;

            }


            IBrush colorBrush = null;
            if (ellipse.BackgroundDefined(out colorBrush))
            {
                // Only a solid colour brush fills the ellipse; other brush types leave the inside
                // colour unset.
                if (colorBrush is ISolidColorBrush)
                    ovalView.InsideColor = ((ISolidColorBrush)colorBrush).SolidColor.ConvertColor(); 


            }
            Unit width;
            Unit height;
            // The first condition assigns width; height is assigned only when width is defined,
            // which is also the only case in which both are used.
            if (ellipse.WidthDefined(out width) && ellipse.HeightDefined(out height))
            {
                // Layout size is set only when both width and height are defined.
                ovalView.LayoutParameters = new ViewGroup.LayoutParams(width.Value, height.Value);            
            }
            return ovalView;
        }
        /// <summary>
        /// Builds the hyperlink with a new handler around the actions, then binds the element's
        /// properties and direction.
        /// </summary>
        private object CreateNativeControl(IHyperLink control, ActionCollection actions)
        {
            BlaiseHyperLink hyperLink = new BlaiseHyperLink(_context, new ActionsEventHandler {Actions = actions},
                control);
            hyperLink.Bind(control, _isLeftToRight);
            return hyperLink;
        }

        /// <summary>
        /// Builds a grid view over Helper's pools and the render state. Background and grid lines
        /// follow the same rules as the panel.
        /// </summary>
        private object CreateNativeControl(IGrid grid)
        {
            BlaiseGrid measuredGrid = new BlaiseGrid(_context, grid, Helper.ColumnPool, Helper.RowPool, RenderState);
            var drawable = AndroidConverter.GetBackgroundDrawable(grid);
            if (drawable != null)
                measuredGrid.Background = drawable;

            Color gridLineColor = null;
            int gridLineWidth = 0;
            GridType gridType = GridType.None;
            // As with the panel, the out calls overwrite the initial values and their results are
            // not checked.
            if (grid is IHasGridLinesDefined)
            {
                ((IHasGridLinesDefined)grid).GridLineColorDefined(out gridLineColor);
                ((IHasGridLinesDefined)grid).GridLineWidthDefined(out gridLineWidth);
                ((IHasGridLinesDefined)grid).GridLinesDefined(out gridType);
                measuredGrid.GridLineColor = gridLineColor;
                measuredGrid.GridType = gridType;
                measuredGrid.GridLineWidth = gridLineWidth;
            }
            else if (grid is IHasGridLines)
            {
                measuredGrid.GridLineColor = ((IHasGridLines)grid).GridLineColor;
                measuredGrid.GridType = ((IHasGridLines)grid).GridLines;
                measuredGrid.GridLineWidth = ((IHasGridLines)grid).GridLineWidth;
            }
            return measuredGrid;
        }

        /// <summary>
        /// Builds the table control and registers it with the dependency controller.
        /// DepControllerAndroid must be set before any table is converted.
        /// </summary>
        private object CreateNativeControl(ITableControl tableControl)
        {
            var control = new TableControl(_context, tableControl, Helper.ColumnPool, Helper.RowPool, RenderState);
            // The dependency controller keeps one table control reference, so each new table
            // replaces the previous one.
            _depControllerAndroid.TableControl = control;
            var drawable = AndroidConverter.GetBackgroundDrawable(tableControl);
            if (drawable != null)
                control.Background = drawable;

            return control;
        }

        /// <summary>
        /// Table rows are BlaiseGrid views that also receive their parent ITableControl.
        /// </summary>
        private object CreateNativeControl(ITableRowControl tableRowControl, ITableControl tableControl)
        {
            var control = new BlaiseGrid(_context, tableRowControl, Helper.ColumnPool, Helper.RowPool, RenderState, tableControl);

            var drawable = AndroidConverter.GetBackgroundDrawable(tableRowControl);
            if (drawable != null)
                control.Background = drawable;

            return control;
        }

        /// <summary>
        /// The language selector is returned without any background or typeface being set here.
        /// </summary>
        private object CreateNativeControl(ILanguageSelector control)
        {
            return new BlaiseLanguageSelector(_context, control, RenderState.LayoutModelState);
        }

        /// <summary>
        /// Builds a line view from the stroke colour, style and width. The stroke width also fixes
        /// the line's thickness across its orientation, as set in the switch below.
        /// </summary>
        private object CreateNativeControl(ILine control)
        {
            var line = new BlaiseLine(_context, control);
            Color color = null;
            if (control.StrokeColorDefined(out color))
            {
                // The colour is cast to IColor before conversion, whereas the ellipse builder
                // calls ConvertColor on the Color directly.
                line.StrokeColor = ((IColor) color).ConvertColor();
            }

            LineStyle lineStyle = default(LineStyle);
            if (control.StrokeStyleDefined(out lineStyle))
            {
                line.StrokeStyle = lineStyle;
            }

            // Starts at 0, so an undefined stroke width still feeds a defined value into the
            // measured thickness below.
            int strokeWidth = 0;
            if (control.StrokeWidthDefined(out strokeWidth))
            {
                line.StrokeWidth = strokeWidth;
            }

            var drawable = AndroidConverter.GetBackgroundDrawable(control);
            line.Background = drawable;

         
            // A line's thickness on the cross axis is its stroke width in pixels. With no stroke
            // width defined it stays 0, so the line measures zero thick.
            switch (control.Orientation)
            {

                case Orientation.Horizontal:
                    // For example, a horizontal line with stroke width 3 measures 3 pixels high;
                    // its width is left to the element's other settings.
                    line.MeasuredControl.Height.UnitType = UnitType.Pixel;
                    line.MeasuredControl.Height.Value = strokeWidth;
                    break;
                case Orientation.Vertical:
                    line.MeasuredControl.Width.UnitType = UnitType.Pixel;
                    line.MeasuredControl.Width.Value = strokeWidth;
                    break;
            }

         

            return line;
        }

        /// <summary>
        /// Builds parallel tabs over Helper's pools and the render state, and assigns the
        /// background even when it is null.
        /// </summary>
        private object CreateNativeControl(IParallelTabs control)
        {
            var parallelTabs = new BlaiseParallelTabs(_context, control, Helper.ColumnPool, Helper.RowPool, RenderState);
            var drawable = AndroidConverter.GetBackgroundDrawable(control);
            parallelTabs.Background = drawable;

           
            return parallelTabs;
        }

        /// <summary>
        /// Builds the index control together with a case-insensitive map from item name to item
        /// text. A null or empty item list gives an empty map, not null.
        /// </summary>
        private object CreateNativeControl(IIndexControl control)
        {
            var items = GetRichTextItems(control);
            // Item names are matched without regard to case. A repeated name keeps the text of the
            // last item.
            var itemTexts=new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (items != null && items.Length > 0)
            {
                foreach (var item in items)
                {
                    // The indexer assignment replaces any earlier entry, so a duplicate name does
                    // not throw.
                    itemTexts[item.Name] =  GetText(item);
                }
            }

            var indexControl = new BlaiseIndexControl(_context, control, Helper.ColumnPool, Helper.RowPool, RenderState,itemTexts);
            var drawable = AndroidConverter.GetBackgroundDrawable(control);
            indexControl.Background = drawable;

            return indexControl;
        }
        /// <summary>
        /// Builds an actions button from the element's rich text and background. It also records
        /// whether an image brush makes the button carry media.
        /// </summary>
        private object CreateNativeControl(IButton button, ActionCollection actions)
        {
            BlaiseActionsButton control = new BlaiseActionsButton(_context,
                new ActionsEventHandler {Actions = actions}, button);
            control.SetRichText(button);
            var drawable = AndroidConverter.GetBackgroundDrawable(button);
            control.Background = drawable;
            // Only when no media is flagged yet, an image brush background marks the button as
            // having media. Any other brush clears the flag.
            if (control.MeasuredControl.HasMedia==false)
            {
                IBrush brush = null;
                if (button.BackgroundDefined(out brush))
                    control.MeasuredControl.HasMedia = brush is IImageBrush;
            }
            return control;
        }

        /// <summary>
        /// Image check box bound to a Category. The FieldPropertyCategory overload below builds the
        /// same view.
        /// </summary>
        private object CreateNativeControl(ICategoryCheckBox categoryCheckBox, Category category)
        {
            var checkBox = new BlaiseImageCategoryCheckBox(_context, category, categoryCheckBox);
            var drawable = AndroidConverter.GetBackgroundDrawable(categoryCheckBox);
            checkBox.Background = drawable;
            return checkBox;
        }

        private object CreateNativeControl(ICategoryCheckBox categoryCheckBox, FieldPropertyCategory category)
        {
            var checkBox = new BlaiseImageCategoryCheckBox(_context, category, categoryCheckBox);
            var drawable = AndroidConverter.GetBackgroundDrawable(categoryCheckBox);
            checkBox.Background = drawable;
            return checkBox;
        }


        /// <summary>
        /// Image radio button bound to a Category, mirrored by the FieldPropertyCategory overload
        /// below.
        /// </summary>
        private object CreateNativeControl(ICategoryRadioButton categoryRadioButton, Category category)
        {
            var radioButton = new BlaiseImageCategoryRadioButton(_context, category, categoryRadioButton);
            var drawable = AndroidConverter.GetBackgroundDrawable(categoryRadioButton);
            radioButton.Background = drawable;
            return radioButton;
        }

        private object CreateNativeControl(ICategoryRadioButton categoryRadioButton, FieldPropertyCategory category)
        {
            var radioButton = new BlaiseImageCategoryRadioButton(_context, category, categoryRadioButton);
            var drawable = AndroidConverter.GetBackgroundDrawable(categoryRadioButton);
            radioButton.Background = drawable;
            return radioButton;
        }


        /// <summary>
        /// Builds the classification text box with the element's system texts, background and font,
        /// and a key listener that limits typed input.
        /// </summary>
        private object CreateNativeControl(IClassificationControl classificationControl, DataField field)
        {

            // The system texts are set in the object initializer, right after construction and
            // before the background and typeface.
            var numberTextBox = new BlaiseClassificationTextBox(_context, field, classificationControl)
            {
                SystemTexts = classificationControl.SystemTexts
            };
            var drawable = AndroidConverter.GetBackgroundDrawable(classificationControl);
            numberTextBox.Background = drawable;

            numberTextBox.SetTypeface(classificationControl.Font, false);
            // The key listener accepts only the ten digits and the period, so classification codes
            // are typed without letters or other separators.
            numberTextBox.KeyListener = (IKeyListener) DigitsKeyListener.GetInstance("0123456789.");

            return numberTextBox;
        }

        /// <summary>
        /// Builds the number slider over the data value object and render state. The trailing false
        /// and null are fixed constructor arguments.
        /// </summary>
        private object CreateNativeControl(INumberSlider numberSlider, IDataValueObject dataValueObject)
        {
            var control = new BlaiseNumberSlider(_context, dataValueObject, numberSlider, RenderState, false, null);
            var drawable = AndroidConverter.GetBackgroundDrawable(numberSlider);
            control.Background = drawable;
            return control;
        }


        /// <summary>
        /// Builds the date text box. An element without an appearance interface always gets the
        /// box; with one, only the listed appearances do.
        /// </summary>
        private object CreateNativeControl(IDateControl dateControl, IDataValueObject dataObjectValue)
        {
            object control = null;
            BlaiseDateTextBox numberTextBox = null;
            // Every listed appearance builds the same date text box. An appearance value outside
            // the listed cases leaves both locals null, so null is returned and no typeface or
            // background is applied.
            if (dateControl is IHasDateControlAppearance)
            {
                switch (((IHasDateControlAppearance) dateControl).Appearance)
                {
                    case DateControlAppearance.Iso8601:
                    case DateControlAppearance.Long:
                        numberTextBox = new BlaiseDateTextBox(_context, dataObjectValue, dateControl,
                            RenderState.LayoutModelState);
                        control = numberTextBox;
                        break;
                    case DateControlAppearance.Short:
                        numberTextBox = new BlaiseDateTextBox(_context, dataObjectValue, dateControl,
                            RenderState.LayoutModelState);
                        control = numberTextBox;
                        break;
                    case DateControlAppearance.Medium:
                        numberTextBox = new BlaiseDateTextBox(_context, dataObjectValue, dateControl,
                            RenderState.LayoutModelState);
                        control = numberTextBox;
                        break;
                }
            }
            else
            {
                numberTextBox = new BlaiseDateTextBox(_context, dataObjectValue, dateControl,
                    RenderState.LayoutModelState);
                control = numberTextBox;
            }

            if (numberTextBox != null)
            {
                // Typeface, background and input type are applied only to a box that was actually
                // created.
                numberTextBox.SetTypeface(dateControl.Font, false);
                var drawable = AndroidConverter.GetBackgroundDrawable(dateControl);
                numberTextBox.Background = drawable;
                // Datetime input class without suggestions, so the keyboard offers date characters
                // and no autocomplete.
                numberTextBox.InputType = InputTypes.ClassDatetime | InputTypes.TextFlagNoSuggestions;
            }

            return control;
        }

        /// <summary>
        /// Builds the lookup control with the element's system texts. The background and typeface
        /// are taken from the element by the control's own methods.
        /// </summary>
        private object CreateNativeControl(ILookupControl lookupControl, DataField field)
        {
            var control = new BlaiseLookupControl(_context, field, lookupControl, lookupControl.SystemTexts);
            control.SetBackGround(lookupControl);
            control.SetTypeface(lookupControl);
            return control;
        }


        /// <summary>
        /// Creates the number text box on the UI thread and waits. Unlike the string box, it copies
        /// the element's properties with the factory's direction and sets no background drawable
        /// here.
        /// </summary>
        private object CreateNativeControl(INumberTextBox numberTextBox, IDataValueObject dataObjectValue)
        {
            //Warning: Making UI thread calls. Workaround for race condition,CreateNativeControl is called from a BackGroundCoder
            //which races with ProcessMultiColumnQualifiedSetCalculationsAndUpdateUI which is on the UI thread
            BlaiseTextBox control = null;
            RunOnUiThreadAndWait(() =>
            {
                // Assigned inside the lambda and read after the wait, so the caller receives the
                // instance created on the UI thread.
                control = new BlaiseTextBox(_context, dataObjectValue, numberTextBox, RenderState.LayoutModelState);
                // Properties are copied before the typeface is set.
                AndroidConverter.CopyProperties(numberTextBox, control.MeasuredControl, _isLeftToRight);
                control.SetTypeface(numberTextBox.Font, false);
            }
            );
            return control;
        }

        /// <summary>
        /// True if any corner is above zero. A null CornerRadius, or an element without corner
        /// radius, gives false.
        /// </summary>
        private static bool HasCornerRadius(IMeasuredControl control)
        {
            bool raduisFound = false;
            if (control.BaseControl is IHasCornerRadius)
            {
                CornerRadius radius = ((IHasCornerRadius)control.BaseControl).CornerRadius;
                // For example, radii 0,0,0,5 give true, while 0,0,0,0 give false.
                if (radius != null)
                    raduisFound = radius.TopLeft > 0 || radius.TopRight > 0 || radius.BottomLeft > 0 ||
                                  radius.BottomRight > 0;
            }
            return raduisFound;
        }

        /// <summary>
        /// Uniform means all four corners equal and greater than zero. All zeros is not uniform
        /// here.
        /// </summary>
        private static bool IsDefaultCornerRadius(CornerRadius radius)
        {
            // For example, 3,3,3,3 is uniform, while 3,3,3,2 and 0,0,0,0 are not.
            return radius.TopLeft > 0 && radius.TopLeft == radius.TopRight && radius.TopLeft == radius.BottomLeft &&
                   radius.TopLeft == radius.BottomRight;
        }

        /// <summary>
        /// True only for a non-null thickness whose four sides are equal; the checks Top==Right,
        /// Left==Bottom and Top==Bottom together force that.
        /// </summary>
        private static bool IsDefaultBorder(Thickness borderWidth)
        {
            // For example, Left 2, Top 2, Right 2, Bottom 2 gives true, while Left 1 with the
            // other three at 2 fails Left==Bottom.
            return borderWidth != null && borderWidth.Top == borderWidth.Right &&
                   borderWidth.Left == borderWidth.Bottom
                   && borderWidth.Top == borderWidth.Bottom;
        }

        /// <summary>
        /// Properties of the layout element (BaseControl) take precedence over properties of the
        /// measured control. A four-sided border counts only when all sides are equal, and then
        /// Left gives the width, e.g. 2,2,2,2 gives 2f. A single-value border width always counts.
        /// </summary>
        private static bool HasDefaultBorder(IMeasuredControl control, ref float borderWidth)
        {
            bool found = false;

            // The element's four-sided border is checked first. A match stops the search even if
            // the measured control also defines a border.
            if (control.BaseControl is IHasBorderWidth2)
            {
                found = IsDefaultBorder(((IHasBorderWidth2)control.BaseControl).BorderWidth);
                // An unequal border leaves borderWidth at its incoming value and returns false.
                if (found)
                    borderWidth = Convert.ToSingle(((IHasBorderWidth2)control.BaseControl).BorderWidth.Left);
            }
            else if (control.BaseControl is IHasBorderWidth)
            {
                // A single-value border is converted to float without checking its value, so 0
                // also counts as found.
                borderWidth = Convert.ToSingle(((IHasBorderWidth)control.BaseControl).BorderWidth);
                found = true;
            }
            else if (control is IHasBorderWidth2)
            {
                found = IsDefaultBorder(((IHasBorderWidth2)control).BorderWidth);
                if (found)
                    borderWidth = Convert.ToSingle(((IHasBorderWidth2)control).BorderWidth.Left);
            }
            else
            {
                if (control is IHasBorderWidth)
                {
                    borderWidth = Convert.ToSingle(((IHasBorderWidth)control).BorderWidth);
                    found = true;
                }
            }

            return found;
        }


        /// <summary>
        /// Builds the response radio button on the DataField and assigns the converted background.
        /// </summary>
        private object CreateNativeControl(IResponseControl responseControl, DataField dataVlueObject)
        {
            BlaiseResponseRadioButton control = new BlaiseResponseRadioButton(_context, dataVlueObject, responseControl);
            var drawable = AndroidConverter.GetBackgroundDrawable(responseControl);
            control.Background = drawable;
            return control;
        }

        /// <summary>
        /// Delegates to GetRichTextControl with hasActions false and no category.
        /// </summary>
        private object CreateNativeControl(ITextControl textControl)
        {
            // Plain text controls take no actions and no category, so they become labels or
            // rich-text grids.
            return GetRichTextControl(textControl, RenderState, _isLeftToRight, false, Helper.ColumnPool, Helper.RowPool);
        }


        /// <summary>
        /// Builds the time text box with the same appearance rules as the date box. A watermark,
        /// when the element has one, supplies the hint and the placeholder text, font and colour.
        /// </summary>
        private object CreateNativeControl(ITimeControl timeControl, IDataValueObject dataObjectValue)
        {
            object control = null;
            BlaiseTimeTextBox blaiseTimeTextBox = null;
            // As with dates, all listed appearances build the same time text box, and an unlisted
            // value returns null.
            if (timeControl is IHasTimeControlAppearance)
            {
                switch (((IHasTimeControlAppearance) timeControl).Appearance)
                {
                    case TimeControlAppearance.Iso8601:
                    case TimeControlAppearance.Long:
                        blaiseTimeTextBox = new BlaiseTimeTextBox(_context, dataObjectValue, timeControl,
                            RenderState.LayoutModelState);
                        control = blaiseTimeTextBox;
                        break;
                    case TimeControlAppearance.Short:
                        blaiseTimeTextBox = new BlaiseTimeTextBox(_context, dataObjectValue, timeControl,
                            RenderState.LayoutModelState);
                        control = blaiseTimeTextBox;
                        break;
                    case TimeControlAppearance.Medium:
                        blaiseTimeTextBox = new BlaiseTimeTextBox(_context, dataObjectValue, timeControl,
                            RenderState.LayoutModelState);
                        control = blaiseTimeTextBox;
                        break;
                }
            }
            else
            {
                blaiseTimeTextBox = new BlaiseTimeTextBox(_context, dataObjectValue, timeControl,
                    RenderState.LayoutModelState);
                control = blaiseTimeTextBox;
            }

            if (blaiseTimeTextBox != null)
            {
                var drawable = AndroidConverter.GetBackgroundDrawable(timeControl);
                blaiseTimeTextBox.Background = drawable;
                // Unlike the date box, the background is set before the typeface.
                blaiseTimeTextBox.SetTypeface(timeControl.Font, false);
                blaiseTimeTextBox.InputType = InputTypes.ClassDatetime | InputTypes.TextFlagNoSuggestions;

                // The watermark serves as the hint and the placeholder. Its font also supplies the
                // placeholder colour, so WatermarkFont must be non-null here.
                if (timeControl is IHasWatermark)
                {
                    blaiseTimeTextBox.Hint = ((IHasWatermark) timeControl).Watermark;
                    blaiseTimeTextBox.PlaceHolderText = blaiseTimeTextBox.Hint;
                    blaiseTimeTextBox.PlaceHolderFont = AndroidConverter.ConvertTypeface(((IHasWatermark) timeControl).WatermarkFont);
                    // The placeholder colour is taken from the watermark font's Color.
                    blaiseTimeTextBox.PlaceHolderTextColor = AndroidConverter.ConvertColor(((IHasWatermark) timeControl).WatermarkFont.Color);
                }
            }

            return control;
        }


        /// <summary>
        /// An error text for a single field becomes a label bound with the factory's direction; the
        /// data value object is not used in building it.
        /// </summary>
        private object CreateNativeControl(IErrorTextControl errorTextControl, IDataValueObject dataValueObject)
        {
            BlaiseLabel control = new BlaiseLabel(_context, errorTextControl);
            control.Bind(errorTextControl, _isLeftToRight);
            return control;
        }

        /// <summary>
        /// Builds the category button with its rich text, optional gravity from the alignment, and
        /// the converted background.
        /// </summary>
        private object CreateNativeControl(ICategoryButton categoryButton, Category category)
        {
            BlaiseCategoryButton control = new BlaiseCategoryButton(_context, category, categoryButton);
            control.SetRichText(categoryButton);

            // Gravity is set only for an explicit alignment; otherwise the control keeps its
            // default gravity. Left, Center and Right map one-to-one to gravity flags.
            if (categoryButton.GetHorizontalTextAlignment().HasValue)
            {
                // The alignment getter is called again here after the HasValue check; any value
                // other than Left, Center or Right leaves the gravity unchanged.
                switch (categoryButton.GetHorizontalTextAlignment().Value)
                {
                    case HorizontalAlignment.Left:
                        control.Gravity = GravityFlags.Left;
                        break;
                    case HorizontalAlignment.Center:
                        control.Gravity = GravityFlags.Center;
                        break;
                    case HorizontalAlignment.Right:
                        control.Gravity = GravityFlags.Right;
                        break;
                }
            }
            var drawable = AndroidConverter.GetBackgroundDrawable(categoryButton);
            control.Background = drawable;
            return control;
        }

        /// <summary>
        /// Same construction as the Category overload, bound to a FieldPropertyCategory.
        /// </summary>
        private object CreateNativeControl(ICategoryButton categoryButton, FieldPropertyCategory category)
        {
            BlaiseCategoryButton control = new BlaiseCategoryButton(_context, category, categoryButton);
            control.SetRichText(categoryButton);

            // Same alignment mapping as the category button bound to a Category.
            if (categoryButton.GetHorizontalTextAlignment().HasValue)
            {
                switch (categoryButton.GetHorizontalTextAlignment().Value)
                {
                    case HorizontalAlignment.Left:
                        control.Gravity = GravityFlags.Left;
                        break;
                    case HorizontalAlignment.Center:
                        control.Gravity = GravityFlags.Center;
                        break;
                    case HorizontalAlignment.Right:
                        control.Gravity = GravityFlags.Right;
                        break;
                }
            }
            var drawable = AndroidConverter.GetBackgroundDrawable(categoryButton);
            control.Background = drawable;
            return control;
        }

        /// <summary>
        /// Builds the special answer button with the same rich text, gravity and background steps
        /// as the category buttons.
        /// </summary>
        private object CreateNativeControl(ISpecialAnswerButton specialAnswerButton, SpecialAnswer specialAnswer)
        {
            BlaiseSpecialAnswerButton control = new BlaiseSpecialAnswerButton(_context, specialAnswer,specialAnswerButton);
            control.SetRichText(specialAnswerButton);

            // Same alignment mapping as the category buttons.
            if (specialAnswerButton.GetHorizontalTextAlignment().HasValue)
            {
                switch (specialAnswerButton.GetHorizontalTextAlignment().Value)
                {
                    case HorizontalAlignment.Left:
                        control.Gravity = GravityFlags.Left;
                        break;
                    case HorizontalAlignment.Center:
                        control.Gravity = GravityFlags.Center;
                        break;
                    case HorizontalAlignment.Right:
                        control.Gravity = GravityFlags.Right;
                        break;
                }
            }
            var drawable = AndroidConverter.GetBackgroundDrawable(specialAnswerButton);
            control.Background = drawable;
            return control;
        }

        /// <summary>
        /// Builds a button whose single action suppresses the signal for the element's check name.
        /// The handler is passed at construction and assigned to OnActionHandler again.
        /// </summary>
        private object CreateNativeControl(ISuppressButton suppressButton, DataField field)
        {
            ActionsEventHandler eventHanderler = new ActionsEventHandler();
            SuppressSignalAction action = new SuppressSignalAction();
            // The action carries the check name, so only the signal for that check is suppressed.
            action.CheckName.SetValue(suppressButton.CheckName);
            ActionCollection actions = new ActionCollection();
            actions.Add(action);
            eventHanderler.Actions = actions;

            var button = new BlaiseActionsButton(_context, eventHanderler, suppressButton);
            button.SetRichText(suppressButton);
            button.OnActionHandler = eventHanderler;
            return button;
        }

        /// <summary>
        /// Each filter value is mapped to the ErrorKind with the same enum name. Enum.Parse throws
        /// if ErrorKind has no member of that name. A null source, a null filter array or an empty
        /// one all return null rather than an empty list.
        /// </summary>
        private static List<ErrorKind> GetFilter(IRouteItemsErrorText source)
        {
            List<ErrorKind> result = null;
            if (source != null)
            {
                if (source.ErrorKindFilter != null)
                {
                    if (source.ErrorKindFilter.Length > 0)
                    {
                        result = new List<ErrorKind>();
                        foreach (ErrorKindFilter filter in source.ErrorKindFilter)
                        {
                            // Converts by name: the ErrorKindFilter member's name is looked up and
                            // parsed as ErrorKind. For example, a filter of two entries yields a
                            // two-element list in the same order.
                            result.Add(
                                (ErrorKind)
                                    Enum.Parse(typeof (ErrorKind),
                                        Enum.GetName(typeof (ErrorKindFilter), filter))
                                );
                        }
                    }
                }
            }
            return result;
        }

        protected override object NativeControl(IAudioControl audioControl, IHasGridLinesDefined parentGrid)
        {
            // Audio elements get no native control; callers receive null.
            return null;
        }

        /// <summary>
        /// The video control is built from the element alone, with no background or typeface set
        /// here.
        /// </summary>
        protected override object NativeControl(IVideoControl videoControl, IHasGridLinesDefined parentGrid)
        {
            return new BlaiseVideoControl(_context, videoControl);
        }

        /// <summary>
        /// The FieldProperty reaches the date builder as its data value object, so the control
        /// matches the DataField variant.
        /// </summary>
        protected override object NativeControl(IDateControl dateControl, FieldProperty fieldProperty,
            IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(dateControl, fieldProperty);
        }

        /// <summary>
        /// Creates the enumeration text box on the UI thread and waits. It applies the watermark,
        /// the font, and the converted background unless that background is a transparent solid
        /// brush, adds a grey stroke and rounded corners for gradient drawables, and shows the
        /// cursor.
        /// </summary>
        private object CreateNativeControl(IEnumerationTextBox enumerationTextBox, IDataValueObject dataValueObject)
        {
            //Warning: Making UI thread calls. Workaround for race condition,CreateNativeControl is called from a BackGroundCoder
            //which races with ProcessMultiColumnQualifiedSetCalculationsAndUpdateUI which is on the UI thread
            object controlView = null;
            RunOnUiThreadAndWait(() =>
            {
                var textView = new BlaiseEnumerationTextBox(_context, dataValueObject, enumerationTextBox);
                bool useDefaultBackground = true;
                // The watermark is applied before the typeface, so SetTypeface runs on a view that
                // already has its placeholder settings.
                if (enumerationTextBox is IHasWatermark)
                {
                    textView.Hint = ((IHasWatermark) enumerationTextBox).Watermark;
                    textView.PlaceHolderText = textView.Hint;

                    textView.PlaceHolderFont =
                        AndroidConverter.ConvertTypeface(((IHasWatermark) enumerationTextBox).WatermarkFont);
                    textView.PlaceHolderTextColor =
                        AndroidConverter.ConvertColor(((IHasWatermark) enumerationTextBox).WatermarkFont.Color);
                }
                textView.SetTypeface(enumerationTextBox.Font, false);
                IBrush brush = null;
                if (enumerationTextBox.BackgroundDefined(out brush) && brush is ISolidColorBrush &&
                    AndroidConverter.IsTransparent(brush as ISolidColorBrush))
                {
                    useDefaultBackground = false;
                }       
                if (useDefaultBackground)
                {
                    var drawable = AndroidConverter.GetBackgroundDrawable(enumerationTextBox);
                    // Only a GradientDrawable gets the 1-pixel gray stroke and 4.0 corner radius;
                    // other drawable types are set unchanged.
                    if (drawable is GradientDrawable)
                    {
                        (drawable as GradientDrawable).SetStroke(1, Android.Graphics.Color.Gray);
                        (drawable as GradientDrawable).SetCornerRadius(4.0f);
                    }
                    // The drawable is assigned even when it is null, once the transparent case has
                    // been ruled out.
                    textView.Background = drawable;

                }
                controlView = textView;
                textView.SetCursorVisible(true);
            }
            );
            return controlView;
        }

        /// <summary>
        /// The FieldProperty variants from here on forward to the same builders as their DataField
        /// counterparts, with the field property passed as the data value object.
        /// </summary>
        protected override object NativeControl(IEnumerationTextBox enumerationTextBox, FieldProperty fieldProperty,
            IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(enumerationTextBox, fieldProperty);
        }

        protected override object NativeControl(INumberTextBox numberTextBox, FieldProperty fieldProperty,
            IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(numberTextBox, fieldProperty);
        }

        protected override object NativeControl(ISetTextBox setTextBox, FieldProperty fieldProperty,
            IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(setTextBox, fieldProperty);
        }

        protected override object NativeControl(IStringTextBox stringTextBox, FieldProperty fieldProperty,
            IHasGridLinesDefined parentGrid)
        {           
            return CreateNativeControl(stringTextBox, fieldProperty);
        }

        protected override object NativeControl(ITimeControl timeControl, FieldProperty fieldProperty,
            IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(timeControl, fieldProperty);
        }

        /// <summary>
        /// FieldPropertyCategory selects the dedicated check box overload rather than the Category
        /// one.
        /// </summary>
        protected override object NativeControl(ICategoryCheckBox categoryCheckBox, FieldPropertyCategory category,
            IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(categoryCheckBox, category);
        }

        protected override object NativeControl(ICategoryRadioButton categoryRadioButton, FieldPropertyCategory category,
            IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(categoryRadioButton, category);
        }

        protected override object NativeControl(ICategoryButton categoryButton, FieldPropertyCategory category,
            IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(categoryButton, category);
        }

        protected override object NativeControl(IDropDownList dropdownlist, FieldProperty fieldProperty,
            IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(dropdownlist, fieldProperty);
        }

        protected override object NativeControl(INumberSlider numberSlider, FieldProperty fieldProperty,
            IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(numberSlider, fieldProperty);
        }

        protected override object NativeControl(IErrorTextControl errorTextControl, FieldProperty field,
            IHasGridLinesDefined parentGrid)
        {
            return CreateNativeControl(errorTextControl, field);
        }

        /// <summary>
        /// Forwards to the table builder, which also registers the table with the dependency
        /// controller.
        /// </summary>
        protected override object NativeControl(ITableControl tableControl)
        {
            return CreateNativeControl(tableControl);
        }

        /// <summary>
        /// The row builder receives the parent table so the row's grid is tied to it.
        /// </summary>
        protected override object NativeControl(ITableRowControl tableRowControl, ITableControl tableControl)
        {
            return CreateNativeControl(tableRowControl, tableControl);
        }

        /// <summary>
        /// Involved-fields elements produce no control on this platform and return null, as do the
        /// group and page variants below.
        /// </summary>
        protected override object NativeControl(IInvolvedFieldsControl involvedFieldsControl, DataField field,
            IHasGridLinesDefined parentGrid)
        {
            return null;
        }

        protected override object NativeControl(IGroupInvolvedFieldsControl involvedFieldsControl, Group group,
            IHasGridLinesDefined parentGrid)
        {
            return null;
        }

        protected override object NativeControl(IPageInvolvedFieldsControl involvedFieldsControl, Page page,
            IHasGridLinesDefined parentGrid)
        {
            return null;
        }
    }

}
