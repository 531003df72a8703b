/*
 * Defines the table template and a whole-file XmlException. A TableTemplate has a default design
 * size of 400 by 200, which is left out of the XML. It offers two built-in defaults: index 1 is a
 * radio-button list table and any other index is the plain default. CreateBlaiseDefault builds a
 * bordered panel holding a two-row, two-column grid, whose header and rows areas list the
 * templates to try in order.
 */
using System;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;
using System.Diagnostics.CodeAnalysis;
using PritaNor.Blaise.Layout.RenderInformation;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
	public class TableTemplate : NewPageTemplate
	{
		public const String ElementName = "TableTemplate";
        internal const String radioButtonListTableName = "RadioButtonListTable";

		public TableTemplate()
			: this(false)
		{
		}

		/// <summary>
		/// With createDefault true, one undefined-width column and one undefined-height row are
		/// added; otherwise both lists stay as the base leaves them.
		/// </summary>
		public TableTemplate(Boolean createDefault) : base(true)
        {
			if (createDefault)
			{
				//Warning! Keep in sync with GenerateDefaultTableTemplate()
				Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
				Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
			}
		}
		
		public override TemplateTarget AppliesTo
		{
			get { return TemplateTarget.Table; }
		}

		protected override void InitProperties()
		{
			base.InitProperties();
			// These explicit values match the ShouldSerialize overrides below, so a design size of
			// exactly 400 by 200 is left out of the XML.
			DesignWidth.SetTypedExplicit(400);
			DesignHeight.SetTypedExplicit(200);
		}
		
		public override Boolean ShouldSerializeDesignWidthProperty() {
			return DesignWidth.TypedValue != 400;
		}
		
		public override Boolean ShouldSerializeDesignHeightProperty() {
			return DesignHeight.TypedValue != 200;
		}

		/// <summary>
		/// Two built-in defaults; DefaultName and DefaultDescription treat index 1 as the
		/// radio-button list table and any other index as the plain default.
		/// </summary>
		protected override int DefaultCount
		{
			get { return 2; }
		}
		
		public static TableTemplate GenerateDefaultTableTemplate()
		{
			return new TableTemplate(true);
		}

		protected override string DefaultName(int index)
		{
			return (index == 1) ? radioButtonListTableName : "Default";
		}

		protected override string DefaultDescription(int index)
		{
			return (index== 1) ? "Radiobutton list table" : "Default Table Template";
		}

		public override void CreateBlaiseDefault(Int32 index) {
			base.CreateBlaiseDefault(index);
			
			var grid = new Grid();
			// The Auto width is replaced at once by Stretch, so the grid ends up stretching.
			grid.Width.SetTypedExplicit(Unit.Auto());
			grid.Width.SetTypedExplicit(Unit.Stretch());
			// In this 2 by 2 grid, the column headers go in column 1, the row headers in row 1,
			// and the rows area in cell row 1, column 1.
			grid.RowCount = 2;
			grid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
			grid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));

			var columnHeaders = new ColumnHeadersArea();
			columnHeaders.Name.SetTypedExplicit("ColumnHeaders");
			columnHeaders.ColumnIndex.SetTypedExplicit(new Cardinal(1));
			if (index == 1)
			{
			// Only the radio-button list default gives its column headers two enumeration header
			// templates, listed in order.
			columnHeaders.DefaultTemplates.Add(new TemplateReferenceProperty
				{
					Kind = TemplateTarget.EnumerationColumnHeaderTemplates,
					Name = "EnumerationColumnHeader"
				});
			columnHeaders.DefaultTemplates.Add(new TemplateReferenceProperty
				{
					Kind = TemplateTarget.EnumerationColumnHeaderTemplates,
					Name = "TwoRowsColumnHeader"
				});
			}
			grid.Children.Add(columnHeaders);

			var rowHeaders = new RowHeadersArea();
			rowHeaders.Name.SetTypedExplicit("RowHeaders");
			rowHeaders.RowIndex.SetTypedExplicit(new Cardinal(1));
			grid.Children.Add(rowHeaders);

			var rows = new TableRowsArea();
			rows.Name.SetTypedExplicit("TableRows");
			rows.Arrangement.SetTypedExplicit(new PlaceholderArrangement(PlaceholderArrangementType.Row));
			rows.RowIndex.SetTypedExplicit(new Cardinal(1));
			rows.ColumnIndex.SetTypedExplicit(new Cardinal(1));
			if (index == 1)
			{
				// For index 1, two radio-button list entries come before the Table entry, which is
				// added for every index.
				rows.DefaultTemplates.Add(new TemplateReferenceProperty
				{
					Kind = TemplateTarget.EnumerationRowTemplates,
					Name = "RadioButtonListRow"
				});
				rows.DefaultTemplates.Add(new TemplateReferenceProperty
				{
					Kind = TemplateTarget.TableRowTemplates,
					Name = "RadioButtonList"
				});
			}
			rows.DefaultTemplates.Add(new TemplateReferenceProperty
			{
				Kind = TemplateTarget.TableRowTemplates,
				Name = "Table"
			});
			grid.Children.Add(rows);

			var content = new Panel();
			// The grid sits inside a panel with border width 2, and that panel is appended to
			// Items.
			content.SetBorderWidth(2);
			content.Child = grid;
			Items.Add(content);
		}
	}

	/// <summary>
	/// A XML whole file processing error has occured (e.g. appliestotype mismatch)
	/// </summary>
	public class XmlException : Exception
	{
		public XmlException(String message) : base(message)	{}
	}
}
