namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Represents a placeholder for rows into a <see cref="TableControl"/>.
    /// </summary>
    public class TableRowsArea : MultiPlaceholder
    {
        public override ControlKind Kind
        {
            get
            {
                return ControlKind.TableRowsArea;
            }
        }
    }
}
