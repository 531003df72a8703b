using System;

using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Expressions;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Parameterless action that jumps to the end of the current parallel block. It has no
    /// properties, so there is nothing to serialize or copy.
    /// </summary>
    public class GotoParallelEndAction : Action
    {
        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.GotoParallelEnd;
            }
        }

        #endregion

        /// <summary>
        /// Writes the Action as a script statement of the form: GotoParallelEnd()
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            // Fixed text with no arguments, since the action keeps no settings.
            return "GotoParallelEnd()";
        }
    }

}
