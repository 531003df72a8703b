using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Model.Visitors;
using PritaNor.Blaise.Meta.Model.Visitors.Specialized;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.Model.Enumerators;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// <para>Provides an interface to the IAssignmentStatement class.</para>
    /// <para>
    /// An assignment statement is used to change the value of a data field or variable.
    /// A variable could be any of the predefined variables NECCE,NECCA,NECCI,NECCP,NECGN,
    /// or a local variable declared in an inner scope. 
    /// Example: FirstName := 'ABC'
    /// The variable to which a value is assigned is called the destination and is specified by a reference. 
    /// The new value of the destination is defined by an expression, the source of the assignment. 
    /// During the assignment, the expression is evaluated and its value copied to the destination.
    /// </para>
    /// </summary>
    public interface IAssignmentStatement : IStatement
    {
		/// <summary>
		/// An expression that refers to a data field, auxiliary field or a variable.
		/// For example: MyField or MyBlock.SubField.
		/// </summary>
        INameExpression LeftHandSide{ get; set; }
		/// <summary>
		/// The new value of the left hand side expression.
		/// </summary>
        IExpression RightHandSide{ get; set; }
    }
}
