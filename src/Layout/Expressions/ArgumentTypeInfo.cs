using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Expressions
{
    /// ------------------------------------------------------------------------
    /// <summary> Collection of ArgumentTypInfo used to describe a signature</summary>
    /// ------------------------------------------------------------------------
    class ArgumentTypeInfoCollection : List<ArgumentTypeInfo>, IArgumentTypeInfoCollection
    {
        /// <summary>
        /// Explicit implementation narrows the indexer to the interface type while the List indexer
        /// stays usable internally.
        /// </summary>
        IArgumentTypeInfo IArgumentTypeInfoCollection.this[int index] { get { return this[index]; } }

        IEnumerator<IArgumentTypeInfo> IEnumerable<IArgumentTypeInfo>.GetEnumerator()
        {
            // Casting to IEnumerable of ArgumentTypeInfo picks the List enumerator; without the
            // cast this method would call itself and recurse.
            return ((IEnumerable<ArgumentTypeInfo>)this).GetEnumerator();
        }
    }

    /// ------------------------------------------------------------------------
    /// <summary> used to describe the type of an argument of a signature and whether it is optional</summary>
    /// ------------------------------------------------------------------------
    class ArgumentTypeInfo : IArgumentTypeInfo
    {
        private System.Type _argType;
        private bool _isOptional;

        /// <summary>
        /// Arguments default to required; the type is stored as given, null included.
        /// </summary>
        internal ArgumentTypeInfo(Type argType, bool isOptional=false)
        {
            _argType = argType;
            _isOptional = isOptional;
        }

        public System.Type ArgumentType { get { return _argType; } }
        public bool IsOptional { get { return _isOptional; } }
    }
}
