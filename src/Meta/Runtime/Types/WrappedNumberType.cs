/*
 * Presents a number type that answers every range, length, limit, validation and key question by
 * passing it to the wrapped original through OriginalNumber. Only the special-answer settings or
 * set key belong to the wrapper, and WrappedValueType keeps them.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	/// <summary>
	/// Number wrapper; ranges, lengths, limits, validation and keys are all read from the original.
	/// </summary>
	internal class WrappedNumberType : WrappedValueType, INumberType
	{
		/// <summary>
		/// The base constructor stores a non-null specialAnswerSetId as a key for later lookup.
		/// Otherwise it keeps the given settings, or merges them with the original's when the
		/// original is outside a datamodel.
		/// </summary>
		internal WrappedNumberType(INumberType other, ISpecialAnswerSettingCollection settings, string specialAnswerSetId) :
			base(other, settings, specialAnswerSetId)
		{
		}


		/// <summary>
		/// The as-cast yields null when Original is not an INumberType.
		/// </summary>
		private INumberType OriginalNumber { get { return Original as INumberType; } }


		#region INumberType Members


		public PritaNor.Blaise.Meta.Runtime.Types.INumberRangeCollection Ranges { get { return OriginalNumber.Ranges; } }


		public int? MaxLength { get { return OriginalNumber.MaxLength; } }


		public decimal? MinValue { get { return OriginalNumber.MinValue; } }


		public decimal? MaxValue { get { return OriginalNumber.MaxValue; } }


		public string ToKeyValue(decimal value)
		{
			return OriginalNumber.ToKeyValue(value);
		}


		public bool IsValid(decimal value)
		{
			return OriginalNumber.IsValid(value);
		}


		public int KeyLength { get { return OriginalNumber.KeyLength; } }


		public int GetMaxLength()
		{
			return OriginalNumber.GetMaxLength();
		}

		#endregion
	}
}
