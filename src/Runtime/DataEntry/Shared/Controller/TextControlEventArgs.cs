/*
 * Event arguments for a text control definition and its parent grid. Unlike the data control
 * arguments, they pass only these two values to ControlEventArgs, with no data item.
 */
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class TextControlEventArgs : ControlEventArgs<ITextControl>
    { 
        internal TextControlEventArgs(ITextControl definition, IHasGridLinesDefined parentGrid) : 
            base(definition, parentGrid)
        {           
        }
    }
}
