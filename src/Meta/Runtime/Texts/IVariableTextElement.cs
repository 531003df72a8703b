/*
 * A text element whose content comes from an expression, where IsRichText flags rich text content.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    public interface IVariableTextElement : ITextElement, IMetaEntityScopeItem
    {
        IExpression Name { get; }
        bool IsRichText { get; }
    }
}
