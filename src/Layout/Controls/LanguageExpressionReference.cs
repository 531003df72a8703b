/*
 * Turns a language definition into a LanguageReference that names the language, for an expression
 * reference whose base is set up with the Language kind.
 */
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;

namespace PritaNor.Blaise.Layout.Controls
{
    public class LanguageExpressionReference : DefinitionExpressionReference
    {
        public LanguageExpressionReference()
            : base(ObjectDefinitionKind.Language)
        {
        }

        protected override ObjectReference GetObjectReference(ObjectDefinition definition)
        {
            var language = definition as LanguageInfo;
            return new LanguageReference { LanguageName= language.Name };
        }
    }
}
