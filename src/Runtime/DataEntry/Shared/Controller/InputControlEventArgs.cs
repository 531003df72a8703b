/*
 * Event arguments that pair an input control definition with its DataField and parent grid. Both
 * internal constructors forward to DataControlEventArgs unchanged.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class InputControlEventArgs : DataControlEventArgs<IInputControl, DataField>
    {
        internal InputControlEventArgs(IInputControl definition, IHasGridLinesDefined parentGrid, DataField field) : 
            base(definition, parentGrid, field)
        {       
        }

        /// <summary>
        /// This overload also hands over an existing control object as the fourth argument.
        /// </summary>
        internal InputControlEventArgs(IInputControl definition, IHasGridLinesDefined parentGrid, DataField field, object control) : 
            base(definition, parentGrid, field, control)
        {
        }
    }
}
