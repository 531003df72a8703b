namespace PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup
{
    /// <summary>
    /// One element of a run: text, tab, image, hyperlink, shape, button and so on. Each version
    /// has its own kind enum, so readers test for the element interfaces.
    /// </summary>
    public interface IRunElement
    {
    }
}
