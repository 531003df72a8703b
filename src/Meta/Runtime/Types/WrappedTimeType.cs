/*
 * Wraps a time type, forwarding time validation and key formatting to the original, while
 * WrappedValueType supplies the special-answer settings.
 */
using System;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class WrappedTimeType : WrappedValueType, ITimeType 
	{
		internal WrappedTimeType(ITimeType original, ISpecialAnswerSettingCollection firstSettings, string specialAnswerSetId):
			base(original, firstSettings, specialAnswerSetId)
		{
		}


		#region ITimeType Members

		public bool IsValid(DateTime value)
		{
			return (Original as ITimeType).IsValid(value);
		}

		public string ToKeyValue(DateTime value)
		{
			return (Original as ITimeType).ToKeyValue(value);
		}

		#endregion
	}
}
