using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions 
{
    /// <summary>
    /// Expression of the FieldStatus
    /// </summary>
    public interface IFieldStatusExpression : IExpression
    {
        /// <summary>
        /// Current Fieldstatus
        /// </summary>
        FieldStatus Status { get; }
    }
}
