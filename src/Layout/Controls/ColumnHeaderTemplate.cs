/*
 * Defines the page-part template for column headers, with a 400 by 50 design size and three
 * built-in variants. The design size is written out only when it differs from the value set in
 * InitProperties. CreateBlaiseDefault adds the shared part first: a panel with a left border,
 * holding a field text that shows the short display name, in one star-sized column. Variant 1 adds
 * a second row with an answer-list area for category and special-answer texts, and is limited to
 * category fields. Variant 2 stretches the panel over two rows.
 */
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
	public class ColumnHeaderTemplate : AutomaticPagePartTemplate
	{
		public const string ElementName = "ColumnHeaderTemplate";

		internal const string EnumerationColumnHeader = "EnumerationColumnHeader";
		internal const string TwoRowsColumnHeader = "TwoRowsColumnHeader";

		public ColumnHeaderTemplate()
			: this(false)
		{
		}

		/// <summary>
		/// When createDefault is true, the grid starts with one column and one row of undefined
		/// size.
		/// </summary>
		public ColumnHeaderTemplate(bool createDefault)
			: base(true, ControlRestrictionMode.None)
		{
			if (createDefault)
			{
				Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
				Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
			}
		}

		protected override void InitProperties()
		{
			base.InitProperties();

			DesignWidth.SetTypedExplicit(400);
			DesignHeight.SetTypedExplicit(50);
		}

		public override TemplateTarget AppliesTo
		{
			get { return TemplateTarget.ColumnHeader; }
		}

		/// <summary>
		/// Tied to the 400 set in InitProperties, so a changed default must be changed in both
		/// places.
		/// </summary>
		public override bool ShouldSerializeDesignWidthProperty()
		{
			return DesignWidth.TypedValue != 400;
		}

		public override bool ShouldSerializeDesignHeightProperty()
		{
			return DesignHeight.TypedValue != 50;
		}

		#region AutomaticPageTemplate members

		/// <summary>
		/// Matches the three names from DefaultName: 0 gives Default, 1 gives enumeration and 2
		/// gives two rows.
		/// </summary>
		protected override int DefaultCount
		{
			get { return 3; }
		}

		protected override string DefaultName(int index)
		{
			// Index 0 and any index other than 1 or 2 fall through to "Default".
			switch (index)
			{
				case 1:
					return EnumerationColumnHeader;
				case 2:
					return TwoRowsColumnHeader;
				default:
					return "Default";
			}
		}

		protected override string DefaultDescription(int index)
		{
			switch (index)
			{
				case 1:
					return "Enumeration column header";
				case 2:
					return "Column header for two rows";
				default:
					return "Default Column Header Template";
			}
		}

		public override void CreateBlaiseDefault(int index)
		{
			base.CreateBlaiseDefault(index);

			// One value sets both the control's and the text's vertical alignment, so the
			// description sits centred both ways.
			const VerticalAlignment shared = VerticalAlignment.Center;

			var item = new Panel();
			// Only the left edge gets a border of 1.
			item.BorderWidth.SetTypedExplicit(new Thickness {Left = 1});

			var description = new FieldText();
			description.RoleName.SetTypedExplicit("Description");
			description.SelectedName.TypedValue = DisplayName.Short;
			description.HorizontalAlignment.SetTypedExplicit(HorizontalAlignment.Left);
			description.VerticalAlignment.SetTypedExplicit(shared);
			description.HorizontalTextAlignment.SetTypedExplicit(HorizontalAlignment.Left);
			description.VerticalTextAlignment.SetTypedExplicit(shared);

			item.Child = description;
			Items.Add(item);

			Columns.TypedValue.Add(new Column(GridUnit.Star(1)));

			switch (index)
			{
				case 1:
					var areaInCategories = new AnswerListArea();
					areaInCategories.Name.SetTypedExplicit("OptionTexts");
					// RowIndex 1 points to the second row, which the RowCount of 2 below creates.
					areaInCategories.RowIndex.SetTypedExplicit(new Cardinal(1));
					areaInCategories.Arrangement.SetTypedExplicit(new PlaceholderArrangement(PlaceholderArrangementType.Fill));
					areaInCategories.ReserveSpace.SetTypedExplicit(true);

					areaInCategories.DefaultTemplates.Add(new TemplateReferenceProperty {Kind = TemplateTarget.CategoryText, Name = "CategoryText"});
					areaInCategories.DefaultTemplates.Add(new TemplateReferenceProperty {Kind = TemplateTarget.SpecialAnswerText, Name = "SpecialAnswerText"});

					Items.Add(areaInCategories);

					RowCount = 2;

					// Limits this variant to fields whose data type is Enumeration or Set.
					ApplicabilityCondition.TypedValue = ConditionHelper.GetIsCategoryField();

					break;

				case 2:
					// The panel covers both rows, and no other item is added.
					item.RowSpan.SetTypedExplicit(new Cardinal(2));

					RowCount = 2;
					break;
			}
		}

		#endregion AutomaticPageTemplate members
	}
}
