using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Helper;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Model.Enumerators;
using PritaNor.Blaise.Meta.Model.Functions;
using PritaNor.Blaise.Meta.Model.Visitors;
using PritaNor.Blaise.Meta.Model.Visitors.Specialized;
using PritaNor.Blaise.Meta.Identification;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// <para>Provides an interface to the IAppliedFunctionExpression class.</para>
    /// <para>It represents an expression which applies a system (or user) defined function on arguments.</para>
    /// </summary>
    public interface IAppliedFunctionExpression : IExpression, IHasFieldInformation
    {
		/// <summary>
		/// The arguments by which the function is applied.
		/// </summary>
        IExpressionCollection Arguments{ get; }
		/// <summary>
		/// The name of the function that is applied by the appliedFunctionExpression.
		/// </summary>
        IAtomicNameExpression FunctionName{ get; }
		/// <summary>
		/// <para>Refers to whether the function that is applied by the appliedFunctionExpression is a field method.</para>
		/// </summary>
        bool IsFieldMethod{ get; set; }
		/// <summary>
		/// <para>Refers to whether the function that is applied by the appliedFunctionExpression is a system- or a user defined function.</para>
		/// </summary>
        bool IsUserDefined{ get; }
    }
}
