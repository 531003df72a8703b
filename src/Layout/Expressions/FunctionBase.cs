namespace PritaNor.Blaise.Layout.Expressions
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///   The function base.
    /// </summary>
    public abstract class FunctionBase : FunctionInfo
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionBase"/> class.
        /// </summary>
        /// <param name="returnType">
        /// The return type. 
        /// </param>
        /// <param name="argumentType">
        /// The argument type. 
        /// </param>
        protected FunctionBase(Type returnType, Type argumentType)
            : base(returnType, argumentType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionBase"/> class.
        /// </summary>
        /// <param name="returnType">
        /// The return type. 
        /// </param>
        /// <param name="argumentTypes">
        /// The argument types. 
        /// </param>
        protected FunctionBase(Type returnType, IEnumerable<Type> argumentTypes)
            : base(returnType, argumentTypes)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The try eval.
        /// </summary>
        /// <param name="arguments">
        /// The arguments. 
        /// </param>
        /// <param name="result">
        /// The result. 
        /// </param>
        /// <param name="message">
        /// The message. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        public abstract bool TryEval(IList<object> arguments, out object result, out string message);

        #endregion

        #region Methods

        /// <summary>
        /// The get int args.
        /// </summary>
        /// <param name="arguments">
        /// The arguments. 
        /// </param>
        /// <param name="intArgs">
        /// The int args. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        protected static bool GetIntArgs(ICollection<object> arguments, out List<int> intArgs)
        {
            var result = true;
            intArgs = new List<int>();
            // Every argument is checked, with no early exit, so intArgs holds all the ints even
            // when the result is false.
            foreach (var arg in arguments)
            {
                // Only boxed int passes; long, short or a numeric string makes the result false.
                if (arg is int)
                {
                    intArgs.Add((int)arg);
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        #endregion
    }
}
