/*
 * Event arguments that pair an error control definition with its DataField and parent grid. Both
 * internal constructors pass their values straight to DataControlEventArgs.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class ErrorControlEventArgs : DataControlEventArgs<IErrorControl, DataField>
    {
        internal ErrorControlEventArgs(IErrorControl definition, IHasGridLinesDefined parentGrid, DataField field) :
            base(definition, parentGrid, field)
        {
        }

        /// <summary>
        /// This overload also hands over an existing control object as the fourth argument.
        /// </summary>
        internal ErrorControlEventArgs(IErrorControl definition, IHasGridLinesDefined parentGrid, DataField field, object control) :
            base(definition, parentGrid, field, control)
        {
        }
    }
}
