/*
 * Holds one data-contract class per schema version for table columns, table rows, plain text
 * elements and buttons, each tagged with a Version namespace. The DataContractSerializer matches a
 * type by its contract name and namespace, so a document of a given version binds to the class
 * carrying that version's namespace. Callers read any version through shared interfaces:
 * ITableColumn, ITableRow, ITextElement, IButtonElement, IHasGetBackground, IHasGetText and
 * IHasOnClick4. The getters hand back the stored property upcast to the interface type, so the
 * caller needs no concrete class. Rows declared with a 2014/12 or later namespace add Maximize,
 * which forwards to every cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;

namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// Column for 2014/06 documents with a serialized grid width and a Brush background. The
    /// contract name comes from the class name plus this namespace, so renaming the class or
    /// changing the namespace stops stored documents from binding to it.
    /// </summary>
    [DataContract(Namespace = Version.V2014_06.Namespace)]
    public class TableColumn : ITableColumn, IHasGetBackground
    {
        [DataMember]
        public GridUnit Width { get; set; }
        [DataMember]
        public Brush Background { get; set; }

        /// <summary>
        /// Returns the Background reference typed as IBrush, so code handling columns of any
        /// version reads the brush the same way. The result is null when the document carried no
        /// background.
        /// </summary>
        public IBrush GetBackground()
        {
            return Background;
        }
    }

    /// <summary>
    /// Same two members as TableColumn, but the background is a Brush2 and the namespace is
    /// 2014/09. The column classes after it repeat this shape under newer namespaces.
    /// </summary>
    [DataContract(Namespace = Version.V2014_09.Namespace)]
    public class TableColumn2 : ITableColumn, IHasGetBackground
    {
        [DataMember]
        public GridUnit Width { get; set; }
        [DataMember]
        public Brush2 Background { get; set; }

        /// <summary>
        /// Upcasts the Brush2 background to IBrush; null when none was deserialized.
        /// </summary>
        public IBrush GetBackground()
        {
            return Background;
        }
    }

    /// <summary>
    /// Members match TableColumn2 exactly; only the 2015/06 namespace differs, which is what lets a
    /// 2015/06 document resolve to this class.
    /// </summary>
    [DataContract(Namespace = Version.V2015_06.Namespace)]
    public class TableColumn8 : ITableColumn, IHasGetBackground
    {
        [DataMember]
        public GridUnit Width { get; set; }
        [DataMember]
        public Brush2 Background { get; set; }

		public IBrush GetBackground()
		{
			return Background;
		}
	}

	/// <summary>
	/// Column for 2015/11 documents; identical in shape to TableColumn8.
	/// </summary>
	[DataContract(Namespace = Version.V2015_11.Namespace)]
	public class TableColumn201511 : ITableColumn, IHasGetBackground
	{
		[DataMember]
		public GridUnit Width { get; set; }
		[DataMember]
		public Brush2 Background { get; set; }

		public IBrush GetBackground()
		{
			return Background;
		}
	}

	/// <summary>
	/// Column for 2016/03 documents; identical in shape to TableColumn8.
	/// </summary>
	[DataContract(Namespace = Version.V2016_03.Namespace)]
	public class TableColumn201603 : ITableColumn, IHasGetBackground
	{
		[DataMember]
		public GridUnit Width { get; set; }
		[DataMember]
		public Brush2 Background { get; set; }

		public IBrush GetBackground()
		{
			return Background;
		}
	}

	/// <summary>
	/// Column for 2016/06 documents; identical in shape to TableColumn8.
	/// </summary>
	[DataContract(Namespace = Version.V2016_06.Namespace)]
	public class TableColumn201606 : ITableColumn, IHasGetBackground
	{
		[DataMember]
		public GridUnit Width { get; set; }
		[DataMember]
		public Brush2 Background { get; set; }

		public IBrush GetBackground()
		{
			return Background;
		}
	}

	/// <summary>
	/// Row for 2014/06 documents that holds a list of TableCell and a Brush background. It has no
	/// Maximize, unlike the rows declared from 2014/12 on.
	/// </summary>
	[DataContract(Namespace = Version.V2014_06.Namespace)]
	public class TableRow : ITableRow, IHasGetBackground
    {
        [DataMember]
        public List<TableCell> Cells { get; set; }
        [DataMember]
        public Brush Background { get; set; }

		/// <summary>
		/// Returns the List&lt;TableCell&gt; itself as IEnumerable&lt;ITableCell&gt; through
		/// interface covariance. The list is not copied, so changes to Cells after the call are
		/// visible to the caller. A row deserialized without cells yields null, not an empty
		/// sequence.
		/// </summary>
		public IEnumerable<ITableCell> GetCells()
		{
			return Cells;
		}

        public IBrush GetBackground()
        {
            return Background;
        }
    }

    /// <summary>
    /// Row for 2014/09 documents, with TableCell2 cells and a Brush2 background.
    /// </summary>
    [DataContract(Namespace = Version.V2014_09.Namespace)]
    public class TableRow2: ITableRow, IHasGetBackground
    {
        [DataMember]
        public List<TableCell2> Cells { get; set; }
        [DataMember]
        public Brush2 Background { get; set; }

		/// <summary>
		/// Same covariant pass-through as TableRow.GetCells. The result is null when Cells is
		/// absent.
		/// </summary>
		public IEnumerable<ITableCell> GetCells()
		{
			return Cells;
		}

		public IBrush GetBackground()
		{
			return Background;
		}
    }

    /// <summary>
    /// Row for 2014/12 documents; the first row type here that supports Maximize.
    /// </summary>
    [DataContract(Namespace = Version.V2014_12.Namespace)]
    public class TableRow3 : ITableRow, IHasGetBackground
    {
        [DataMember]
        public List<TableCell3> Cells { get; set; }
        [DataMember]
        public Brush2 Background { get; set; }

        public IEnumerable<ITableCell> GetCells()
        {
            return Cells;
        }

        public IBrush GetBackground()
        {
            return Background;
        }

        /// <summary>
        /// Skips a null Cells list so a row with no serialized cells is a no-op. Otherwise it calls
        /// Maximize on each cell in list order; what that changes is defined by TableCell3. A null
        /// entry inside the list would throw NullReferenceException.
        /// </summary>
        public void Maximize()
        {
            if (Cells != null)
            {
                foreach (var cell in Cells)
                {
                    cell.Maximize();
                }
            }
        }
    }

    /// <summary>
    /// Row for 2015/06 documents with TableCell8 cells.
    /// </summary>
    [DataContract(Namespace = Version.V2015_06.Namespace)]
    public class TableRow8 : ITableRow, IHasGetBackground
    {
        [DataMember]
        public List<TableCell8> Cells { get; set; }
        [DataMember]
        public Brush2 Background { get; set; }

        public IEnumerable<ITableCell> GetCells()
        {
            return Cells;
        }

        public IBrush GetBackground()
        {
            return Background;
        }

        /// <summary>
        /// Same null-guarded forwarding as TableRow3.Maximize, applied to TableCell8 instances.
        /// </summary>
        public void Maximize()
        {
            if (Cells != null)
            {
                foreach (var cell in Cells)
                {
                    cell.Maximize();
                }
            }
        }
    }

	/// <summary>
	/// Row for 2015/11 documents with TableCell201511 cells.
	/// </summary>
	[DataContract(Namespace = Version.V2015_11.Namespace)]
	public class TableRow201511 : ITableRow, IHasGetBackground
	{
		[DataMember]
		public List<TableCell201511> Cells { get; set; }
		[DataMember]
		public Brush2 Background { get; set; }

		public IEnumerable<ITableCell> GetCells()
		{
			return Cells;
		}

		public IBrush GetBackground()
		{
			return Background;
		}

		/// <summary>
		/// Forwards Maximize to each TableCell201511 when Cells is non-null.
		/// </summary>
		public void Maximize()
		{
			if (Cells != null)
			{
				foreach (var cell in Cells)
				{
					cell.Maximize();
				}
			}
		}
	}

	/// <summary>
	/// Row for 2016/03 documents with TableCell201603 cells.
	/// </summary>
	[DataContract(Namespace = Version.V2016_03.Namespace)]
	public class TableRow201603 : ITableRow, IHasGetBackground
	{
		[DataMember]
		public List<TableCell201603> Cells { get; set; }
		[DataMember]
		public Brush2 Background { get; set; }

		public IEnumerable<ITableCell> GetCells()
		{
			return Cells;
		}

		public IBrush GetBackground()
		{
			return Background;
		}

		/// <summary>
		/// Forwards Maximize to each TableCell201603 when Cells is non-null.
		/// </summary>
		public void Maximize()
		{
			if (Cells != null)
			{
				foreach (var cell in Cells)
				{
					cell.Maximize();
				}
			}
		}
	}

	/// <summary>
	/// Row for 2016/06 documents with TableCell201606 cells.
	/// </summary>
	[DataContract(Namespace = Version.V2016_06.Namespace)]
	public class TableRow201606 : ITableRow, IHasGetBackground
	{
		[DataMember]
		public List<TableCell201606> Cells { get; set; }
		[DataMember]
		public Brush2 Background { get; set; }

		public IEnumerable<ITableCell> GetCells()
		{
			return Cells;
		}

		public IBrush GetBackground()
		{
			return Background;
		}

		/// <summary>
		/// Forwards Maximize to each TableCell201606 when Cells is non-null.
		/// </summary>
		public void Maximize()
		{
			if (Cells != null)
			{
				foreach (var cell in Cells)
				{
					cell.Maximize();
				}
			}
		}
	}

	/// <summary>
	/// Text element that simply prints text in the default font / color
	/// </summary>
	[DataContract(Namespace = Version.V2013_03.Namespace)]
    public class TextElement : RunElement, ITextElement
    {
        /// <summary>
        /// Raw text of the run; the class does not check it for null or empty.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// The getter always reports Text whatever was read. The empty setter is there because the
        /// DataContractSerializer needs a setter on a property data member to deserialize it. The
        /// Kind value is written out on serialization, while any value arriving from a document is
        /// discarded.
        /// </summary>
        [DataMember]
        public override ElementKind Kind { get { return ElementKind.Text; } set { } }

    }



    /// <summary>
    /// Text element that simply prints text in the default font / color
    /// </summary>
    [DataContract(Namespace = Version.V2013_09.Namespace)]
    public class TextElement2 : RunElement2, ITextElement
    {
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Same fixed-kind pattern as TextElement, using ElementKind2. The value is serialized and
        /// any incoming value is ignored.
        /// </summary>
        [DataMember]
        public override ElementKind2 Kind { get { return ElementKind2.Text; } set { } }
    }


    /// <summary>
    /// Text element that simply prints text in the default font / color
    /// </summary>
    [DataContract(Namespace = Version.V2013_12.Namespace)]
    public class TextElement3 : RunElement3, ITextElement
    {
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Get-only override with no DataMember attribute in this class, so from this version on
        /// the kind comes only from the class type, not from a settable member.
        /// </summary>
        public override ElementKind2 Kind { get { return ElementKind2.Text; } }
    }



    /// <summary>
    /// Text element that simply prints text in the default font / color
    /// </summary>
    [DataContract(Namespace = Version.V2014_03.Namespace)]
    public class TextElement4 : RunElement4, ITextElement
    {
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Reports Text from the ElementKind4 enumeration used by RunElement4.
        /// </summary>
        public override ElementKind4 Kind { get { return ElementKind4.Text; } }
    }

    /// <summary>
    /// Text element that simply prints text in the default font / color
    /// </summary>
    [DataContract(Namespace = Version.V2014_06.Namespace)]
    public class TextElement5 : RunElement5, ITextElement
    {
        /// <summary>
        /// TextElement5 is in the V2014_06 namespace of RunElement5 and the other version-5
        /// elements, so a 2014/06 document's text elements resolve to it.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Kind is fixed to Text in ElementKind5. TextElement6 and TextElement7 report the same
        /// enumeration value.
        /// </summary>
        public override ElementKind5 Kind { get { return ElementKind5.Text; } }
    }

    /// <summary>
    /// Text element that simply prints text in the default font / color
    /// </summary>
    [DataContract(Namespace = Version.V2014_09.Namespace)]
    public class TextElement6 : RunElement6, ITextElement
    {
        [DataMember]
        public string Text { get; set; }

        public override ElementKind5 Kind { get { return ElementKind5.Text; } }
    }

    /// <summary>
    /// Text element that simply prints text in the default font / color
    /// </summary>
    [DataContract(Namespace = Version.V2014_12.Namespace)]
    public class TextElement7 : RunElement7, ITextElement
    {
        [DataMember]
        public string Text { get; set; }

        public override ElementKind5 Kind { get { return ElementKind5.Text; } }
    }


    /// <summary>
    /// Text element that simply prints text in the default font / color
    /// </summary>
    [DataContract(Namespace = Version.V2015_06.Namespace)]
    public class TextElement8 : RunElement8, ITextElement
    {
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Switches to ElementKind8, so code checking kinds must compare against the enumeration
        /// that matches the element's version.
        /// </summary>
        public override ElementKind8 Kind { get { return ElementKind8.Text; } }
    }

	/// <summary>
	/// Text element that simply prints text in the default font / color
	/// </summary>
	[DataContract(Namespace = Version.V2015_11.Namespace)]
	public class TextElement201511 : RunElement201511, ITextElement
	{
		[DataMember]
		public string Text { get; set; }

		/// <summary>
		/// Fixed Text kind in the 2015/11 enumeration.
		/// </summary>
		public override ElementKind201511 Kind { get { return ElementKind201511.Text; } }
	}

	/// <summary>
	/// Text element that simply prints text in the default font / color
	/// </summary>
	[DataContract(Namespace = Version.V2016_03.Namespace)]
	public class TextElement201603 : RunElement201603, ITextElement
	{
		[DataMember]
		public string Text { get; set; }

		/// <summary>
		/// Fixed Text kind in the 2016/03 enumeration.
		/// </summary>
		public override ElementKind201603 Kind { get { return ElementKind201603.Text; } }
	}

	/// <summary>
	/// Text element that simply prints text in the default font / color
	/// </summary>
	[DataContract(Namespace = Version.V2016_06.Namespace)]
	public class TextElement201606 : RunElement201606, ITextElement
	{
		[DataMember]
		public string Text { get; set; }

		/// <summary>
		/// Fixed Text kind in the 2016/06 enumeration.
		/// </summary>
		public override ElementKind201606 Kind { get { return ElementKind201606.Text; } }
	}

	#region Buttons
	/// <summary>
	/// Button element.
	/// </summary>
	[DataContract(Namespace = Version.V2014_06.Namespace)]
    public class ButtonElement : RunElement5, IButtonElement, IHasGetBackground, IHasGetText, IHasOnClick4
    {
        [DataMember]
        public Brush Background { get; set; }
        [DataMember]
        public Layout.Types.Color BorderColor { get; set; }
        /// <summary>
        /// Plain int with no range check in this class, so negative widths pass through
        /// deserialization unchanged.
        /// </summary>
        [DataMember]
        public int BorderWidth { get; set; }
        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        /// <summary>
        /// Width and Height are Unit values, unlike the GridUnit width used by table columns.
        /// </summary>
        [DataMember]
        public Unit Width { get; set; }        
        [DataMember]
        public Unit Height { get; set; }    
            
        /// <summary>
        /// The text alignments and TextMargin position the label inside the button, not the button
        /// itself.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }     
        [DataMember]
        public Thickness TextMargin { get; set; }

        /// <summary>
        /// Version-5 rich text, returned through GetText as IRichText.
        /// </summary>
        [DataMember]
        public RichText5 Text { get; set; }

        /// <summary>
        /// Handler holding the actions to run on click, serialized with the button.
        /// </summary>
        [DataMember]
        public ActionsEventHandler4 OnClick { get; set; }

        /// <summary>
        /// Fixed Button kind in ElementKind5, shared with ButtonElement2 and ButtonElement3.
        /// </summary>
        public override ElementKind5 Kind { get { return ElementKind5.Button; } }

        public IBrush GetBackground()
        {
            return Background;
        }
        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Returns the OnClick handler as IHasGetActions; null when the document defined no click
        /// handler.
        /// </summary>
        public IHasGetActions GetOnClick()
        {
            return OnClick;
        }
    }

    /// <summary>
    /// Button element.
    /// </summary>
    [DataContract(Namespace = Version.V2014_09.Namespace)]
    public class ButtonElement2 : RunElement6, IButtonElement, IHasGetBackground, IHasGetText, IHasOnClick4
    {
        [DataMember]
        public Brush2 Background { get; set; }
        [DataMember]
        public Layout.Types.Color BorderColor { get; set; }
        [DataMember]
        public int BorderWidth { get; set; }
        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        [DataMember]
        public Unit Width { get; set; }
        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }
        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public RichText6 Text { get; set; }

        [DataMember]
        public ActionsEventHandler4 OnClick { get; set; }

        public override ElementKind5 Kind { get { return ElementKind5.Button; } }

        public IBrush GetBackground()
        {
            return Background;
        }
        public IRichText GetText()
        {
            return Text;
        }

        /// <summary>
        /// Returns the same ActionsEventHandler4 type as ButtonElement, so click handling is shared
        /// across these two versions.
        /// </summary>
        public IHasGetActions GetOnClick()
        {
            return OnClick;
        }

    }

    /// <summary>
    /// Button element.
    /// Note that in version 2014/12, the buttons no longer have 'OnClick'. 
    /// </summary>
    [DataContract(Namespace = Version.V2014_12.Namespace)]
    public class ButtonElement3 : ActionsElement, IButtonElement, IHasGetBackground, IHasGetText
    {
        [DataMember]
        public Brush2 Background { get; set; }
        [DataMember]
        public Layout.Types.Color BorderColor { get; set; }
        [DataMember]
        public int BorderWidth { get; set; }
        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        [DataMember]
        public Unit Width { get; set; }
        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }
        [DataMember]
        public Thickness TextMargin { get; set; }

        /// <summary>
        /// Label uses RichText7, the rich-text type of the 2014/12 contract.
        /// </summary>
        [DataMember]
        public RichText7 Text { get; set; }

        /// <summary>
        /// Still reports ElementKind5.Button even though the class moved to an ActionsElement base.
        /// </summary>
        public override ElementKind5 Kind { get { return ElementKind5.Button; } }

        public IBrush GetBackground()
        {
            return Background;
        }

        public IRichText GetText()
        {
            return Text;
        }
    }

    /// <summary>
    /// Button element.
    /// </summary>
    [DataContract(Namespace = Version.V2015_06.Namespace)]
    public class ButtonElement8 : ActionsElement8, IButtonElement, IHasGetBackground, IHasGetText
    {
        [DataMember]
        public Brush2 Background { get; set; }
        [DataMember]
        public Layout.Types.Color BorderColor { get; set; }
        [DataMember]
        public int BorderWidth { get; set; }
        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        [DataMember]
        public Unit Width { get; set; }
        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }
        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public RichText8 Text { get; set; }

        /// <summary>
        /// Kind comes from ElementKind8, in step with TextElement8.
        /// </summary>
        public override ElementKind8 Kind { get { return ElementKind8.Button; } }

        public IBrush GetBackground()
        {
            return Background;
        }

        public IRichText GetText()
        {
            return Text;
        }
    }

    /// <summary>
    /// Button element.
    /// </summary>
    [DataContract(Namespace = Version.V2015_11.Namespace)]
    public class ButtonElement201511 : ActionsElement201511, IButtonElement, IHasGetBackground, IHasGetText
    {
        [DataMember]
        public Brush2 Background { get; set; }
        [DataMember]
        public Layout.Types.Color BorderColor { get; set; }
        [DataMember]
        public int BorderWidth { get; set; }
        [DataMember]
        public CornerRadius CornerRadius { get; set; }

        [DataMember]
        public Unit Width { get; set; }
        [DataMember]
        public Unit Height { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalTextAlignment { get; set; }
        [DataMember]
        public VerticalAlignment VerticalTextAlignment { get; set; }
        [DataMember]
        public Thickness TextMargin { get; set; }

        [DataMember]
        public RichText201511 Text { get; set; }

        /// <summary>
        /// Fixed Button kind in the 2015/11 enumeration.
        /// </summary>
        public override ElementKind201511 Kind { get { return ElementKind201511.Button; } }

        public IBrush GetBackground()
        {
            return Background;
        }

        public IRichText GetText()
        {
            return Text;
        }
    }

	/// <summary>
	/// Button element.
	/// </summary>
	[DataContract(Namespace = Version.V2016_03.Namespace)]
	public class ButtonElement201603 : ActionsElement201603, IButtonElement, IHasGetBackground, IHasGetText
	{
		[DataMember]
		public Brush2 Background { get; set; }
		[DataMember]
		public Layout.Types.Color BorderColor { get; set; }
		[DataMember]
		public int BorderWidth { get; set; }
		[DataMember]
		public CornerRadius CornerRadius { get; set; }

		[DataMember]
		public Unit Width { get; set; }
		[DataMember]
		public Unit Height { get; set; }

		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment { get; set; }
		[DataMember]
		public VerticalAlignment VerticalTextAlignment { get; set; }
		[DataMember]
		public Thickness TextMargin { get; set; }

		[DataMember]
		public RichText201603 Text { get; set; }

		/// <summary>
		/// Fixed Button kind in the 2016/03 enumeration.
		/// </summary>
		public override ElementKind201603 Kind { get { return ElementKind201603.Button; } }

		public IBrush GetBackground()
		{
			return Background;
		}

		/// <summary>
		/// Upcasts the RichText201603 label to IRichText; null when no label was serialized.
		/// </summary>
		public IRichText GetText()
		{
			return Text;
		}
	}
	#endregion
}
