namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// Raised after a data value is updated by the Blaise Data Provider.
    /// </summary>
    /// <param name="e">Contains the actual column, original value, new value, etc.</param>
    public delegate void ProgressEventHandler(ProgressEventArgs e);
}
