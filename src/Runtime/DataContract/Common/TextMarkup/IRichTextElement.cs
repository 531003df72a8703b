namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// A top-level part of a rich text: a paragraph or a table. Each version has its own kind
    /// enum, so readers test for IParagraph or ITable.
    /// </summary>
    public interface IRichTextElement
    {
    }
}
