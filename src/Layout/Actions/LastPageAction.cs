using System;

using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Parameterless action that moves to the last page. It has no properties to serialize, parse
    /// or copy.
    /// </summary>
    public class LastPageAction : Action
    {
        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.LastPage;
            }
        }

        #endregion

        /// <summary>
        /// Writes the Action as a script statement of the form: LastPage()
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            // Fixed script text, because there are no parameters.
            return "LastPage()";
        }
    }

}
