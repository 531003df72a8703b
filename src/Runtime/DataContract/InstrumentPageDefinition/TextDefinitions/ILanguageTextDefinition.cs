/*
 * Pairs a language name with the text elements that GetTextElements returns for it.
 */
using PritaNor.Blaise.Runtime.DataContract;

namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
    public interface ILanguageTextDefinition
    {
        string Language { get; set; }

        IArrayOfTextElementDefinition GetTextElements();
    }
}
