/*
 * Input control for set-typed answers. When the value type is a set, InitSystemTexts adds a
 * cardinality note carrying the count, only if a count is defined, followed by invalid-value,
 * duplicate-value and too-many-values texts; other value types add none. Its default font
 * definition is built with false.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Layout.TextMarkup;

namespace PritaNor.Blaise.Layout.Controls
{
	public class SetTextBox : BorderInputControl
	{
		public override ControlKind Kind
		{
			get { return ControlKind.SetTextBox; }
		}

		protected override void InitSystemTexts(ValueType valuetype)
		{
			ISetType setValueType = valuetype as ISetType;
			if (setValueType != null)
			{
				if (setValueType.Cardinality.HasValue)
					SystemTexts.Add(new SystemText() { Key = "txtAnswerSetCardinalInfo", ParametersAsString = setValueType.Cardinality.Value.ToString() });
				SystemTexts.Add(new SystemText() { Key = "txtAnswerSetInvalidValue" });
				SystemTexts.Add(new SystemText() { Key = "txtAnswerSetDuplicateValue" });
				SystemTexts.Add(new SystemText() { Key = "txtTooManyValuesInSet" });
			}
		}

		public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
		{
			return new StyleableFontDefinition(false);
		}
	}
}
