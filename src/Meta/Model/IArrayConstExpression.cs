/*
 * A constant array expression whose Values list holds elements as strings and whose
 * ElementStructure gives one ConstantTypeStructure for them all.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Meta.Model
{
    /// <summary>
    /// The IArrayConstExpression interface.
    /// </summary>
    public interface IArrayConstExpression : IConstantBaseExpression
    {
        ConstantTypeStructure ElementStructure { get; set; }

        List<string> Values { get; }
    }
}
