using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Controls.Common;

namespace PritaNor.Blaise.Layout.TextMarkup
{
	/// <summary>
	/// Specifies a textual element that consists of a table
	/// </summary>
	public class Table : RichTextElement
	{
		private List<TableColumn> _columns;
		private List<TableRow> _rows;
		private string _marginProperty;
		private string _backgroundProperty;
		private string _borderWidthProperty;
		private string _borderColorProperty;
		private string _gridProperty;
		private GridType _grid;
        private string _gridWidthProperty;
        private int _gridWidth;
        private string _gridColorProperty;

		private Thickness _margin = new Thickness(0);
		/// <summary>
		/// The defaults hold until an attribute is set: no margin, a transparent background, no
		/// border width, and black for both border and grid colours.
		/// </summary>
		private Brush _background = new SolidColorBrush(Colors.Transparent);
		private Thickness _borderWidth = new Thickness(0);
		private Color _borderColor = Colors.Black;
		private Color _gridColor = Colors.Black;

		/// <summary>
		/// Initializes a new instance of the Table class
		/// </summary>
		public Table() : this(null)
		{
		}
		

		/// <summary>
		/// Initializes a new instance of the Table class
		/// </summary>
		/// <param name="attributes">Attributes of the table</param>
		public Table(Dictionary<string, string> attributes)
		{
			_columns = new List<TableColumn>();
			_rows = new List<TableRow>();

			// Passing null leaves every default in place, which the parameterless constructor
			// depends on.
			this.SetAttributes(attributes);
		}


        /// <summary>
        /// Gets the columns of the table
        /// </summary>
		[XmlArrayItem("Column", typeof(TableColumn))]
        public List<TableColumn> Columns { get { return _columns; } }

		/// <summary>
		/// Returns the columns, guarenteed not null
		/// </summary>
		/// <returns></returns>
		public List<TableColumn> GetColumns() 
		{
			// Assigning ColumnCount to itself creates the single default column when the list is
			// empty, because the getter reports at least 1.
			if (_columns.Count == 0) { ColumnCount = ColumnCount; } 
			return Columns; 
		}

		/// <summary>
		/// Returns whether the Columns object should be serialized
		 /// </summary>
		 /// <returns></returns>
		 public bool ShouldSerializeColumns()
		 {
		 	// Columns are written only if at least one differs from its default; otherwise
		 	// ColumnCount alone describes them.
		 	return Columns.Any(c => ! c.IsDefault);
		 }

		/// <summary>
        /// Gets / Sets the number of columns in the table
        /// </summary>
        [XmlAttribute]
        public int ColumnCount
        {
        	// The count is never below 1, even with an empty Columns list.
        	get { return Math.Max(1, Columns.Count); }
        	set
			{
        		if (value > Columns.Count)
        		{
        			// Growing appends default columns and shrinking removes from the end, so
        			// existing leading columns keep their settings.
        			while (Columns.Count < value)
        			{
        				   Columns.Add(new TableColumn());
        			}
        		}
	        	else if (value > 0)
        		{
        			while (value < Columns.Count)
        			{
        				Columns.RemoveAt(Columns.Count - 1);
        			}
        		}
				else
				{
        			// Zero or a negative value clears the list, although the getter still reports
        			// 1 afterwards.
        			Columns.Clear();
				}
        	}
        }
        
 		/// <summary>
        /// Determines whether the ColumnCount property should be serialized
        /// </summary>
        /// <returns>true if the ColumnCount must be serialized; otherwise false</returns>
        public bool ShouldSerializeColumnCount()
        {
            // The count is written only when it is above one and the columns themselves are not
            // written, to avoid stating the layout twice.
            return ColumnCount > 1 && ! ShouldSerializeColumns();
        }

        /// <summary>
        /// Gets the rows of the table.
        /// </summary>
		[XmlArrayItem("Row", typeof(TableRow))]
        public List<TableRow> Rows { get { return _rows; } }

		/// <summary>
        /// Gets / Sets the Margin property of the Table
        /// </summary>
        [XmlAttribute("Margin")]
        public string MarginProperty
		{
        	get { return _marginProperty; }
        	set 
        	{
        		_marginProperty = value;
        		SetMargin();
        	}
		}
				
		private void SetMargin()
		{
			Thickness tn = default(Thickness);
        	// An unparsable margin is reset to zero, not kept at its previous value.
        	if (Thickness.TryParse(_marginProperty, out tn))
        	{
        		_margin = tn;
        	}
        	else
        	{
        		_margin = new Thickness(0);
        	}
		}

