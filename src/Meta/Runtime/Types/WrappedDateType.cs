/*
 * Wraps a date type, forwarding date validation and key formatting to the original, while
 * WrappedValueType supplies the special-answer settings.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class WrappedDateType : WrappedValueType, IDateType
	{
		internal WrappedDateType(IDateType original, ISpecialAnswerSettingCollection firstSettings, string specialAnswerSetId):
			base(original, firstSettings, specialAnswerSetId)
		{
		}


		#region IDateType Members

		public bool IsValid(DateTime value)
		{
			return (Original as IDateType).IsValid(value);
		}

		public string ToKeyValue(DateTime value)
		{
			return (Original as IDateType).ToKeyValue(value);
		}

		#endregion
	}
}
