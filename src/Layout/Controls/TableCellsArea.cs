namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Represents a placeholder that may be used for repeating cells.
    /// </summary>
    /// <remarks>
    /// If it's placed in a <see cref="TableControl"/>, it will be repeated for each column.
    /// If it's placed in a <see cref="TableRowsArea"/>, it will be repeated for each row. 
    /// </remarks>
    public class TableCellsArea : MultiPlaceholder
    {
        public override ControlKind Kind
        {
            get
            {
                return ControlKind.TableCellsArea;
            }
        }
    }
}
