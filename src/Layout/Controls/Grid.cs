#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

#endregion

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Container that arranges child controls in rows and columns and adds a border and optional
    /// grid lines. The row and column lists may be empty, but the counts it reports are never below
    /// 1.
    /// </summary>
    public class Grid : ControlContainer
    {
        #region contants

        internal const string ColumnsName = "Columns";
        internal const string RowsName = "Rows";
        internal const string BorderColorName = "BorderColor";
        internal const string BorderWidthName = "BorderWidth";
        internal const string GridLinesName = "GridLines";
        internal const string GridLineColorName = "GridLineColor";
        internal const string GridLineWidthName = "GridLineWidth";

        #endregion

        #region private data

        // contains the children of a grid. 
        private BaseControlCollection _children;

        #endregion
        
        #region constructors

        ///<summary>
        /// Default constructor - creates an instance of a grid.
        /// </summary>
        public Grid() : base()
        {
            // Children are kept in a collection that rejects table rows, and setting Parent to
            // this grid ties each child to it.
            _children = new BaseControlCollection(true, ControlRestrictionMode.NoTableRows);
            _children.Parent = this;
        }
        #endregion

        #region overrides

        /// <summary>
        /// This method overrides the basic properties which are present in the generic Grid class. Direct subclasses of the 
        /// Grid class can override this method to change the behaviour of the properties in the subclass. 
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();

            // Rows and columns are structure, not styling, so they cannot be styled, parameterised
            // or given conditional values.
            AddProperty(ColumnsName, new CloneablePropertiesObjectListProperty<Column>() { IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false });
            AddProperty(RowsName, new CloneablePropertiesObjectListProperty<Row>() { IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false });
         
            // The border and grid lines default to black with zero width and no grid lines, so a
            // new grid shows no lines until these are changed.
            AddProperty(BorderColorName, new Property<Color>(Layout.Types.Colors.Black));
            AddProperty(BorderWidthName, new Property<Thickness>(new Thickness()));
            AddProperty(GridLinesName, new Property<GridType>(GridType.None)); 
            AddProperty(GridLineColorName, new Property<Color>(Layout.Types.Colors.Black));
            AddProperty(GridLineWidthName, new Property<Cardinal>(new Cardinal(0)));
        }

        /// <summary>
        /// copies data from this to the target 
        /// </summary>
        /// <param name="target"></param>
        /// <param name="insideTemplate">indicates whether the copy is within a template</param>
        public override void CopyTo(BaseControl target, bool insideTemplate = false)
        {
            base.CopyTo(target, insideTemplate);

            // The target is expected to be a Grid. Any other type makes g null, and the next line
            // then throws.
            Grid g = target as Grid;

            // Setting the counts resizes the target's lists by adding or removing entries from the
            // end. Because ColumnCount never reports less than 1, a source with no columns still
            // gives the target one column.
            g.RowCount = RowCount;
            g.ColumnCount = ColumnCount;

            // Children are copied only after the rows and columns have been set on the target.
            Children.CopyTo(g.Children, insideTemplate);
        }

        /// <summary>
        /// Swaps a placeholder child for a new control in the same slot, or removes the placeholder
        /// when newChild is null. A placeholder that is not a child is ignored.
        /// </summary>
        public override void Replace(BaseControl placeholder, BaseControl newChild)
        {
            int index = Children.IndexOf(placeholder);
            if (index >= 0)
            {
                if (newChild != null)
                {
                    // The new control takes over the placeholder's row and column indexes so it
                    // lands in the same cell. The second argument passed to CopyTo is the same one
                    // CopyTo uses for copies inside a template.
                    placeholder.RowIndex.CopyTo(newChild.RowIndex, true);
                    placeholder.ColumnIndex.CopyTo(newChild.ColumnIndex, true);
                    Children[index] = newChild;
                }
                else
                {
                    Children.RemoveAt(index); 
                }
            }
        }
        /// <summary>
        /// Returns the children of this base control.
        /// </summary>
        /// <returns>
        /// The children of this base control.
        /// </returns>
        /// <remarks>
        /// If this control cannot have any children, the method must return an empty collection.
        /// </remarks>
        public override IEnumerable<BaseControl> GetChildren() 
        {
            return Children;
        }

        public override int GetColumnCount()
        {
            return this.ColumnCount;
        }

        public override int GetRowCount()
        {
            return this.RowCount;
        }
        

        /// <summary>
        /// Grids get a non-styleable font definition by default.
        /// </summary>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false); 
        }

        #endregion

        #region shared methods

        /// <summary>
        /// Grows or shrinks the list to count, adding new columns or removing them from the end, so
        /// existing columns keep their settings. A count of zero or less clears the list. For
        /// example, 4 columns set to 2 keeps the first two, and a count of -1 leaves the list
        /// empty.
        /// </summary>
        internal static void SetColumnCount(IList<Column> list, int count)
        {
            if (count > list.Count)
            {
                while (list.Count < count) list.Add(new Column());
            }
            else if(count > 0)
            {
                while (count < list.Count) list.RemoveAt(list.Count - 1);
            }
            else
            {
                list.Clear();
            }
        }

        /// <summary>
        /// Same resizing rule as SetColumnCount, applied to rows.
        /// </summary>
        internal static void SetRowCount(IList<Row> list, int count)
        {
            if (count > list.Count)
            {
                while (list.Count < count) list.Add(new Row());
            }
            else if (count > 0)
            {
                while (count < list.Count) list.RemoveAt(list.Count - 1);
            }
            else
            {
                list.Clear();
            }
        }

        #endregion

        #region properties

        [XmlAttribute("ColumnCount")]
        public int ColumnCount
        {
            // An empty list still reports one column, because a grid always has at least one cell.
            get { return Math.Max(1, Columns.TypedValue.Count); }
            set { SetColumnCount(Columns.TypedValue, value); }
        }
        public bool ShouldSerializeColumnCount()
        {
            // The count alone is written only when the column list itself will not be serialized,
            // since that list already carries the count. A count of 1 is never written, because 1
            // is what an empty list reports.
            return ColumnCount > 1 && !ShouldSerializeColumnsProperty();
        }

        [XmlAttribute("RowCount")]
        public int RowCount
        {
            get { return Math.Max(1, Rows.TypedValue.Count); }
            set { SetRowCount(Rows.TypedValue, value);}
        }
        public bool ShouldSerializeRowCount()
        {
            // Same rule as for ColumnCount: the count is written only when it is above 1 and the
            // row list is not serialized.
            return RowCount > 1 && !ShouldSerializeRowsProperty();
        }


        /// <summary>
        /// This property indicates the columns which will subdivide this grid.
        /// </summary>
        /// <remarks>
        /// This property can be really used at runtime only. 
        /// In any other scenario, the getter returns exactly the same value as the ColumnsProperty property. In those 
        /// other scenario (non runtime), the recommended use is to refer to the ColumnsProperty property. 
        /// </remarks>
        [Description("The collection of columns that subdivide this grid")]
        [SizeProperty]
        [DisallowInExpression]
        public CloneablePropertiesObjectListProperty<Layout.Controls.Column> Columns
        {
            get { return GetProperty(ColumnsName, true) as CloneablePropertiesObjectListProperty<Layout.Controls.Column>;}
        }

        /// <summary>
        /// This property is used for serializationand can be used to store and retrieve a binding of the columns which 
        /// will subdivide this grid.
        /// </summary>
        [XmlArray(ElementName = ColumnsName), XmlArrayItem("Column", typeof(Layout.Controls.Column))]
        public CloneablePropertiesObjectList<Column> ColumnsProperty
        {
            get
            {
                return Columns.TypedValue;
            }
            set
            {
                Columns.SetTypedExplicit(value);
            }
        }
        
        public bool ShouldSerializeColumnsProperty()
        {
            return ShouldColumnsBeSerialized(Columns.TypedValue); 
        }
        
        /// <summary>
        /// The list is worth writing only if some column has a width other than size-to-contents or
        /// one driven by a condition or expression. Columns with plain default widths are rebuilt
        /// from ColumnCount alone.
        /// </summary>
        internal static bool ShouldColumnsBeSerialized(IEnumerable<Layout.Controls.Column> list)
        {
            foreach(Layout.Controls.Column column in list)
            {
                if (column.Width.UseConditionalValue || column.Width.UseExpression ||  column.Width.TypedValue.UnitType != GridUnitType.SizeToContents)
                    return true; 
            }
            return false; 
        }

        /// <summary>
        /// Returns a reference to the collection of column definitions. If there is not yet a column 
        /// definition in the collection, then a default column definition is created and returned in the 
        /// collection.
        /// </summary>
        /// <returns>
        /// A reference to the collection of column definitions.
        /// </returns>
        /// <remarks>
        /// This property can be really used at runtime only. 
        /// </remarks>
        public IList<Column> GetColumns()
        {
            // Setting the count to itself fills an empty list with the one column that ColumnCount
            // reports, so callers never get an empty list back.
            if (ColumnsProperty.Count == 0)
            {
                // if there are no columns, create a default column 
                this.ColumnCount = this.ColumnCount;
            }
            return ColumnsProperty;
        }

        /// <summary>
        /// Returns the column definition object at the index. If the index is smaller than 0 or greater-equal
        /// the count of columns, null is returned. 
        /// </summary>
        /// <param name="index">index of the column definition</param>
        /// <returns>column definition or null </returns>
        /// <remarks>
        /// This property can be really used at runtime only. 
        /// </remarks>
        public Column GetColumn(int index)
        {
            // Because ColumnCount is at least 1, index 0 is always valid. The self-assignment that
            // follows creates the backing column if the list is empty, so the indexer below cannot
            // go out of range.
            if (index >= 0 && index < ColumnCount)
            {
                // if there are no columns, create a default column 
                this.ColumnCount = this.ColumnCount;

                return ColumnsProperty[index];
            }
            return null;
        }


        /// <summary>
        /// This property indicates the rows which will subdivide this grid.
        /// </summary>
        [Description("The collection of columns that subdivide this grid")]
        [DisallowInExpression]
        [SizeProperty]
        public CloneablePropertiesObjectListProperty<Row> Rows
        {
            get { return GetProperty(RowsName, true) as CloneablePropertiesObjectListProperty<Row>; }
        }

        /// <summary>
        /// This property is used for serializationand can be used to store and retrieve a binding of the rows which 
        /// will subdivide this grid.
        /// </summary>
        [XmlArray(ElementName = RowsName), XmlArrayItem("Row", typeof(Layout.Controls.Row))]
        public CloneablePropertiesObjectList<Row> RowsProperty
        {
            get
            {
                return Rows.TypedValue;
            }
            set
            {
                Rows.SetTypedExplicit(value);
            }
        }
        public bool ShouldSerializeRowsProperty()
        {
            return ShouldRowsBeSerialized(Rows.TypedValue); 
        }

        /// <summary>
        /// Rows follow the same rule as columns: a list of rows that all size to their contents is
        /// not serialized.
        /// </summary>
        internal static bool ShouldRowsBeSerialized(IEnumerable<Layout.Controls.Row> list)
        {
            foreach (Layout.Controls.Row row in list)
            {
                if (row.Height.UseConditionalValue || row.Height.UseExpression || row.Height.TypedValue.UnitType != GridUnitType.SizeToContents)
                    return true; 
            }
            return false; 
        }

        /// <summary>
        /// Returns a reference to the collection of row definitions. If there is not yet a row 
        /// definition in the collection, then a default row definition is created and returned in the 
        /// collection.
        /// </summary>
        /// <returns>
        /// A reference to the collection of row definitions.
        /// </returns>
        /// <remarks>
        /// This property can be really used at runtime only. 
        /// </remarks>
        public IList<Row> GetRows()
        {
            // An empty row list is filled with one default row before it is returned, in the same
            // way as GetColumns.
            if (RowsProperty.Count  == 0)
            {
                // if there are no rows, create a default row 
                this.RowCount = this.RowCount;
            }
            return RowsProperty;
        }

        /// <summary>
        /// Returns the row definition object at the index. If the index is smaller than 0 or greater-equal
        /// the count of rows, null is returned. 
        /// </summary>
        /// <param name="index">index of the row definition</param>
        /// <returns>row definition or null </returns>
        /// <remarks>
        /// This property can be really used at runtime only. 
        /// </remarks>
        public Row GetRow(int index)
        {
            // Index 0 is always valid, and the self-assignment that follows creates the row first
            // when the list is empty.
            if (index >= 0 && index < RowCount)
            {
                // if there are no rows, create a default row 
                this.RowCount = this.RowCount;

                return RowsProperty[index];
            }
            return null;

        }

        /// <summary>
        /// the children of this Element
        /// </summary>
        [XmlArrayItem(typeof(FieldColumnHeaderArea))]
        [XmlArrayItem(typeof(PageInvolvedFieldsControl))]
        [XmlArrayItem(typeof(GroupInvolvedFieldsControl))]
        [XmlArrayItem(typeof(InvolvedFieldsControl))]
        [XmlArrayItem(typeof(TableRowControl))]
        [XmlArrayItem(typeof(TableControl))]
        [XmlArrayItem(typeof(FieldPropertiesAnswerListArea))]
        [XmlArrayItem(typeof(PageSuppressButton))]
        [XmlArrayItem(typeof(GroupSuppressButton))]
        [XmlArrayItem(typeof(PageErrorText))]
        [XmlArrayItem(typeof(GroupErrorText))]
        [XmlArrayItem(typeof(IndexItemsArea))]
        [XmlArrayItem(typeof(IndexArea))]
        [XmlArrayItem(typeof(IndexItemButton))]
        [XmlArrayItem("UnknownControl", typeof(Layout.Controls.BaseControl))]
        [XmlArrayItem(typeof(CategoryRadioButton))]
        [XmlArrayItem(typeof(Button))]
        [XmlArrayItem(typeof(CategoryCheckBox))]
        [XmlArrayItem(typeof(ColumnHeadersArea))]
        [XmlArrayItem(typeof(AnswerListColumnHeaderArea))]
        [XmlArrayItem(typeof(AnswerListArea))]
        [XmlArrayItem(typeof(ClassificationControl))]
        [XmlArrayItem(typeof(CategoryButton))]
        [XmlArrayItem(typeof(DatamodelText))]
        [XmlArrayItem(typeof(DataValueArea))]
        [XmlArrayItem(typeof(DateControl))]
        [XmlArrayItem(typeof(DropDownList))]
        [XmlArrayItem(typeof(Ellipse))]
        [XmlArrayItem(typeof(ErrorText))]
        [XmlArrayItem(typeof(CategoryText))]
        [XmlArrayItem(typeof(FieldArea))]
        [XmlArrayItem(typeof(ParallelsArea))]
        [XmlArrayItem(typeof(CategoryArea))]
        [XmlArrayItem(typeof(CategoryColumnHeaderArea))]
        [XmlArrayItem(typeof(ParallelButton))]
        [XmlArrayItem(typeof(FieldPropertiesArea))]
        [XmlArrayItem(typeof(LanguageButton))]
        [XmlArrayItem(typeof(SpecialAnswersArea))]
        [XmlArrayItem(typeof(RowHeadersArea))]
        [XmlArrayItem(typeof(TableRowsArea))]
        [XmlArrayItem(typeof(TableCellsArea))]
        [XmlArrayItem(typeof(ResponseValueArea))]
        [XmlArrayItem(typeof(ResponseRadioButton))]
        [XmlArrayItem(typeof(Rectangle))]
        [XmlArrayItem(typeof(ParallelTabs))]
        [XmlArrayItem(typeof(Panel))]
        [XmlArrayItem(typeof(PageIndex))]
        [XmlArrayItem(typeof(NumberTextBox))]
        [XmlArrayItem(typeof(LookupControl))]
        [XmlArrayItem(typeof(LanguageSelector))]
        [XmlArrayItem(typeof(Line))]
        [XmlArrayItem(typeof(Label))]
        [XmlArrayItem(typeof(InputControl))]
        [XmlArrayItem(typeof(VideoControl))]
        [XmlArrayItem(typeof(AudioControl))]
        [XmlArrayItem(typeof(ImageControl))]
        [XmlArrayItem(typeof(Hyperlink))]
        [XmlArrayItem(typeof(GroupText))]
        [XmlArrayItem(typeof(Grid))]
        [XmlArrayItem(typeof(FieldText))]
        [XmlArrayItem(typeof(SpecialAnswerCheckBox))]
        [XmlArrayItem(typeof(LanguagesArea))]
        [XmlArrayItem(typeof(ContentArea))]
        [XmlArrayItem(typeof(SpecialAnswerText))]
        [XmlArrayItem(typeof(RouteItemsArea))]
        [XmlArrayItem(typeof(RuntimeGrid))]
        [XmlArrayItem(typeof(RuntimeChoice))]
        [XmlArrayItem(typeof(TimeControl))]
        [XmlArrayItem(typeof(SuppressButton))]
        [XmlArrayItem(typeof(SystemErrorText))]
        [XmlArrayItem(typeof(SpecialAnswerButton))]
        [XmlArrayItem(typeof(SpecialAnswerRadioButton))]
        [XmlArrayItem(typeof(RowCellsArea))]
        [XmlArrayItem(typeof(EnumerationTextBox))]
        [XmlArrayItem(typeof(SetTextBox))]
        [XmlArrayItem(typeof(LookupTextBox))]
        [XmlArrayItem(typeof(NumberSlider))]
        [XmlArrayItem(typeof(IndexControl))]
        [XmlArrayItem(typeof(StringTextBox))]
        public BaseControlCollection Children
        {
            get { return _children; }
        }
        /// <summary>
        /// The Children element is omitted entirely when the grid has no children.
        /// </summary>
        public bool ShouldSerializeChildren()
        {
            return Children.Count > 0;
        }

        /// <summary>
        /// the kind of this control
        /// </summary>
        public override ControlKind Kind
        {
            get { return ControlKind.Grid; }
        }

        /// <summary>
        /// Specifies the border color of the grid.
        /// </summary>
        [Description("The border color of the grid")]
        [DisallowInExpression]
        public Property<Layout.Types.Color> BorderColor
        {
            get { return GetProperty(BorderColorName, true) as Property<Layout.Types.Color>; }
        }

        [XmlAttribute(AttributeName = BorderColorName)]
        public string BorderColorProperty
        {
            get { return BorderColor.ToString(); }
            set { BorderColor.SetValue(value); }
        }

        public bool ShouldSerializeBorderColorProperty()
        {
            return !BorderColor.HasDefaultValue;
        }

        /// <summary>
        /// Specifies the thicknesses of the left, top, right, and bottom borders of the grid. 
        /// to  specify a thickness for each border... 
        /// <Blaise.Constants.Layout.GridInstrument id="1" BorderWidth="<left>,<top>,<right>,<bottom>" />
        /// or one Width may be applied to all of the borders:
        /// <Blaise.Constants.Layout.GridInstrument id="1" BorderWidth="<Width>" />
        ///
        /// </summary>
        [Description("Specifies the thicknesses of the left, top, right, and bottom borders of the grid")]
        public Property<Thickness> BorderWidth
        {
            get { return GetProperty(BorderWidthName, true) as Property<Thickness>; }
        }

        [XmlAttribute(AttributeName = BorderWidthName)]
        public string BorderWidthProperty
        {
            get { return BorderWidth.ToString(); }
            set { BorderWidth.SetValue(value); }
        }

        public bool ShouldSerializeBorderWidthProperty()
        {
            return !BorderWidth.HasDefaultValue;
        }
        
        /// <summary>
        /// Sets the same width on all four sides and marks it as an explicit value.
        /// </summary>
        public void SetBorderWidth(int width)
        {
            BorderWidth.SetTypedExplicit(new Thickness(width));
        }

        /// <summary>
        /// Specifies the color of the grid lines
        /// </summary>
        [Description("The color of the grid lines")]
        [DisallowInExpression]
        public Property<Layout.Types.Color> GridLineColor
        {
            get { return GetProperty(GridLineColorName, true) as Property<Layout.Types.Color>; }
        }

        [XmlAttribute(AttributeName = GridLineColorName)]
        public string GridLineColorProperty
        {
            get { return GridLineColor.ToString(); }
            set { GridLineColor.SetValue(value); }
        }

        public bool ShouldSerializeGridLineColorProperty()
        {
            return !GridLineColor.HasDefaultValue;
        }

        /// <summary>
        /// A value that indicates the thickness of the grid lines. 
        /// </summary>
        [SizeProperty]
        [Description("A value that indicates the thickness of the grid lines")]
        public Property<Cardinal> GridLineWidth
        {
            get { return GetProperty(GridLineWidthName, true) as Property<Cardinal>; }
        }

        [XmlAttribute(AttributeName = GridLineWidthName)]
        public string GridLineWidthProperty
        {
            get { return GridLineWidth.ToString(); }
            set { GridLineWidth.SetValue(value); }
        }

        public bool ShouldSerializeGridLineWidthProperty()
        {
            // Unlike the other attributes, this check tests the actual width rather than
            // HasDefaultValue. A width that is a condition or expression is always written, and a
            // plain width is written only when it is non-zero.
            return
                GridLineWidth.UseConditionalValue ||
                GridLineWidth.UseExpression ||
                this.GetGridLineWidth().Value != 0;
        }

        /// <summary>
        /// Convenience method to get the GridLineWidth (which is a cardinal) in a type-safe way.
        /// </summary>
        /// <returns>
        /// The value of the GridLineWidth as a Cardinal type.
        /// </returns>
        public Cardinal GetGridLineWidth()
        {
            return GridLineWidth.TypedValue;
        }

        /// <summary>
        /// Is the value of the GridLineWidth read-only
        /// </summary>
        public virtual bool IsGridLineWidthReadOnly()
        {
            return false;
        }

        /// <summary>
        /// This value determines whether or not GridLines should appear on one or two sides of the viewing area.
        /// </summary>
        /// <remarks>
        /// <list type="table">
        /// <listheader>
        /// <term>
        /// Value
        /// </term>
        /// <description>
        /// Description
        /// </description>
        /// </listheader>
        /// <item>
        /// <term>
        /// <Blaise.Constants.Layout.GridInstrument GridLines="None" />
        /// </term>
        /// <description>
        /// The GridLines are not visible.
        /// </description>
        /// </item>
        /// <item>
        /// <term>
        /// <Blaise.Constants.Layout.GridInstrument GridLines="Horizontal" />
        /// </term>
        /// <description>
        /// There is a line at the top of each row, as well as at the bottom of the last row.
        /// </description>
        /// </item>
        /// <item>
        /// <term>
        /// <Blaise.Constants.Layout.GridInstrument GridLines="Vertical" />
        /// </term>
        /// <description>
        /// There is a line at the left side of each column, as well as at the right side of the last column.
        /// </description>
        /// </item>
        /// <item>
        /// <term>
        /// <Blaise.Constants.Layout.GridInstrument GridLines="Both" />
        /// </term>
        /// <description>
        /// There are lines above, below, to the left, and to the right of each grid position.
        /// </description>
        /// </item>
        /// </list>
        /// </remarks>
        [Description("This value determines whether or not GridLines should appear on one or two sides of the viewing area")]
        public Property<GridType> GridLines
        {
            get { return GetProperty(GridLinesName, true) as Property<GridType>; }
        }

        [XmlAttribute(AttributeName = GridLinesName)]
        public string GridLinesProperty
        {
            get { return GridLines.ToString(); }
            set { GridLines.SetValue(value); }
        }

        public bool ShouldSerializeGridLinesProperty()
        {
            return !GridLines.HasDefaultValue;
        }

        /// <summary>
        /// indicates if a control of the given kind can be added to this container
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="recursively"></param>
        /// <returns></returns>
        public override bool CanAddControl(ControlKind kind, bool recursively = false)
        {
            // The children collection decides whether a control kind is allowed, so this grid
            // applies the same no-table-rows restriction it was constructed with.
            return Children.CanAddControl(kind, recursively);
        }
        #endregion
    }
}
