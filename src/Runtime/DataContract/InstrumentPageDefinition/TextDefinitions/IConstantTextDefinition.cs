/*
 * A text element whose content is a fixed, settable string.
 */
namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
    public interface IConstantTextDefinition : ITextElementDefinition
    {
        string Text { get; set; }
    }
}
