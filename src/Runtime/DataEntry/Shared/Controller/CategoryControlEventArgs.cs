/*
 * Binds a category control definition, optional parent grid and Category to the generic
 * data-control event args.
 */
using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls;
using System;
namespace PritaNor.Blaise.Runtime.DataEntry.Shared.Controller
{
    /// <summary>
    /// Event args for the creation or update of a category control.
    /// </summary>
    public class CategoryControlEventArgs : DataControlEventArgs<ICategoryControl, Category>
    {
        /// <summary>
        /// No platform control is passed, so the base marks the action as Create.
        /// </summary>
        internal CategoryControlEventArgs(ICategoryControl definition, IHasGridLinesDefined parentGrid, Category category) 
            : base(definition, parentGrid, category)
        {
        }

        /// <summary>
        /// Passing an existing control makes the base mark the action as Update.
        /// </summary>
        internal CategoryControlEventArgs(ICategoryControl definition, IHasGridLinesDefined parentGrid, Category category, Object control)
            : base(definition, parentGrid, category, control)
        {
        }
    }
}
