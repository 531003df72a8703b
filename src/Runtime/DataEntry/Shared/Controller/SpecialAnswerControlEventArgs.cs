/*
 * Event arguments that pair a special answer control definition with its SpecialAnswer and parent
 * grid. Both internal constructors forward to DataControlEventArgs.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class SpecialAnswerControlEventArgs : DataControlEventArgs<ISpecialAnswerControl, SpecialAnswer>
    {
        internal SpecialAnswerControlEventArgs(ISpecialAnswerControl definition, IHasGridLinesDefined parentGrid, SpecialAnswer specialAnswer) :
            base(definition, parentGrid, specialAnswer)
        {
        }

        /// <summary>
        /// This overload also hands over an existing control object as the fourth argument.
        /// </summary>
        internal SpecialAnswerControlEventArgs(ISpecialAnswerControl definition, IHasGridLinesDefined parentGrid, SpecialAnswer specialAnswer, object control) :
            base(definition, parentGrid, specialAnswer, control)
        {
        }
    }
}
