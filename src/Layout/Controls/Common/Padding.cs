namespace PritaNor.Blaise.Layout.Controls.Common
{
    /// <summary>
    /// The space kept around a text view; no caller reads its sides yet.
    /// </summary>
    public class Padding
    {
    }
}
