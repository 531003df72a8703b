using System;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Parameterless action that moves to the next field. It keeps no settings of its own.
    /// </summary>
    public class NextFieldAction : Action
    {
        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.NextField;
            }
        }

        #endregion

        /// <summary>
        /// Writes the Action as a script statement of the form: NextField()
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            // Fixed script text, because there are no parameters.
            return "NextField()";
        }
    }
}
