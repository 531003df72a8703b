/*
 * Wraps a real type, forwarding its optional decimal count to the original, while the base classes
 * supply the special-answer settings.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class WrappedRealType : WrappedNumberType, IRealType
	{
		internal WrappedRealType(IRealType other, ISpecialAnswerSettingCollection settings, string specialAnswerSetId) : base(other, settings, specialAnswerSetId)
		{
		}


		private IRealType OriginalReal { get { return Original as IRealType; } }


		#region IRealType Members

		public int? Decimals { get { return OriginalReal.Decimals; } }

		#endregion
	}
}
