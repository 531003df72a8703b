/*
 * Copies the definitions of a collection into a list of views, all bound to the same datamodel
 * view, so that each entry reports role texts for that view's mode.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime
{
    internal class SpecialAnswerDefinitionCollectionView : Shared.Collections.IdentifiableInterfaceCollection<SpecialAnswerDefinitionView, ISpecialAnswerDefinition>, ISpecialAnswerDefinitionCollection
    {
        internal SpecialAnswerDefinitionCollectionView(SpecialAnswerDefinitionCollection definitions, PreparedDatamodelView datamodelView)
            : base(new List<SpecialAnswerDefinitionView>())
        {
            // Views are made in the order of the source collection, one for each definition.
            foreach (SpecialAnswerDefinition d in definitions)
            {
                this.Add(new SpecialAnswerDefinitionView(d, datamodelView));
            }
        }
    }
}
