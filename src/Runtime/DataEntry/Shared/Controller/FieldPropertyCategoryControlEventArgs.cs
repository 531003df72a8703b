/*
 * Event arguments that pair a category control definition with a FieldPropertyCategory and its
 * parent grid. Both internal constructors forward to DataControlEventArgs unchanged.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;

namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    public class FieldPropertyCategoryControlEventArgs : DataControlEventArgs<ICategoryControl, FieldPropertyCategory>
    {
        internal FieldPropertyCategoryControlEventArgs(ICategoryControl definition, IHasGridLinesDefined parentGrid, FieldPropertyCategory category) :
            base(definition, parentGrid, category)
        {
        }

        /// <summary>
        /// This overload also hands over an existing control object as the fourth argument.
        /// </summary>
        internal FieldPropertyCategoryControlEventArgs(ICategoryControl definition, IHasGridLinesDefined parentGrid, FieldPropertyCategory category, object control) :
            base(definition, parentGrid, category, control)
        {
        }
    }
}
