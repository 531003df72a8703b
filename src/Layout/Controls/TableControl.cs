using System;
using System.Collections.Generic;
using System.Linq;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// A table control, having a set of rows and columns.
    /// </summary>
    // Since TableRowsArea is allowed inside TableControl,
    // rows and columns can be created dynamically
    // based on the TableCellsArea placeholders in TableRowsArea.
    public class TableControl : ControlContainer
    {
        /// <summary>
        /// Name of the <see cref="Columns"/> property.
        /// </summary>
        internal const string ColumnsName = "Columns";

        /// <summary>
        /// Name of the <see cref="Rows"/> property.
        /// </summary>
        internal const string RowsName = "Rows";

        /// <summary>
        /// Name of the <see cref="BorderColor"/> property.
        /// </summary>
        internal const string BorderColorName = "BorderColor";

        /// <summary>
        /// Name of the <see cref="BorderWidth"/> property.
        /// </summary>
        internal const string BorderWidthName = "BorderWidth";

        /// <summary>
        /// Name of the <see cref="GridLines"/> property.
        /// </summary>
        internal const string GridLinesName = "GridLines";

        /// <summary>
        /// Name of the <see cref="GridLineColor"/> property.
        /// </summary>
        internal const string GridLineColorName = "GridLineColor";

        /// <summary>
        /// Name of the <see cref="GridLineWidth"/> property.
        /// </summary>
        internal const string GridLineWidthName = "GridLineWidth";

        /// <summary>
        /// Name of the <see cref="EvenRowColor"/> property.
        /// </summary>
        internal const string EvenRowColorName = "EvenRowColor";

        /// <summary>
        /// Name of the <see cref="OddRowColor"/> property.
        /// </summary>
        internal const string OddRowColorName = "OddRowColor";

        private BaseControlCollection _children;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public TableControl()
        {
            // Children are restricted to kinds allowed inside a table, and this table owns them as
            // their parent.
            _children = new BaseControlCollection(true, ControlRestrictionMode.TableChild);
            _children.Parent = this;
        }

        protected override void InitProperties()
        {
            base.InitProperties();
            // Columns and rows are lists, not single values, so styling, parameters and
            // conditional values are switched off for them.
            AddProperty(ColumnsName, new CloneablePropertiesObjectListProperty<Column>()
                        {
                            IsStyleable = false,
                            IsParameterizable = false,
                            IsConditionalValueAllowed = false
                        });

            AddProperty(RowsName, new CloneablePropertiesObjectListProperty<Row>()
                        {
                            IsStyleable = false,
                            IsParameterizable = false,
                            IsConditionalValueAllowed = false,
                            ShowInPropertyGrid = false
                        });
            // Defaults: black border and grid lines, no grid, a grid width of zero, and
            // transparent even and odd rows.
            AddProperty(BorderColorName, new PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color>(Colors.Black));
            AddProperty(BorderWidthName, new PritaNor.Blaise.Layout.Types.Property<Thickness>());
            AddProperty(GridLinesName, new PritaNor.Blaise.Layout.Types.Property<GridType>(GridType.None));
            AddProperty(GridLineColorName, new PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color>(Colors.Black));
            AddProperty(GridLineWidthName, new PritaNor.Blaise.Layout.Types.Property<Cardinal>(new Cardinal(0)));
            AddProperty(EvenRowColorName, new PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color>(Colors.Transparent));
            AddProperty(OddRowColorName, new PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color>(Colors.Transparent));
        }

        /// <summary>
        /// Copies the row and column counts before the children, so the target's lists are sized
        /// before its cells arrive; a target that is not a TableControl throws
        /// NullReferenceException.
        /// </summary>
        public override void CopyTo(BaseControl target, bool insideTemplate = false)
        {
            base.CopyTo(target, insideTemplate);
            TableControl targetAsTableControl = target as TableControl;
            targetAsTableControl.RowCount = this.RowCount;
            targetAsTableControl.ColumnCount = this.ColumnCount;
            Children.CopyTo(targetAsTableControl.Children, insideTemplate);
        }

        /// <summary>
        /// Swaps a child in place; the new child takes over the placeholder's row and column
        /// position, and a null new child just removes the placeholder. A placeholder that is not a
        /// child is ignored.
        /// </summary>
        public override void Replace(BaseControl placeholder, BaseControl newChild)
        {
            int index = Children.IndexOf(placeholder);
            if (index >= 0)
            {
                if (newChild != null)
                {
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

        public override IEnumerable<BaseControl> GetChildren()
        {
            return Children;
        }

        public override int GetColumnCount()
        {
            return ColumnCount;
        }

        public override int GetRowCount()
        {
            return RowCount;
        }

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }

        /// <summary>
        /// Grows the list with default columns, or trims from the end; a count of zero or less
        /// empties it.
        /// </summary>
        internal static void SetColumnCount(IList<Column> list, int count)
        {
            if (count > list.Count)
            {
                while (list.Count < count)
                    list.Add(new Column());
            }
            else
            {
                if (count > 0)
                {
                    while (count < list.Count)
                    {
                        list.RemoveAt(list.Count - 1);
                    }
                }
                else
                    list.Clear();
            }
        }

        [System.Xml.Serialization.XmlAttribute("ColumnCount")]
        public int ColumnCount
        {
            get
            {
                // Never reports fewer than one column, even when the list is empty.
                return Math.Max(1, Columns.TypedValue.Count);
            }
            set
            {
                SetColumnCount(Columns.TypedValue, value);
            }
        }

        /// <summary>
        /// Tells the serializer whether the columns should be serialized or not.
        /// </summary>
        /// <returns>True if the property should be serialized; otherwise, false.</returns>
        public bool ShouldSerializeColumnCount()
        {
            // The count is written only when the column list itself is not written, since the list
            // already gives the count; one column is the default and is left out.
            return ColumnCount > 1 &&
                !ShouldSerializeColumnsProperty();
        }

        /// <summary>
        /// Grows the list with default rows, or trims from the end; a count of zero or less empties
        /// it.
        /// </summary>
        internal static void SetRowCount(IList<Row> list, int count)
        {
            if (count > list.Count)
            {
                while (list.Count < count)
                    list.Add(new Row());
            }
            else
            {
                if (count > 0)
                {
                    while (count < list.Count)
                    {
                        list.RemoveAt(list.Count - 1);
                    }
                }
                else
                    list.Clear();
            }
        }

        [System.Xml.Serialization.XmlAttribute("RowCount")]

        public int RowCount
        {
            get
            {
                // Never reports fewer than one row, even when the list is empty.
                return Math.Max(1, Rows.TypedValue.Count);
            }
            set
            {
                SetRowCount(Rows.TypedValue, value);
            }
        }

        /// <summary>
        /// Tells the serializer whether the rows should be serialized or not.
        /// </summary>
        /// <returns>True if the property should be serialized; otherwise, false.</returns>
        public bool ShouldSerializeRowCount()
        {
            // Same rule as ShouldSerializeColumnCount, applied to rows.
            return RowCount > 1 &&
                !ShouldSerializeRowsProperty();
        }

        /// <summary>
        /// Gets the columns that subivide this table.
        /// </summary>
        /// <remarks>
        /// To create columns before they are actually required, 
        /// a value greater than 0 can be assigned to <see cref="ColumnCount"/>.
        /// </remarks>
        [SizeProperty]
        [System.ComponentModel.Description("The collection of columns that subdivide this table")]
        [DisallowInExpression]
        public CloneablePropertiesObjectListProperty<Column> Columns
        {
            get
            {
                return GetProperty(ColumnsName, true) as CloneablePropertiesObjectListProperty<Column>;
            }
        }

        /// <summary>
        /// Gets the columns that subdivide this table.
        /// </summary>
        [System.Xml.Serialization.XmlArray(ElementName = "Columns"),
         System.Xml.Serialization.XmlArrayItem("Column", typeof(Column))]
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

        /// <summary>
        /// Tells the serializer whether the columns should be serialized or not.
        /// </summary>
        /// <returns>True if the property should be serialized; otherwise, false.</returns>
        public bool ShouldSerializeColumnsProperty()
        {
            return ShouldColumnsBeSerialized(Columns.TypedValue);
        }

        /// <summary>
        /// The list is written only when some column differs from a plain relative width, for
        /// example a fixed width or one set by an expression; otherwise the count alone can
        /// recreate it.
        /// </summary>
        internal static bool ShouldColumnsBeSerialized(IEnumerable<Column> list)
        {
            foreach (Column column in list)
            {
                if (column.Width.UseConditionalValue ||
                    column.Width.UseExpression ||
                    column.Width.TypedValue.UnitType != GridUnitType.Relative)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Makes sure there are enough columns to satisfy <see cref="ColumnCount"/>, and gets them.
        /// </summary>
        /// <returns>All <see cref="Column">Columns</see> in this TableControl.</returns>
        public IList<Column> GetColumns()
        {
            // Assigning the count to itself turns the reported minimum of one into a real column,
            // so an empty table gives back one column.
            if (this.ColumnsProperty.Count == 0)
                this.ColumnCount = this.ColumnCount;
            return this.ColumnsProperty;
        }

        /// <summary>
        /// Makes sure there are enough columns to satisfy <see cref="ColumnCount"/>, and gets the column with the given index.
        /// </summary>
        /// <param name="index">The zero-based index of the column that should be get.</param>
        /// <returns>The <see cref="Column"/> with the specified index or <c>null</c> if the index is out of the range [0, <see cref="ColumnCount"/>-1].</returns>
        public Column GetColumn(int index)
        {
            // The range check uses the count that is never below one, so index 0 is valid on an
            // empty list; the self-assignment then creates that column before it is read.
            if (index >= 0 && index < this.ColumnCount)
            {
                this.ColumnCount = this.ColumnCount;
                return this.ColumnsProperty[index];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the rows that subivide this table.
        /// </summary>
        /// <remarks>
        /// To create rows before they are actually required, 
        /// a value greater than 0 can be assigned to <see cref="RowCount"/>.
        /// </remarks>
        [SizeProperty]
        [System.ComponentModel.Description("The collection of columns that subdivide this table")]
        [DisallowInExpression]
        public CloneablePropertiesObjectListProperty<Row> Rows
        {
            get
            {
                return GetProperty(RowsName, true) as CloneablePropertiesObjectListProperty<Row>;
            }
        }

        /// <summary>
        /// Gets the rows that subidive this table.
        /// </summary>
        [System.Xml.Serialization.XmlArray(ElementName = "Rows"),
         System.Xml.Serialization.XmlArrayItem("Row", typeof(Row))]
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

        /// <summary>
        /// Tells the serializer whether the rows should be serialized or not.
        /// </summary>
        /// <returns>True if the property should be serialized; otherwise, false.</returns>
        public bool ShouldSerializeRowsProperty()
        {
            return ShouldRowsBeSerialized(this.Rows.TypedValue);
        }

        /// <summary>
        /// Same rule as ShouldColumnsBeSerialized, applied to row heights.
        /// </summary>
        internal static bool ShouldRowsBeSerialized(IEnumerable<Row> list)
        {
            foreach (Row row in list)
            {
                if (row.Height.UseConditionalValue ||
                    row.Height.UseExpression ||
                    row.Height.TypedValue.UnitType != GridUnitType.Relative)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Makes sure there are enough rows to satisfy <see cref="RowCount"/>, and gets them.
        /// </summary>
        /// <returns>All <see cref="Row">Rows</see> in this TableControl.</returns>
        public IList<Row> GetRows()
        {
            // Creates the single implied row when the list is empty.
            if (this.RowsProperty.Count == 0)
                this.RowCount = this.RowCount;
            return this.RowsProperty;
        }

        /// <summary>
        /// Makes sure there are enough rows to satisfy <see cref="RowCount"/>, and gets the row with 
        /// the given index.
        /// </summary>
        /// <param name="index">The zero-based index of the row, which sholud be gotten.</param>
        /// <returns>The <see cref="Row"/> with the specified index or <c>null</c> if the index is out of the range [0, <see cref="RowCount"/>-1].</returns>
        public Row GetRow(int index)
        {
            // As in GetColumn, index 0 is valid on an empty list, and the self-assignment creates
            // the row before it is read.
            if (index >= 0 && index < this.RowCount)
            {
                this.RowCount = this.RowCount;
                return this.RowsProperty[index];
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Lists every child type the serializer may meet in Children, so each type can be read
        /// back from XML.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem(typeof(TableRowControl))]
        [System.Xml.Serialization.XmlArrayItem(typeof(TableRowsArea))]
        [System.Xml.Serialization.XmlArrayItem(typeof(TableCellsArea))]
        [System.Xml.Serialization.XmlArrayItem(typeof(ResponseValueArea))]
        [System.Xml.Serialization.XmlArrayItem(typeof(FieldColumnHeaderArea))]
        [System.Xml.Serialization.XmlArrayItem(typeof(FieldArea))]
        [System.Xml.Serialization.XmlArrayItem(typeof(ContentArea))]
        [System.Xml.Serialization.XmlArrayItem(typeof(ColumnHeadersArea))]
        [System.Xml.Serialization.XmlArrayItem(typeof(CategoryArea))]
        [System.Xml.Serialization.XmlArrayItem(typeof(AnswerListColumnHeaderArea))]
        [System.Xml.Serialization.XmlArrayItem(typeof(AnswerListArea))]
        public BaseControlCollection Children
        {
            get
            {
                return _children;
            }
        }
        /// <summary>
        /// An empty child list is left out of the XML.
        /// </summary>
        public bool ShouldSerializeChildren()
        {
            return Children.Count > 0;
        }

        #region BaseControl Members

        public override ControlKind Kind
        {
            get
            {
                return ControlKind.TableControl;
            }
        }

        #endregion


        #region Border

        [DisallowInExpression]
        [System.ComponentModel.Description("The border color of the table")]
        public PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color> BorderColor
        {
            get
            {
                return this.GetProperty(BorderColorName, true) as PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color>;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "BorderColor")]
        public string BorderColorProperty
        {
            get
            {
                return this.BorderColor.ToString();
            }
            set
            {
                this.BorderColor.SetValue(value);
            }
        }

        public bool ShouldSerializeBorderColorProperty()
        {
            return (!this.BorderColor.HasDefaultValue);
        }

        [System.ComponentModel.Description("Specifies the thicknesses of the left, top, right, and bottom borders of the table")]
        public PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Thickness> BorderWidth
        {
            get
            {
                return this.GetProperty(BorderWidthName, true) as PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Thickness>;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "BorderWidth")]
        public string BorderWidthProperty
        {
            get
            {
                return this.BorderWidth.ToString();
            }
            set
            {
                this.BorderWidth.SetValue(value);
            }
        }

        public bool ShouldSerializeBorderWidthProperty()
        {
            return (!this.BorderWidth.HasDefaultValue);
        }

        public void SetBorderWidth(int width)
        {
            this.BorderWidth.SetTypedExplicit(new Thickness(width));
        }

        #endregion

        #region Buddy: grids

        /// <summary>
        /// Gets the color of the grid lines.
        /// </summary>
        [DisallowInExpression]
        [System.ComponentModel.Description("The color of the grid lines")]
        public PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color> GridLineColor
        {
            get
            {
                return this.GetProperty(GridLineColorName, true) as PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color>;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "GridLineColor")]
        public string GridLineColorProperty
        {
            get
            {
                return this.GridLineColor.ToString();
            }
            set
            {
                this.GridLineColor.SetValue(value);
            }
        }

        public bool ShouldSerializeGridLineColorProperty()
        {
            return ( !this.GridLineColor.HasDefaultValue );
        }


        /// <summary>
        /// Gets or sets a value that indicates the thickness of the grid lines.
        /// </summary>
        [SizeProperty]
        [System.ComponentModel.Description("A value that indicates the thickness of the grid lines")]
        public PritaNor.Blaise.Layout.Types.Property<Cardinal> GridLineWidth
        {
            get
            {
                return this.GetProperty(GridLineWidthName, true) as PritaNor.Blaise.Layout.Types.Property<Cardinal>;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "GridLineWidth")]
        public string GridLineWidthProperty
        {
            get
            {
                return this.GridLineWidth.ToString();
            }
            set
            {
                this.GridLineWidth.SetValue(value);
            }
        }

        /// <summary>
        /// Zero is the default width, so the value is written only when it is non-zero or comes
        /// from a condition or an expression.
        /// </summary>
        public bool ShouldSerializeGridLineWidthProperty()
        {
            return this.GridLineWidth.UseConditionalValue ||
                   this.GridLineWidth.UseExpression ||
                   this.GetGridLineWidth().Value != 0;
        }

        public PritaNor.Blaise.Layout.Types.Cardinal GetGridLineWidth()
        {
            return GridLineWidth.TypedValue;
        }

        public virtual bool IsGridLineWidthReadOnly()
        {
            return false;
        }

        [System.ComponentModel.Description("This value determines whether or not GridLines should appear on one or two sides of the viewing area")]
        public PritaNor.Blaise.Layout.Types.Property<GridType> GridLines
        {
            get
            {
                return this.GetProperty(GridLinesName, true) as PritaNor.Blaise.Layout.Types.Property<GridType>;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "GridLines")]
        public string GridLinesProperty
        {
            get
            {
                return this.GridLines.ToString();
            }
            set
            {
                this.GridLines.SetValue(value);
            }
        }

        public bool ShouldSerializeGridLinesProperty()
        {
            return (!this.GridLines.HasDefaultValue);
        }

        #endregion

        #region Buddy: table content

        [DisallowInExpression]
        [System.ComponentModel.Description("The background color for even rows of the table")]
        public PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color> EvenRowColor
        {
            get
            {
                return this.GetProperty(EvenRowColorName, true) as PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color>;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "EvenRowColor")]
        public string EvenRowColorProperty
        {
            get
            {
                return this.EvenRowColor.ToString();
            }
            set
            {
                this.EvenRowColor.SetValue(value);
            }
        }

        public virtual bool ShouldSerializeEvenRowColorProperty()
        {
            return ( !this.EvenRowColor.HasDefaultValue );
        }

        public PritaNor.Blaise.Layout.Types.Color GetEvenRowColor()
        {
            return EvenRowColor.TypedValue;
        }

        [DisallowInExpression]
        [System.ComponentModel.Description("The background color for even rows of the table")]
        public PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color> OddRowColor
        {
            get
            {
                return this.GetProperty(OddRowColorName, true) as PritaNor.Blaise.Layout.Types.Property<PritaNor.Blaise.Layout.Types.Color>;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "OddRowColor")]
        public string OddRowColorProperty
        {
            get
            {
                return this.OddRowColor.ToString();
            }
            set
            {
                this.OddRowColor.SetValue(value);
            }
        }

        public virtual bool ShouldSerializeOddRowColorProperty()
        {
            return ( !this.OddRowColor.HasDefaultValue );
        }

        public PritaNor.Blaise.Layout.Types.Color GetOddRowColor()
        {
            return OddRowColor.TypedValue;
        }

        #endregion

        #region ControlContainer Members

        /// <summary>
        /// A table may not sit directly inside another table; other parents are decided by the base
        /// class.
        /// </summary>
        public override bool IsAllowedInside(ControlKind parentControlKind, out string errorMessage)
        {
            if (parentControlKind == ControlKind.TableControl)
            {
                errorMessage = string.Format("TableControl not allowed inside {0}", parentControlKind);
                return false;
            }
            return base.IsAllowedInside(parentControlKind, out errorMessage);
        }

        /// <summary>
        /// Delegates to the child collection, which applies the table-child restrictions.
        /// </summary>
        public override bool CanAddControl(ControlKind kind, bool recursively = false)
        {
            return Children.CanAddControl(kind, recursively);
        }
        #endregion
    }
}