		/// <summary>
		/// Gets the Margin property of the table
		/// </summary>
		public Thickness Margin { get { return _margin; } }


		/// <summary>
        /// Gets / Sets the Background property of the Table
        /// </summary>
        [XmlAttribute("Background")]
        public string BackgroundProperty
		{
        	get { return _backgroundProperty; }
        	set 
        	{
        		_backgroundProperty = value;
        		SetBackground();
        	}
		}
				
		private void SetBackground()
		{
			Brush br;
        	if (Brush.TryParse(_backgroundProperty, out br))
        	{
        		_background = br;
        	}
        	else
        	{
        		_background = new SolidColorBrush(Colors.Transparent);
        	}
		}

		/// <summary>
		/// Gets the Background property of the table
		/// </summary>
		public Brush Background { get { return _background; } }


		/// <summary>
        /// Gets / Sets the BorderWidth property of the Table
        /// </summary>
        [XmlAttribute("BorderWidth")]
        public string BorderWidthProperty
		{
        	get { return _borderWidthProperty; }
        	set 
        	{
        		_borderWidthProperty = value;
        		SetBorderWidth();
        	}
		}
		
		private void SetBorderWidth()
		{
			Thickness tn = default(Thickness);
        	if (Thickness.TryParse(_borderWidthProperty, out tn))
        	{
        		_borderWidth = tn;
        	}
        	else
        	{
        		_borderWidth = new Thickness(0);
        	}
		}

		/// <summary>
		/// Gets the BorderWidth property of the table
		/// </summary>
		public Thickness BorderWidth { get { return _borderWidth; } }

		/// <summary>
        /// Gets / Sets the BorderColor property of the Table
        /// </summary>
        [XmlAttribute("BorderColor")]
        public string BorderColorProperty
		{
        	get { return _borderColorProperty; }
        	set 
        	{
        		_borderColorProperty = value;
        		SetBorderColor();
        	}
		}
		
		private void SetBorderColor()
		{
			Color c;
        	if (Color.TryParse(_borderColorProperty, out c))
        	{
        		_borderColor = c;
        	}
        	else
        	{
        		_borderColor = Colors.Black;
        	}
		}
		/// <summary>
		/// Gets the BorderColor property of the table
		/// </summary>
		public Color BorderColor { get { return _borderColor; } }

		/// <summary>
        /// Gets / Sets the Grid property of the Table
        /// </summary>
        [XmlAttribute(AttributeName="Grid")]
        public string GridProperty
		{
        	get { return _gridProperty; }
        	set
        	{
        		_gridProperty = value;
        		SetGrid();
        	}
		}
		
		private void SetGrid()
		{
			GridType gt;
			// The grid is reset on every set, so an empty or unknown name gives None.
			_grid = GridType.None;
			if (! string.IsNullOrEmpty(_gridProperty) && Enum.TryParse<GridType>(_gridProperty, true, out gt))
			{
				_grid = gt;
			}		
		}
		
		/// <summary>
		/// Gets the Grid property of the field
		/// </summary>
		public GridType Grid 
		{
			get { return _grid; }
		}


		/// <summary>
        /// Gets / Sets the GridWidth property of the Table
        /// </summary>
        [XmlAttribute(AttributeName="GridWidth")]
        public string GridWidthProperty
		{
        	get { return _gridWidthProperty; }
        	set
        	{
        		_gridWidthProperty = value;
        		SetGridWidth();
        	}
		}
		
		private void SetGridWidth()
		{
			int gw;
			_gridWidth = 0;
			// A negative or non-numeric grid width gives 0.
			if (! string.IsNullOrEmpty(_gridWidthProperty) && int.TryParse(_gridWidthProperty, out gw) && gw >= 0)
			{
				_gridWidth = gw;
			}		
		}
		
		/// <summary>
		/// Gets the GridWidth property of the field
		/// </summary>
		public int GridWidth 
		{
			get { return _gridWidth; }
		}


 		/// <summary>
        /// Gets / Sets the GridColor property of the Table
        /// </summary>
        [XmlAttribute]
        public string GridColorProperty
		{
        	get { return _gridColorProperty; }
        	set
        	{
        		_gridColorProperty = value;
        		SetGridColor();
        	}
		}
		
		private void SetGridColor()
		{
			Color c;
        	if (Color.TryParse(_gridColorProperty, out c))
        	{
        		_gridColor = c;
        	}
        	else
        	{
        		_gridColor = Colors.Black;
        	}		
		}
		
