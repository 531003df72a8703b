namespace PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition.TextDefinitions
{
    /// <summary>
    /// One part of a text: a constant text or a variable to fill in.
    /// </summary>
    public interface ITextElementDefinition
    {
    }
}
