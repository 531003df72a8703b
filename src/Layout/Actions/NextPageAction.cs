using System;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Parameterless action that moves to the next page. It keeps no settings of its own.
    /// </summary>
    public class NextPageAction : Action
    {
        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.NextPage;
            }
        }

        #endregion

        /// <summary>
        /// Writes the Action as a script statement of the form: NextPage()
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            // Fixed script text, because there are no parameters.
            return "NextPage()";
        }
    }
}
