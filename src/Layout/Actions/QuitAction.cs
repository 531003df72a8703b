using System;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Leaves the interview without finishing it; it has no parameters.
    /// </summary>
    public class QuitAction : Action
    {
        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.Quit;
            }
        }

        #endregion

        /// <summary>
        /// Writes the Action as a script statement of the form: Quit()
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            return "Quit()";
        }
    }
}
