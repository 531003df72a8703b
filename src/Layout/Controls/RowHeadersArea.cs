/*
 * A multi-placeholder area for row headers that refuses to be placed inside a table control or a
 * table row control.
 */
namespace PritaNor.Blaise.Layout.Controls
{
    #region Using Directives


    #endregion

    public class RowHeadersArea : MultiPlaceholder
    {
        public override ControlKind Kind
        {
            get { return ControlKind.RowHeadersArea; }
        }

        public override bool IsAllowedInside(ControlKind parentControlKind, out string errorMessage)
        {
            // It is set first because an out parameter must be assigned before the method returns.
            errorMessage = "";

            if (parentControlKind == ControlKind.TableControl || parentControlKind == ControlKind.TableRowControl)
            {
                // Both table parent kinds get the same message, which names this control's kind.
                errorMessage = string.Format("{0} control not allowed in Table Control", this.Kind);
                return false;
            }

            return base.IsAllowedInside(parentControlKind, out errorMessage);
        }
    }
}
