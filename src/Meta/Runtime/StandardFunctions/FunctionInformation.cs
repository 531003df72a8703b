/*
 * Describes a standard function whose return type is fixed when it is built and does not depend on
 * the arguments of any call.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
    internal class FunctionInformation : BaseFunctionInformation
    {
        private TypeName _returnType;

        /// <summary>
        /// A bare TypeStructure is wrapped in a SystemTypeName and passed to the other constructor.
        /// </summary>
        internal FunctionInformation(FunctionIdentifier id, TypeStructure returnType):
            this(id, new SystemTypeName(returnType))
        {
        }
        
        internal FunctionInformation(FunctionIdentifier id, TypeName returnType): base(id)
        {
            _returnType = returnType;
        }
        
        /// <summary>
        /// The arguments are ignored, even when null, and the stored type is always returned.
        /// </summary>
        public override IBaseTypeName GetReturnType(IExpressionCollection arguments)
        {
            return ReturnType;
        }

        public ITypeName ReturnType
        {
            get 
            {
                return _returnType; 
            }
        }
    }
}
