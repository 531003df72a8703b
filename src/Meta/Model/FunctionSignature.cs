using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// Denotes a function signature.
    /// </summary>
    public class FunctionSignature : IFunctionSignature
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionSignature"/> class.
        /// </summary>
        /// <param name="returnType">Type of the return.</param>
        /// <param name="argumentTypes">The argument types.</param>
        public FunctionSignature(FunctionType returnType, FunctionType[] argumentTypes) 
        {
            // The array is copied into a new list, so the shared static arrays passed in are not
            // aliased. A null array throws from the List constructor.
            _returnType = returnType;
            _argumentTypes = new List<FunctionType>(argumentTypes);
        }

        #endregion Constructors

        #region IFunctionSignature Members

        /// <summary>
        /// Gets Type of the return.
        /// </summary>
        /// <value>Type of the return.</value>
        public FunctionType ReturnType
        {
            get { return _returnType; }
        }


        /// <summary>
        /// Gets the argument types.
        /// </summary>
        /// <value>The argument types.</value>
        public IList<FunctionType> ArgumentTypes
        {
            // The live list is returned, so changing it changes every function that shares this
            // signature.
            get { return _argumentTypes; }
        }

        #endregion IFunctionSignature Members

        #region Data Members

        private FunctionType _returnType;
        private List<FunctionType> _argumentTypes;

        #endregion Data Members
    }
}
