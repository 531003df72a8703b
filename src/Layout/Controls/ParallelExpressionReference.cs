/*
 * Turns a parallel definition into a ParallelReference that names the parallel, for an expression
 * reference whose base is set up with the Parallel kind.
 */
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Controls
{
    public class ParallelExpressionReference : DefinitionExpressionReference
    {
        public ParallelExpressionReference()
            : base(ObjectDefinitionKind.Parallel)
        {
        }

        protected override ObjectReference GetObjectReference(ObjectDefinition definition)
        {
            var parallel = definition as ParallelDefinition;
            return new ParallelReference { ParallelName = parallel.Name };
        }
    }
}
