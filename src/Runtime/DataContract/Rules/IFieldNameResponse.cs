using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;

namespace PritaNor.Blaise.Runtime.DataContract.Rules
{
    /// <summary>
    /// The answer to a move on the route: the field the route stops at.
    /// </summary>
    public interface IFieldNameResponse : IRulesServiceResponse
    {
        string FieldName { get; set; }
    }
}
