using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// A cell of a grid, holding the column width and row height.
	/// </summary>
	public class GridCell : VirtualControl
	{      
		#region Property names

		/// <summary>
		/// Name of the ColumnWidth property.
		/// </summary>
		internal const string ColumnWidthName = "ColumnWidth";

		/// <summary>
		/// Name of the RowHeight property.
		/// </summary>
		internal const string RowHeightName = "RowHeight";
		#endregion Property names

		#region Control implementation
		/// <summary>
		/// Creates and initializes all properties, based on the render kind.
		/// </summary>
		protected override void InitProperties()
		{
			base.InitProperties();

			// These base properties stay on the control but are hidden from the property grid,
			// because a cell only carries layout for its row and column.
			Name.ShowInPropertyGrid = false;
			Width.ShowInPropertyGrid = false;
			Height.ShowInPropertyGrid = false;
			Enabled.ShowInPropertyGrid = false;
			ScreenReaderTextKey.ShowInPropertyGrid = false;
			ToolTipFontName.ShowInPropertyGrid = false;
			ToolTipKey.ShowInPropertyGrid = false;
			ToolTipText.ShowInPropertyGrid = false;
			Comment.ShowInPropertyGrid = false;

			// Column width and row height are not styleable, but they may take a conditional
			// value, an expression or a parameter, so a size can depend on run-time data.
			Property ColumnWidth = new Property<GridUnit>(new GridUnit()) 
			{ IsStyleable = false, IsConditionalValueAllowed = true, IsExpressionAllowed = true, IsParameterizable = true };
			AddProperty(ColumnWidthName, ColumnWidth);

			Property RowHeight = new Property<GridUnit>(new GridUnit())
			{ IsStyleable = false, IsConditionalValueAllowed = true, IsExpressionAllowed = true, IsParameterizable = true };
			AddProperty(RowHeightName, RowHeight);
		}

		/// <summary>
		/// Sets the template property after construction.
		/// </summary>
		/// <param name="template">Template.</param>
		/// <unittest>ErrorHandling.GridCell_SetTemplate</unittest>
		public void SetTemplate(Template template)
		{
			// The template becomes the type context provider, so expressions in this cell's
			// properties resolve their variables against the template.
			TypeContextProvider = template;
		}

		#endregion Control implementation

		#region Property overrides
		/// <summary>
		/// Creates a new instance of a property for the specified name.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <returns>Property instance, or null if not applicable to this control.</returns>
		protected override Property CreateProperty(string name)
		{
			// The base decides whether the name applies to this control; a null result means it
			// does not and is passed on unchanged.
			Property prop = base.CreateProperty(name);

			if (prop != null)
			{
				switch (name)
				{
				// These properties are created as usual but hidden from the property grid, since
				// the grid places and sizes the cell.
				case VisibilityName:
				case ScreenReaderTextName:
				case RowSpanName:
				case ColSpanName:
				case HorizontalAlignmentName:
				case VerticalAlignmentName:
				case BackgroundName:
				case MarginName:
				case MinWidthName:
				case MinHeightName:
				case MaxWidthName:
				case MaxHeightName:
					prop.ShowInPropertyGrid = false;
					break;      
				}
			}

			return prop;
		}
		#endregion Property overrides

		#region Properties
		///<summary>
		///Specifies control kind for use with reference to this control.
		///</summary>
		///<value><see cref="Types.ControlKind"/> of the control.</value>
		public override ControlKind Kind
		{
			get { return ControlKind.GridCell; }
		}
              
		///<summary>
		/// Determines if this control cannot have its column index changed in the wizard,
		/// e.g. when its position can be calculated.
		///</summary>
		///<returns>True, the column is a calculated.</returns>       
		public override bool IsColumnIndexReadOnly()
		{
			// A cell's position comes from its place in the grid, so the wizard never lets its
			// column index be edited.
			return true;
		}     

		/// <summary>
		/// Determines if this grid cell can have its row index changed in the wizard,
		/// e.g. when its position can be calculated.
		/// </summary>
		/// <returns>True, the row is a calculated.</returns>       
		public override bool IsRowIndexReadOnly()
		{
			// As with the column, the row index is derived from the grid and is always read-only.
			return true;
		}

		#region Column width

		/// <summary>
		/// Gets the columnwidth property.
		/// </summary>
		/// <unittest>ErrorHandling.GridCell_ColumnWidth</unittest>
		public Property<GridUnit> ColumnWidth
		{
			get { return GetProperty(ColumnWidthName, true) as Property<GridUnit>; }
		}   
		/// <summary>
		/// Determines if the ColumnWidth property is included in serialization.
		/// </summary>
		/// <unittest>ErrorHandling.GridCell_ShouldSerializeColumnWidth</unittest>
		public bool ShouldSerializeColumnWidth()
		{
			// Column width is never serialized from the cell itself.
			return false;
		}
		#endregion Column width

		#region Row height

		/// <summary>
		/// Gets the <see cref="RowHeightName"/> property.
		/// </summary>
		/// <unittest>ErrorHandling.GridCell_RowHeight</unittest>
		public Property<GridUnit> RowHeight
		{
			get { return GetProperty(RowHeightName, true) as Property<GridUnit>; }
		}

		/// <summary>
		/// Determines if the <see cref="RowHeightName"/> property is included in serialization.
		/// </summary>
		/// <unittest>ErrorHandling.GridCell_ShouldSerializeSpanRowHeight</unittest>
		public bool ShouldSerializeRowHeight()
		{
			// Row height is likewise never serialized from the cell itself.
			return false;
		}
		#endregion Row height

		#endregion Properties
	}
}
