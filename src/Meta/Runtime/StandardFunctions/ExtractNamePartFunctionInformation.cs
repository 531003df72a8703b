/*
 * Computes the return type for a function whose second argument is a constant that picks a part of
 * the first argument's type. The result is a local type name with Array structure, built from the
 * first argument's type name and the part name. It is null when the arguments don't allow this.
 */
using System;

using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
    internal class ExtractNamePartFunctionInformation : BaseFunctionInformation
    {
        internal ExtractNamePartFunctionInformation(FunctionIdentifier id): base(id)
        { }

        /// <summary>
        /// A string constant gives its text, and an integer constant gives its decimal text, so 2
        /// gives "2". Any other constant kind gives null, and that null is still passed on to
        /// GetExtractPartName.
        /// </summary>
        private static string GetPartName(IConstantExpression constArg)
        {
            switch (constArg.TypeStructure)
            {
                case TypeStructure.String:
                    return ((IStringConstantExpression)constArg).Value;
                case TypeStructure.Integer:
                    return ((IIntegerConstantExpression)constArg).Value.ToString();
            }
            return null;
        }
        
        public override IBaseTypeName GetReturnType(IExpressionCollection arguments)
        {
            
            // A null collection, or one with fewer than two arguments, yields null without looking
            // at the arguments.
            if(arguments != null && 
               arguments.Count > 1)
            {                
                IBaseType baseType = arguments[0].MetaEntity.GetType(arguments[0].TypeName);
                IConstantExpression constArg = arguments[1] as IConstantExpression;
                
                // Both conditions must hold: the first argument's type name must resolve to a
                // type, and the second argument must be a constant expression. Otherwise the
                // method falls through to null.
                if(baseType != null && constArg != null)
                {
                    // The first argument's MetaEntity is cast to BasePreparedMetaEntity, so here
                    // it must be one, or the cast throws.
                    return ((BasePreparedMetaEntity)arguments[0].MetaEntity).CreateLocalTypeName(LocalTypeCollection.GetExtractPartName(arguments[0].TypeName, GetPartName(constArg)), TypeStructure.Array);
                }
            }

            return null;
        }
    }
}