		/// <summary>
		/// Gets the GridColor property of the Table
		/// </summary>
		public Color GridColor 
		{
			get { return _gridColor; }
		}
		
		/// <summary>
		/// Gets the plain text representation of this element
		/// </summary>
		/// <returns></returns>
		public override string GetPlainText()
		{
			return string.Empty;
		}
		
        #region create and generation methods to be used by the parser
        /// <summary>
		/// Sets the attributes of the table
		/// </summary>
		/// <param name="attributes">Attributes of the table</param>
        public void SetAttributes(Dictionary<string, string> attributes)
        {
            if (attributes == null) { return; }

            if (attributes.ContainsKey("margin"))
            {
                this.MarginProperty = attributes["margin"];
            }
            if (attributes.ContainsKey("background"))
            {
                this.BackgroundProperty = attributes["background"];
            }
            if (attributes.ContainsKey("borderwidth"))
            {
                this.BorderWidthProperty = attributes["borderwidth"];
            }
            if (attributes.ContainsKey("bordercolor"))
            {
                this.BorderColorProperty = attributes["bordercolor"];
            }
            if (attributes.ContainsKey("grid"))
            {
                this.GridProperty = attributes["grid"];
            }
            if (attributes.ContainsKey("gridwidth"))
            {
                this.GridWidthProperty = attributes["gridwidth"];
            }
            if (attributes.ContainsKey("gridcolor"))
            {
                this.GridColorProperty = attributes["gridcolor"];
            }
        }


		/// <summary>
		/// Adds a TableColumn with the specified attributes
		/// </summary>
		/// <param name="attributes">Attributes for the table column</param>
		/// <returns>The added TableColumn</returns>
		public TableColumn AddColumn(Dictionary<string, string> attributes)
		{
			TableColumn tc = new TableColumn(attributes);
			_columns.Add(tc);
			return tc;
		}

		/// <summary>
		/// Adds a TableRow with the specified attributes
		/// </summary>
		/// <param name="attributes">Attributes for the table row</param>
		/// <returns>The added TableRow</returns>
		public TableRow AddRow(Dictionary<string, string> attributes)
		{
			TableRow tr = new TableRow();
			tr.SetAttributes(attributes);
			_rows.Add(tr);
			return tr;
		}

		/// <summary>
		/// Adds TableCells to all TableRows until the number of 
		/// cells is equal to the number of columns. It also removes
		/// double cells that are linked with colspan and rowspan.
		/// At the moment, it is only possible to set an empty colspan 
		/// attribute containing a number to specify how many columns 
		/// should be merged. If colspan isn't set, 1 cell is used by default.
		/// </summary>
		public void FixTable()
		{
			foreach (TableRow row in _rows)
			{	
				// Short rows are padded with empty cells up to the column count before placeholder
				// cells are removed.
				for (int counter = row.Cells.Count; counter < this.ColumnCount; counter++)
				{
				    row.AddCell(null);
				}

				for (int i = 0; i < row.Cells.Count;)
				{
					TableCell cell = row.Cells[i];
					// Cells that are occupied but not real are placeholders covered by a
					// neighbouring span; they are removed so the spanning cell alone remains.
					if (cell.Occupied && ! cell.RealCell) 
					{
						row.Cells.Remove(cell);
					}
					else
					{
						i++;
					}
				}
			}
		}
		
		/// <summary>
		/// Applies the table style to the tablecells
		/// </summary>
		/// <param name="style">The table style</param>
		public override void ApplyStyle(Style style)
		{
			foreach (TableRow tr in _rows)
			{
				tr.ApplyStyle(style);
			}
		}
		
		/// <summary>
		/// Moves as many settings as possible to the Simple... properties
		/// </summary>
		/// <returns>boolean indicating wheter settings should be cleared</returns>
        public override bool Simplify ()
		{
			foreach (TableRow tr in this.Rows)
			{
				tr.Simplify();
			}

			// Always false: a table cannot be reduced to simple text, only its rows are compacted.
			return false; 
		}

		/// <summary>
		/// Moves all settings to the 'full'  properties
		/// </summary>
        public override void Maximize ()
		{
			foreach (TableRow tr in this.Rows)
			{
				tr.Maximize();
			}
		}
		
		internal override IControl Parent
		{
			set
			{
				foreach (TableRow tr in this.Rows)
				{
					tr.Parent = value;
				}
			}
		}
		#endregion
	}
}
