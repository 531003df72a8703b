using System;
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Expressions;
namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Parameterless action that moves back to the previous page. It has no properties to
    /// serialize, parse or copy.
    /// </summary>
    public class PreviousPageAction : Action
    {
        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.PreviousPage;
            }
        }

        #endregion

        /// <summary>
        /// Writes the Action as a script statement of the form: PreviousPage()
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            // Fixed script text, because there are no parameters.
            return "PreviousPage()";
        }
    }
}
