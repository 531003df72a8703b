namespace PritaNor.Blaise.Meta.Runtime.Types
{
    using System;
    using PritaNor.Blaise.Meta.Runtime;
    using PritaNor.Blaise.Meta.Runtime.Texts;
    using PritaNor.Blaise.Meta.Runtime.Statements;
    using PritaNor.Blaise.Meta.Runtime.RoutePaths;
    using PritaNor.Blaise.Meta.Model;
    using Checksum = PritaNor.Blaise.Meta.Runtime.Checksum;
    using ChecksumKind = PritaNor.Blaise.Meta.Runtime.ChecksumKind;

    /// <summary>
    /// This type represents the Blaise Array type.
    /// The base type of an array must have a range in its own definition (integer or enumeration)
    /// so that an array can have a range defined on its own datatype (in the object definition), which modifies the range of its index type.
    /// </summary>
    internal class ArrayTypeView : ComposedTypeView, IArrayType
    {
        private IArrayType _arrayType;

        internal ArrayTypeView(IArrayType arrayType, PreparedDatamodelView datamodelView)
            : base(arrayType, datamodelView)
        {
            _arrayType = arrayType;
        }

        #region IArrayType Members

        public IBaseTypeName IndexType
        {
            get { return _arrayType.IndexType; }
        }

        #endregion

        #region ComposedTypeView Members

        public override TypeStructure TypeStructure
        {
            get { return TypeStructure.Array; }
        }

        /// <summary>
        /// Must match ArrayType.UpdateChecksum so views and prepared types give equal checksums.
        /// </summary>
        public override void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);

            // The cast yields null for an index type that is not a BaseTypeName, and the next line
            // would then throw.
            BaseTypeName indexType = IndexType as BaseTypeName;
            if (Types.ComposedType.IsLibraryChecksum(kind) || !indexType.IsLocalTypeName(MetaEntity))
            {
                indexType.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            }
            else
            {
                IUpdateChecksum o = MetaEntity.GetType(IndexType) as IUpdateChecksum;
                if (o != null)
                {
                    o.UpdateChecksum(checksum, kind, false, hasSpecialAnswers);
                }
            }
        }

        #endregion

    }
}
