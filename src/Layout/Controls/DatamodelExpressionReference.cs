/*
 * An expression reference tied to the Datamodel data kind. Its only constructor passes
 * DataKind.Datamodel to the ExpressionReference base and adds no behaviour of its own.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Shared;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Actions;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// A reference to datamodel expression.
    /// </summary>
    public class DatamodelExpressionReference : ExpressionReference
    {
        public DatamodelExpressionReference()
            : base(DataKind.Datamodel) { }
    }
}
