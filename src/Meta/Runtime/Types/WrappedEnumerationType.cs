/*
 * Wraps an enumeration type: categories, text type, key length, validation and key formatting all
 * come from the original, and WrappedValueType supplies the special-answer settings. The
 * mode-aware members work even when the original has no per-mode texts.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class WrappedEnumerationType : WrappedValueType, IMultiModeEnumerationType
	{
		internal WrappedEnumerationType(IEnumerationType original, ISpecialAnswerSettingCollection firstSettings, string specialAnswerSetId):
			base(original, firstSettings, specialAnswerSetId)
		{
		}


		private IEnumerationType OriginalEnum { get { return Original as IEnumerationType; } }


		private IMultiModeEnumerationType OriginalMultiMode { get { return Original as IMultiModeEnumerationType; } }


		#region IEnumerationType Members


		public PritaNor.Blaise.Meta.Runtime.Types.ICategoryCollection Categories { get { return OriginalEnum.Categories; } }


		public PritaNor.Blaise.Meta.Runtime.Types.EnumTextType TextType { get { return OriginalEnum.TextType; } }


		public int KeyLength { get { return OriginalEnum.KeyLength; } }


		public bool IsValid(int value)
		{
			return OriginalEnum.IsValid(value);
		}


		public string ToKeyValue(int value)
		{
			return OriginalEnum.ToKeyValue(value);
		}

		#endregion

		#region IMultiModeEnumerationType Members

		/// <summary>
		/// An original that is not multi-mode has one text type, which is returned for every mode
		/// name.
		/// </summary>
		public PritaNor.Blaise.Meta.Runtime.Types.EnumTextType GetTextType(string mode)
		{
			IMultiModeEnumerationType original = OriginalMultiMode;
			if (original != null)
				return original.GetTextType(mode);
			else
				return this.TextType;
		}

		/// <summary>
		/// Returns false when the original is not multi-mode, even if its single TextType equals
		/// the argument.
		/// </summary>
		public bool ContainsTextType(Types.EnumTextType textType)
		{
			IMultiModeEnumerationType original = OriginalMultiMode;
			return (original != null && original.ContainsTextType(textType));
		}

		#endregion
	}
}
