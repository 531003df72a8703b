using System.Linq;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// Arranges that an element is not in the Set
    /// </summary>
    /// <exclude/>
    internal class MinusSetValueFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Every copy of the element is left out of the result. The array is sized on the
            // assumption that the set holds the element at most once.
            int[] set = Convert.ToSet(arguments[0]);
            int element = Convert.ToEnumeration(arguments[1]);
            // The result holds one fewer slot when the element is present. Removing an element
            // that is not in the set returns a copy of the same length.
            int[] result = new int[set.Contains(element) ? set.Length - 1 : set.Length];

            int i = 0;
            foreach (int item in set)
            {
                if (item != element)
                {
                    result[i] = item;
                    ++i;
                }
            }
            return new SetExpressionValue(result);
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MinusSet;
            }
        }
        #endregion
    }
}
