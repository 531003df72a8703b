/*
 * Wraps an integer type, forwarding the index-type facts (whether it is one, its minimum and its
 * optional maximum) to the original. The base classes supply the special-answer settings.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
	internal class WrappedIntegerType : WrappedNumberType, IIntegerType, IIndexType
	{
		internal WrappedIntegerType(IIntegerType other, ISpecialAnswerSettingCollection settings, string specialAnswerSetId):
			base(other, settings, specialAnswerSetId)
		{
		}


        private IIntegerType OriginalInteger { get { return Original as IIntegerType; } }

        public bool IsIndexType { get { return OriginalInteger.IsIndexType; } }

        #region IIndexType Members

        public int MinIndex
        {
            // Casts the original to IIndexType, so it relies on the original integer type also
            // implementing it.
            get { return (Original as IIndexType).MinIndex; }
        }

        public int? MaxIndex
        {
            get { return (Original as IIndexType).MaxIndex; }
        }

        #endregion
    }
}
