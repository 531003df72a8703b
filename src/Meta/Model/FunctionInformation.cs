using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// Denotes information about a function.
    /// </summary>
    public class FunctionInformation : IFunctionInformation
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInformation"/> class.
        /// </summary>
        /// <param name="signatures">The signatures.</param>
        /// <param name="kind">The kind.</param>
        /// <param name="precedence">The precedence.</param>
        public FunctionInformation(IFunctionSignature[] signatures, FunctionKind kind, int precedence)
        {
            // Kind and precedence are stored before the signatures are validated, but a failed
            // check throws, so no half-built instance escapes.
            _kind = kind;
            _precedence = precedence;

            // The array must be non-null and hold at least one signature, because
            // HasFixedReturnType and HasFixedArity read element 0 without checking; a null or
            // empty array throws ArgumentException.
            if ((signatures != null) && (signatures.GetLowerBound(0) <= signatures.GetUpperBound(0)))
		        _signatures = new List<IFunctionSignature>(signatures);
            else
                throw new ArgumentException();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInformation"/> class.
        /// </summary>
        /// <param name="signatures">The signatures.</param>
        /// <param name="kind">The kind.</param>
        public FunctionInformation(IFunctionSignature[] signatures, FunctionKind kind)
            : this(signatures, kind, 0)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInformation"/> class.
        /// </summary>
        /// <param name="signature">The signature.</param>
        /// <param name="kind">The kind.</param>
        /// <param name="precedence">The precedence.</param>
        public FunctionInformation(IFunctionSignature signature, FunctionKind kind, int precedence)
            : this(new IFunctionSignature[] { signature }, kind, precedence)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInformation"/> class.
        /// </summary>
        /// <param name="signature">The signature.</param>
        /// <param name="kind">The kind.</param>
        public FunctionInformation(IFunctionSignature signature, FunctionKind kind)
            : this(new IFunctionSignature[] { signature }, kind)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInformation"/> class.
        /// </summary>
        /// <param name="signatures">The signatures.</param>
        public FunctionInformation(IFunctionSignature[] signatures)
            : this(signatures, FunctionKind.Function)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInformation"/> class.
        /// </summary>
        /// <param name="signature">The signature.</param>
        public FunctionInformation(IFunctionSignature signature)
            : this(signature, FunctionKind.Function)
        {
        }

        #endregion 

        #region IFunctionInformation Members

        /// <summary>
        /// Gets a value indicating whether this function is a function, operator or method.
        /// </summary>
        /// <value>The kind.</value>
        public FunctionKind Kind
        {
            get { return _kind; }
        }


        /// <summary>
        /// Gets the precedence.
        /// </summary>
        /// <value>The precedence.</value>
        public int Precedence
        {
            get { return _precedence; }
        }


        /// <summary>
        /// Determines whether this function has a fixed return type.
        /// </summary>
        /// <param name="returnType">Type of the return.</param>
        /// <returns>
        /// 	<c>true</c> if this instance has a fixed return type; otherwise, <c>false</c>.
        /// </returns>
        public bool HasFixedReturnType(out FunctionType returnType) 
        {
            // The first signature is the reference; the result stays true only if every later
            // signature returns the same type. With a single signature it is always true.
            returnType = _signatures[0].ReturnType;
            bool isFixed = true;
            for (int i = 1; isFixed && (i < _signatures.Count); i++) 
                isFixed = _signatures[i].ReturnType == returnType;

            return isFixed;
        }


        /// <summary>
        /// Determines whether this function has a fixed arity.
        /// </summary>
        /// <param name="arity">The arity.</param>
        /// <returns>
        /// 	<c>true</c> if this function has a fixed arity; otherwise, <c>false</c>.
        /// </returns>
        public bool HasFixedArity(out int arity)
        {
            // The out value is the argument count of the first signature, reset to -1 when any
            // signature differs. For example, POSITION with 2 and 3 arguments gives false and -1.
            arity = _signatures[0].ArgumentTypes.Count;
            bool isFixed = true;
            for (int i = 1; isFixed && (i < _signatures.Count); i++)
                isFixed = _signatures[i].ArgumentTypes.Count == arity;
            
            if (!isFixed) 
                arity = -1;

            return isFixed;
        }


        /// <summary>
        /// Gets the signatures.
        /// </summary>
        /// <value>The signatures.</value>
        public IList<IFunctionSignature> Signatures
        {
            // The live internal list is returned, so callers that add or remove signatures change
            // this function for every name that shares the instance.
            get { return _signatures; }
        }

        #endregion

        #region Data Members

        /// <summary>
        /// Filled once in the constructor from a copy of the caller's array, so later changes to
        /// that array are not seen here.
        /// </summary>
        private List<IFunctionSignature> _signatures;
        private FunctionKind _kind;
        private int _precedence;

        #endregion Data Members
    }
}
