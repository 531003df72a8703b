/*
 * Returned by GetTextElements; enumerates text elements and also exposes their Count.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
	public interface IArrayOfTextElementDefinition : IEnumerable<ITextElementDefinition>
    {
        int Count { get; }
    }
}
