/*
 * Enumerable language text definitions that also report their number through Count.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
	public interface IArrayOfLanguageTextDefinition : IEnumerable<ILanguageTextDefinition>
    {
        int Count { get; }
    }
}
