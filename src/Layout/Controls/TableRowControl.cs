/*
 * Implements a table-row container that holds child controls and owns a list of Column
 * definitions, a row height and a striping flag. Each of these is kept in the base property store
 * under a name constant. Each is exposed twice: once as a typed Property accessor, and once as a
 * string or list wrapper for XmlSerializer, whose ShouldSerialize methods decide what gets
 * written. Inside a TableControl the column count comes from the parent, and neither ColumnCount
 * nor the Columns list is serialized. The ColumnCount setter grows or shrinks the Columns list,
 * and its getter never reports fewer than one column.
 */
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PritaNor.Blaise.Layout.Types;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Controls
{
	public class TableRowControl : ControlContainer
	{
		/// <summary>
		/// Created in the constructor with the RowChild restriction mode, which CanAddControl
		/// consults before any child kind is accepted.
		/// </summary>
		private BaseControlCollection _children;
		
		internal const string ColumnsName = "Columns";
		internal const string RowHeightName = "RowHeight";
		internal const string CombineStripingName = "CombineStriping";
		
		public TableRowControl()
		{
			_children = new BaseControlCollection(true, ControlRestrictionMode.RowChild);
			// The collection gets this row as its Parent before any child is added to it.
			_children.Parent = this;
		}
		
		protected override void InitProperties()
		{
			base.InitProperties();

			// Columns is kept out of the grid; it is reached through ColumnCount, GetColumns,
			// GetColumn and the ColumnsProperty XML wrapper.
			AddProperty(ColumnsName, new CloneablePropertiesObjectListProperty<Column>
			            {
 								IsStyleable = false, 
								IsParameterizable = false, 
								IsConditionalValueAllowed = false, 
								ShowInPropertyGrid = false
			            });

			// RowHeight starts undefined and appears in the grid under the display name of Height,
			// which is itself hidden below.
			AddProperty(RowHeightName, new Property<GridUnit>(GridUnit.Undefined())
			            {
			            	DisplayName = HeightName
			            });

			AddProperty(CombineStripingName, new Property<bool>(false)
			            {
			                DisplayName = "Combine Striping"
			            });

			// Size, placement, span and screen-reader properties inherited from the base are
			// hidden from the grid for rows.
			Width.ShowInPropertyGrid = false;
			Height.ShowInPropertyGrid = false;
			ColumnIndex.ShowInPropertyGrid = false;
			ColSpan.ShowInPropertyGrid = false;
			RowSpan.ShowInPropertyGrid = false;
			HorizontalAlignment.ShowInPropertyGrid = false;
			VerticalAlignment.ShowInPropertyGrid = false;
			Margin.ShowInPropertyGrid = false;

			ScreenReaderText.ShowInPropertyGrid = false;
			ScreenReaderTextKey.ShowInPropertyGrid = false;
			ScreenReaderTextSource.ShowInPropertyGrid = false;
		}

        public override void CopyTo(BaseControl target, bool insideTemplate = false)
        {
            base.CopyTo(target, insideTemplate);

            // target must be a TableRowControl: the as cast gives null otherwise, and the
            // assignment below then throws a NullReferenceException.
            var tableRowControl = target as TableRowControl;

            // Setting ColumnCount resizes the target's Columns list to this row's count, adding
            // default Column entries or removing them from the end.
            tableRowControl.ColumnCount = this.ColumnCount;
            // Children go into the target's own collection, and insideTemplate is passed through
            // to the copy.
            this.Children.CopyTo(tableRowControl.Children, insideTemplate);
        }

		public override void Replace(BaseControl placeholder, BaseControl newChild)
		{
			// A placeholder that is not among Children gives index -1 and is ignored.
			var placeholderIndex = Children.IndexOf(placeholder);
			if (placeholderIndex >= 0)
			{
				// The new child takes the placeholder's row and column indices and its list slot,
				// so it lands in the same position; a null newChild just removes the placeholder.
				if (newChild != null)
				{
					placeholder.RowIndex.CopyTo(newChild.RowIndex, true);
					placeholder.ColumnIndex.CopyTo(newChild.ColumnIndex, true);
					Children[placeholderIndex] = newChild;
				}
				else
				{
					Children.RemoveAt(placeholderIndex);
				}
			}
		}

		public override IEnumerable<BaseControl> GetChildren()
		{
			return Children;
		}

		public override int GetColumnCount()
		{
			// Inside a TableControl the parent's count is used, so every row of that table reports
			// the same count; a standalone row uses its own.
			if (IsInsideTableControl)
				return Parent.GetColumnCount();
				
			return this.ColumnCount;
		}

		public override int GetRowCount()
		{
			// A table row always counts as exactly one row.
			return 1;
		}

		public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
		{
			return new StyleableFontDefinition(false);
		}

		/// <summary>
		/// Resizes list to count. Growing appends default Columns, shrinking removes from the end,
		/// and a count of zero or less clears the list. Example: with 3 entries, count 5 appends
		/// two, count 2 drops the last, and count 0 or -1 empties it.
		/// </summary>
		internal static void SetColumnCount(IList<Column> list, int count)
		{
			if (count > list.Count)
			{
				while (list.Count < count)
				{
					list.Add(new Column());
				}
			}
			else if (count > 0)
			{
				while (count < list.Count)
				{
					list.RemoveAt(list.Count - 1);
				}
			}
			else
			{
				list.Clear();
			}
		}

		[XmlAttribute("ColumnCount")]
		public int ColumnCount
		{
			get
			{
				// Never below 1, so an empty Columns list and a one-column list both report 1.
				return System.Math.Max(1, this.Columns.TypedValue.Count);
			}
			set
			{
				// A value of 0 or less empties the list, after which the getter still returns 1.
				SetColumnCount(this.Columns.TypedValue, value);
			}
		}

		public Boolean ShouldSerializeColumnCount() { 
			// Written only for a standalone row with more than one column, and only when the full
			// Columns list is not written, because that list already gives the count.
			return !this.IsInsideTableControl 
				&& this.ColumnCount > 1 
				&& (!ShouldSerializeColumnsProperty());
		}

		private Boolean IsInsideTableControl {
			get{
				// True only when the direct parent is a TableControl; deeper ancestors are not
				// checked.
				return this.Parent != null 
					&& this.Parent.Kind == ControlKind.TableControl;
			}
		}

		[
		Description("The collection of columns that subdivide this table row"),
		SizeProperty,
		DisallowInExpression
		]
		public CloneablePropertiesObjectListProperty<Column> Columns
		{
			get
			{
				return GetProperty(ColumnsName, true) as CloneablePropertiesObjectListProperty<Column>;
			}
		}

		[
		XmlArray(ElementName = "Columns"), XmlArrayItem("Column", typeof(Column))
		]
		public CloneablePropertiesObjectList<Column> ColumnsProperty
		{
			get
			{
				// XmlSerializer works on the list held by the Columns property; the setter stores
				// a loaded list as an explicit value.
				return this.Columns.TypedValue;
			}
			set
			{
				this.Columns.SetTypedExplicit(value);
			}
		}

		public Boolean ShouldSerializeColumnsProperty() { 
			// The full list is written only for a standalone row whose columns carry more than a
			// plain count can express.
			return !IsInsideTableControl 
				&& ShouldColumnsBeSerialized(this.Columns.TypedValue);
		}

		internal static Boolean ShouldColumnsBeSerialized(IEnumerable<Column> list)
		{
			foreach(var column in list) {
				// Any column with a conditional value, an expression or a non-Weight width unit
				// makes the list worth writing. A list of plain Weight widths, or an empty list,
				// returns false.
				if (column.Width.UseConditionalValue
					|| column.Width.UseExpression
					|| column.Width.TypedValue.UnitType != GridUnitType.Weight)
					return true;
			}
			return false;
		}

		public IList<Column> GetColumns()
		{
			// Assigning ColumnCount to itself turns the getter's minimum of 1 into a real entry,
			// so an empty list gains one default Column before it is returned.
			if (ColumnsProperty.Count == 0)
			{
				//Warning! ColumnCount set to 1 would cause serialization of 1 column
				ColumnCount = ColumnCount;
			}
			return ColumnsProperty;
		}

		public Column GetColumn(int index)
		{
			// Valid indices run from 0 to ColumnCount - 1; anything outside that range returns
			// null instead of throwing.
			if (index >= 0 && index < ColumnCount)
			{
				//Warning! ColumnCount set to 1 would cause serialization of 1 column
				ColumnCount = ColumnCount;
				// The self-assignment above fills an empty list up to one column, so index 0 is
				// valid even when the list started out empty.
				return ColumnsProperty[index];
			}

			return null;
		}

		[
		Description("The height of this table row"),
		SizeProperty,
		DisallowInExpression
        ]
		public Property<GridUnit> RowHeight
		{
			get
			{
				return GetProperty(RowHeightName, true) as Property<GridUnit>;
			}
		}

		[
		XmlAttribute(AttributeName = RowHeightName)
		]
		public String RowHeightProperty
		{
			get
			{
				// The height is written in its string form and parsed back through SetValue when
				// loaded.
				return RowHeight.ToString();
			}
			set
			{
				RowHeight.SetValue(value);
			}
		}

		public Boolean ShouldSerializeRowHeightProperty() { 
			// Written only when the height uses a conditional value or an expression, or when its
			// unit is something other than Weight.
			return RowHeight.UseConditionalValue || RowHeight.UseExpression || RowHeight.TypedValue.UnitType != GridUnitType.Weight;
		}

		public GridUnit GetRowHeight()
		{
			return RowHeight.TypedValue;
		}

        [
        Description("Use same striping color for next defined row")]
        public Property<Boolean> CombineStriping
        {
            get
            {
                return GetProperty(CombineStripingName, true) as Property<Boolean>;
            }
        }

		[
		XmlAttribute(AttributeName = CombineStripingName)
		]
		public String CombineStripingProperty
		{
			get
			{
				return CombineStriping.ToString();
			}
			set
			{
                CombineStriping.SetValue(value);
			}
		}

        public Boolean ShouldSerializeCombineStripingProperty()
        {
            // Written only when CombineStriping no longer holds its default value.
            return !CombineStriping.HasDefaultValue;
		}

		public Boolean GetCombineStriping()
		{
            return CombineStriping.TypedValue;
		}

		/// <summary>
		/// Each entry names a control type that XmlSerializer accepts as an element of Children; a
		/// plain BaseControl is read and written under the element name UnknownControl.
		/// </summary>
		[
		XmlArrayItem(typeof(Label)), 
		XmlArrayItem(typeof(AudioControl)), 
		XmlArrayItem(typeof(SpecialAnswerButton)), 
		XmlArrayItem(typeof(SpecialAnswerText)), 
		XmlArrayItem(typeof(SpecialAnswerRadioButton)), 
		XmlArrayItem(typeof(InputControl)), 
		XmlArrayItem(typeof(SpecialAnswerCheckBox)), 
		XmlArrayItem(typeof(VideoControl)), 
		XmlArrayItem(typeof(TableRowsArea)), 
		XmlArrayItem(typeof(ResponseValueArea)), 
		XmlArrayItem(typeof(ResponseRadioButton)), 
		XmlArrayItem(typeof(Rectangle)), 
		XmlArrayItem(typeof(ParallelTabs)), 
		XmlArrayItem(typeof(Panel)), 
		XmlArrayItem(typeof(PageIndex)), 
		XmlArrayItem(typeof(NumberTextBox)), 
		XmlArrayItem(typeof(LookupControl)), 
		XmlArrayItem(typeof(LanguageSelector)), 
		XmlArrayItem(typeof(Line)), 
		XmlArrayItem(typeof(SpecialAnswersArea)), 
		XmlArrayItem(typeof(RowHeadersArea)), 
		XmlArrayItem(typeof(CategoryCheckBox)), 
		XmlArrayItem(typeof(StringTextBox)), 
		XmlArrayItem(typeof(BaseControl), ElementName = "UnknownControl"), 
		XmlArrayItem(typeof(PageInvolvedFieldsControl)), 
		XmlArrayItem(typeof(GroupInvolvedFieldsControl)), 
		XmlArrayItem(typeof(InvolvedFieldsControl)), 
		XmlArrayItem(typeof(TableControl)), 
		XmlArrayItem(typeof(FieldPropertiesAnswerListArea)), 
		XmlArrayItem(typeof(FieldPropertiesArea)), 
		XmlArrayItem(typeof(PageSuppressButton)), 
		XmlArrayItem(typeof(GroupSuppressButton)), 
		XmlArrayItem(typeof(PageErrorText)), 
		XmlArrayItem(typeof(GroupErrorText)), 
		XmlArrayItem(typeof(IndexItemsArea)), 
		XmlArrayItem(typeof(IndexArea)), 
		XmlArrayItem(typeof(IndexItemButton)), 
		XmlArrayItem(typeof(ImageControl)), 
		XmlArrayItem(typeof(ParallelsArea)), 
		XmlArrayItem(typeof(LanguagesArea)), 
		XmlArrayItem(typeof(LanguageButton)), 
		XmlArrayItem(typeof(IndexControl)), 
		XmlArrayItem(typeof(NumberSlider)), 
		XmlArrayItem(typeof(LookupTextBox)), 
		XmlArrayItem(typeof(SetTextBox)), 
		XmlArrayItem(typeof(EnumerationTextBox)), 
		XmlArrayItem(typeof(RowCellsArea)), 
		XmlArrayItem(typeof(RouteItemsArea)), 
		XmlArrayItem(typeof(RuntimeGrid)), 
		XmlArrayItem(typeof(RuntimeChoice)), 
		XmlArrayItem(typeof(TimeControl)), 
		XmlArrayItem(typeof(SuppressButton)), 
		XmlArrayItem(typeof(SystemErrorText)), 
		XmlArrayItem(typeof(ParallelButton)), 
		XmlArrayItem(typeof(Hyperlink)), 
		XmlArrayItem(typeof(TableCellsArea)), 
		XmlArrayItem(typeof(Grid)), 
		XmlArrayItem(typeof(GroupText)), 
		XmlArrayItem(typeof(CategoryArea)), 
		XmlArrayItem(typeof(CategoryColumnHeaderArea)), 
		XmlArrayItem(typeof(CategoryRadioButton)), 
		XmlArrayItem(typeof(CategoryText)), 
		XmlArrayItem(typeof(CategoryButton)), 
		XmlArrayItem(typeof(ClassificationControl)), 
		XmlArrayItem(typeof(AnswerListArea)), 
		XmlArrayItem(typeof(AnswerListColumnHeaderArea)), 
		XmlArrayItem(typeof(ColumnHeadersArea)), 
		XmlArrayItem(typeof(Button)), 
		XmlArrayItem(typeof(DatamodelText)), 
		XmlArrayItem(typeof(DataValueArea)), 
		XmlArrayItem(typeof(DateControl)), 
		XmlArrayItem(typeof(DropDownList)), 
		XmlArrayItem(typeof(Ellipse)), 
		XmlArrayItem(typeof(ErrorText)), 
		XmlArrayItem(typeof(FieldArea)), 
		XmlArrayItem(typeof(FieldColumnHeaderArea)), 
		XmlArrayItem(typeof(FieldText)), 
		XmlArrayItem(typeof(ContentArea)), 
		]
		public BaseControlCollection Children {
			get { return _children; }
		}

		public Boolean ShouldSerializeChildren() {
			// An empty Children collection is left out of the XML.
			return Children.Count > 0;
		}
		
		public override ControlKind Kind
		{
			get { return ControlKind.TableRowControl; }
		}

		public override Boolean ShouldSerializeColSpanProperty() {
			return false;	//never serialize
		}
		
		public override Boolean IsAllowedInside(ControlKind parentControlKind, out String errorMessage)
		{
			// The message is set even when the check passes, so callers should read it only after
			// a false return.
			errorMessage = "TableRowControl is only allowed as child of a TableControl";
			return (parentControlKind == ControlKind.TableControl);
		}

		public override Boolean CanAddControl(ControlKind kind, Boolean recursively = false)
		{
			//check the childcollection as it can contain a restrictionmode
			return Children.CanAddControl(kind, recursively);
		}
	}
}
