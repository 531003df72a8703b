/*
 * Builds the special-answer layout templates, mainly the five built-in defaults.
 * CreateBlaiseDefault takes an index from 0 to 4, adds grid columns, a check box or radio button
 * and a SpecialAnswerText, and may wrap them in a bordered panel. The helpers below choose the
 * control type and the applicability condition for each index. The design size defaults to 300 by
 * 50, and the serialisation checks compare against those same numbers.
 */
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>SpecialAnswerTemplate is the parent element for automatic generation of an special answer.</summary>
	/// <seealso cref="Controls.SpecialAnswerCheckBox"/>
	/// <seealso cref="SpecialAnswerRadioButton"/>
	public class SpecialAnswerTemplate : FieldPartTemplate
	{
		/// <summary>The deserialisable element SpecialAnswerTemplate.</summary>
		public const string ElementName = "SpecialAnswerTemplate";

		/// <summary>The deserialisable element SpecialAnswerRadionButton.</summary>
		public const string RadioButtonName = "SpecialAnswerRadioButton";

		/// <summary>The deserialisable element SpecialAnswerCheckBox.</summary>
		public const string CheckBoxName = "SpecialAnswerCheckBox";

		public const string SpecialAnswerTextName = "SpecialAnswerText";

		#region Construction

		/// <summary>Constructor for a new <c>SpecialAnswerTemplate</c> instance.</summary>
		public SpecialAnswerTemplate()
			: this(false)
		{}

		/// <summary>Constructor for a new <c>SpecialAnswerTemplate</c> instance.</summary>
		public SpecialAnswerTemplate(bool createDefault)
			: base(true)
		{
			// A template built by GenerateDefaultSpecialAnswerTemplate starts with one undefined
			// column and one undefined row. The parameterless constructor starts with none.
			if (createDefault == true)
			{
				this.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
        this.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
			}
		}


		/// <summary>Initialises the properties.</summary>
		protected override void InitProperties()
		{
			base.InitProperties();

			// These defaults must match the values tested in ShouldSerializeDesignWidthProperty
			// and ShouldSerializeDesignHeightProperty, so that only changed sizes are written out.
			this.DesignWidth.SetTypedExplicit(300);
			this.DesignHeight.SetTypedExplicit(50);
		}


		#endregion construction


		#region Basic properties

		/// <summary>Gets the target that this <c>SpecialAnswerTemplate</c> applies to.</summary>
		/// <returns>Always the <see cref="TemplateTarget.SpecialAnswer"/>.</returns>
		public override TemplateTarget AppliesTo
		{
			get
			{
				return TemplateTarget.SpecialAnswer;
			}
		}


    /// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
		public override bool ShouldSerializeDesignWidthProperty()
		{
			return this.DesignWidth.TypedValue != 300;
		}


    /// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
		public override bool ShouldSerializeDesignHeightProperty()
		{
			return this.DesignHeight.TypedValue != 50;
		}

		#endregion Basic properties


		#region Blaise Defaults
		protected override int DefaultCount
		{
			get
			{
				// The switches in this class give distinct results for indices 0 through 4.
				return 5;
			}
		}

		public static SpecialAnswerTemplate GenerateDefaultSpecialAnswerTemplate()
		{
			return new SpecialAnswerTemplate(true);
		}


    /// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
		protected override string DefaultName(int index)
		{
			switch (index)
			{
				case 1:
          return "SetSpecialAnswerTemplate";
				case 2:
          return SpecialAnswerTemplate.RadioButtonName;
				case 3:
          return SpecialAnswerTemplate.CheckBoxName;
				case 4:
					return SpecialAnswerTemplate.SpecialAnswerTextName;
				default:
					return "Default";
			}
		}

    /// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
		protected override string DefaultDescription(int index)
		{
			switch (index)
			{
				case 1:
					return "Set Special Answer Template";
				case 2:
					return "Special Answer RadionButton";
				case 3:
					return "Special Answer CheckBox";
				case 4:
					return "Special Answer Text";
				default:
					return "Default Special Answer Template";
			}
		}


        /// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
		private static SpecialAnswerControl CreateSpecialAnswerControl(int index)
		{
			// Indices 1 and 3 are the variants that GetCondition limits to Set-typed special
			// answers, so those get a check box; all other indices get a radio button.
			if (index == 1 || index == 3)
			{
				return new SpecialAnswerCheckBox();
			}
      return new SpecialAnswerRadioButton();
		}

    /// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
		private static Expression GetCondition(int index)
		{
			switch (index)
			{
				// Index 4 has no condition and no check box or radio button, only the text.
				case 1:
        case 3:
          return ConditionHelper.GetSpecialAnswerHasDataType(DataType.Set);
				case 4:
					return null;
				default:
          return ExpressionHelper.GetNot(ConditionHelper.GetSpecialAnswerHasDataType(DataType.Set));
			}
		}

    /// <skipcommentlint>Following guidelines. StyleCop cannot capture this.</skipcommentlint>
		public override void CreateBlaiseDefault(int index)
		{
			base.CreateBlaiseDefault(index);

			Panel panel = null;

			// Indices 2, 3 and 4 wrap their content in a panel with a left and top border of 1.
			// Index 0 and index 1 place items straight into the grid.
			if (index > 1)
			{
				panel = new Panel();
				Thickness borderWidth = new Thickness { Left = 1, Top = 1 };
				panel.BorderWidth.SetTypedExplicit(borderWidth);
			}

			// Example: index 2 adds a 15-pixel column and a radio button centred in the panel, and
			// no text. Index 3 does the same with a check box.
			if (index != 4)
			{
				this.Columns.TypedValue.Add(new Column(GridUnit.Pixel(15)));

				SpecialAnswerControl control = SpecialAnswerTemplate.CreateSpecialAnswerControl(index);

				if (panel != null)
				{
					if (index > 0)
						control.HorizontalAlignment.SetTypedExplicit(Types.HorizontalAlignment.Center);

					control.VerticalAlignment.SetTypedExplicit(Types.VerticalAlignment.Center);
					
					panel.Child = control;
				}
				else
				{
					this.Items.Add(control);
				}
			}

			// Text is added only for indices 0, 1 and 4. A panel holds one child, and this branch
			// and the control branch both run only for 0 and 1, where the panel is null.
			if (index < 2 || index > 3)
			{
				// The star column takes the space left after the 15-pixel control column, so the
				// text sits in column index 1 next to the control.
				this.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));

				SpecialAnswerText text = new SpecialAnswerText();
				text.ColumnIndex.SetTypedExplicit(new Cardinal(1));
				text.Width.SetTypedExplicit(Unit.Auto());
				text.VerticalAlignment.SetTypedExplicit(Types.VerticalAlignment.Center);

				// For index 4 the text is centred within the panel. For indices 0 and 1 it is
				// stretched to fill its column.
				if (index == 4)
				{
					text.HorizontalAlignment.SetTypedExplicit(Types.HorizontalAlignment.Center);
					text.HorizontalTextAlignment.SetTypedExplicit(Types.HorizontalAlignment.Center);
					text.VerticalTextAlignment.SetTypedExplicit(Types.VerticalAlignment.Center);
				}
				else
				{
					text.Width.SetTypedExplicit(Unit.Stretch());
				}

				if (panel != null)
				{
					panel.Child = text;
				}
				else
				{
					this.Items.Add(text);
				}
			}



		if (panel != null)
				this.Items.Add(panel);

			// The condition is set last, after base.CreateBlaiseDefault and the layout steps, and
			// replaces any earlier value.
			this.ApplicabilityCondition.TypedValue = SpecialAnswerTemplate.GetCondition(index);
		}
		#endregion Blaise Defaults
	}
}
