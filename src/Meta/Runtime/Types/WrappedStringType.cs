/*
 * Wraps a string type, forwarding maximum length, validation, key formatting and cut-off to the
 * original, while WrappedValueType supplies the special-answer settings.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class WrappedStringType : WrappedValueType, IStringType
	{
		internal WrappedStringType(IStringType other, ISpecialAnswerSettingCollection settings, string specialAnswerSetId) :
			base(other, settings, specialAnswerSetId)
		{
		}


		private IStringType OriginalString { get { return Original as IStringType; } }


		#region IStringType Members


		public int? MaxLength { get { return OriginalString.MaxLength; } }


		public bool IsValid(string value)
		{
			return OriginalString.IsValid(value);
		}


		public string ToKeyValue(string value)
		{
			return OriginalString.ToKeyValue(value);
		}


		/// <summary>
		/// cutOff reports whatever the original sets for this value.
		/// </summary>
		public string CutOffValueIfNeeded(string value, bool checkForCutOff, out bool cutOff)
		{
			return OriginalString.CutOffValueIfNeeded(value, checkForCutOff, out cutOff);
		}

		#endregion
	}
}
