using System;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Saves the interview data; it has no parameters.
    /// </summary>
    public class SaveAction : Action
    {
        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.Save;
            }
        }

        #endregion

        /// <summary>
        /// Writes the Action as a script statement of the form: Save()
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            return "Save()";
        }
    }
}
