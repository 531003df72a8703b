/*
 * Keeps a stack of boolean flags, one per nested level. A level counts as active only when every
 * flag on the stack is true.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Shared.Parsing
{
    public class DefineStack : Stack<bool>
    {
        public DefineStack()
            : base()
        { }

        /// <summary>
        /// Flips the top flag and returns its new value. On an empty stack nothing changes and true
        /// is returned.
        /// </summary>
        public bool InvertTop()
        {
            if (this.Count > 0)
            {
                bool value = !this.Pop();
                this.Push(value);
                return value;
            }
            else
                return true;
        }

        /// <summary>
        /// Returns false at the first false flag, and true for an empty stack.
        /// </summary>
        public bool GetTotal()
        {
            foreach (bool current in this)
                if (!current)
                    return false;
            return true;
        }

        /// <summary>
        /// Pops only when there is something to pop, so an empty stack does not throw.
        /// </summary>
        public void SavePop()
        {
            if (this.Count > 0)
                this.Pop();
        }
    }
}
