/*
 * An automatic page-part template that targets response values. It offers six default variants,
 * each pairing an input control with a condition on the bound field. With createDefault set, it
 * starts with one row and one column of undefined size. Its design size defaults to 200 by 50, and
 * that size is serialized only when changed. DefaultName, DefaultDescription and
 * CreateBlaiseDefault share one index scheme, in which 0 to 4 are specific controls and any other
 * index gives the time control.
 */
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
	/// <summary>
	/// Response auto template for generating Blaise layout templates based on CMS data type.
	/// </summary>
	public class ResponseValueTemplate : AutomaticPagePartTemplate
	{
		public const string ElementName = "ResponseValueTemplate";

		public ResponseValueTemplate()
			: this(false)
		{ }

		/// <summary>
		/// The parameterless constructor passes false, giving an empty grid; only
		/// GenerateDefaultResponseValueTemplate asks for the single row and column.
		/// </summary>
		public ResponseValueTemplate(bool createDefault)
			: base(true, ControlRestrictionMode.None)
		{
			if (createDefault)
			{
				this.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
				this.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
			}
		}

		protected override void InitProperties()
		{
			base.InitProperties();
			
			// These values must stay equal to the ones the ShouldSerialize methods compare
			// against, or defaults would be written to the XML.
			this.DesignWidth.SetTypedExplicit(200);
			this.DesignHeight.SetTypedExplicit(50);
		}

		public override TemplateTarget AppliesTo
		{
			get { return TemplateTarget.ResponseValue; }
		}

		public override bool ShouldSerializeDesignWidthProperty()
		{
			return this.DesignWidth.TypedValue != 200;
		}

		public override bool ShouldSerializeDesignHeightProperty()
		{
			return this.DesignHeight.TypedValue != 50;
		}

		/// <summary>
		/// Six variants: indexes 0 to 4 each have their own case, and index 5 is served by the
		/// default branch of every switch.
		/// </summary>
		protected override int DefaultCount
		{
			get { return 6; }
		}

		public static ResponseValueTemplate GenerateDefaultResponseValueTemplate()
		{
			return new ResponseValueTemplate(true);
		}

		protected override string DefaultName(int index)
		{
			switch (index)
			{
				case 0:
					return "LookupControl";
				case 1:
					return "ClassificationControl";
				case 2:
					return "DateControl";
				case 3:
					return "NumberTextBox";
				case 4:
					return "StringTextBox";
				default:
					return "TimeControl";
			}
		}

		protected override string DefaultDescription(int index)
		{
			switch (index)
			{
				case 0:
					return "Lookup Control";
				case 1:
					return "Classification Control";
				case 2:
					return "Date Control";
				case 3:
					return "Number Textbox";
				case 4:
					return "String Textbox";
				default:
					return "Time Control";
			}
		}

		/// <summary>
		/// The base class runs first, then this template sets the applicability condition for the
		/// chosen variant and adds its control to Items. For example, index 3 adds a NumberTextBox
		/// that applies when the field is Integer or Real.
		/// </summary>
		public override void CreateBlaiseDefault(int index)
		{
			base.CreateBlaiseDefault(index);
			
			InputControl ctrl;

			switch (index)
			{
				case 0:
					ctrl = new LookupControl();
					// Index 0 applies when Lookup appears among the field definition's
					// UsedRouteMethods.
					ApplicabilityCondition.TypedValue = ExpressionHelper.GetIn(
						new AtomicNameExpression(RouteMethod.Lookup.ToString()),
						new ComposedNameExpression() { Child = "UsedRouteMethods", Parent = ConditionHelper.GetFieldDefinition() });
					break;
				case 1:
					ctrl = new ClassificationControl();
					ApplicabilityCondition.TypedValue = ConditionHelper.GetHasDataType(DataType.Classification);
					break;
				case 2:
					ctrl = new DateControl();
					ApplicabilityCondition.TypedValue = ConditionHelper.GetHasDataType(DataType.Date);
					break;
				case 3:
					ctrl = new NumberTextBox();
					ApplicabilityCondition.TypedValue = ExpressionHelper.GetOr(
						ConditionHelper.GetHasDataType(DataType.Integer),
						ConditionHelper.GetHasDataType(DataType.Real));
					break;
				case 4:
					ctrl = new StringTextBox();
					ApplicabilityCondition.TypedValue = ConditionHelper.GetHasDataType(DataType.String);
					break;
				default:
					ctrl = new TimeControl();
					ApplicabilityCondition.TypedValue = ConditionHelper.GetHasDataType(DataType.Time);
					break;
			}

			this.Items.Add(ctrl);
		}
	}
}
