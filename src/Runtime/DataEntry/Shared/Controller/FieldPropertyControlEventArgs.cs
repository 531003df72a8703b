/*
 * Event arguments for an input control bound to a FieldProperty. They use the same IInputControl
 * definition as InputControlEventArgs, but carry a field property instead of a DataField as the
 * data item.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class FieldPropertyControlEventArgs : DataControlEventArgs<IInputControl, FieldProperty>
    {
        internal FieldPropertyControlEventArgs(IInputControl definition, IHasGridLinesDefined parentGrid, FieldProperty fieldProperty) :
            base(definition, parentGrid, fieldProperty)
        {
        }

        /// <summary>
        /// This overload also hands over an existing control object as the fourth argument.
        /// </summary>
        internal FieldPropertyControlEventArgs(IInputControl definition, IHasGridLinesDefined parentGrid, FieldProperty fieldProperty, object control) :
            base(definition, parentGrid, fieldProperty, control)
        {
        }
    }
}
