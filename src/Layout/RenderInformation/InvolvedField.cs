using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.RenderInformation
{
    /// <summary>
    /// A field named by its fully qualified name, with a flag for whether it has been visited.
    /// </summary>
    public class InvolvedField : IName
    {
        public string Name
        {
            get;
            set;
        }
        public bool IsVisited
        {
            get;
            set;
        }
    }

    public class InvolvedFieldCollection : List<InvolvedField>
    {
        /// <summary>
        /// Adds InvolvedField by name.
        /// </summary>
        /// <param name="name">the fully qualified name of the field</param>
        /// <returns>the added InvolvedField</returns>
        public InvolvedField Add(string name)
        {
            // Empty names are also rejected, with ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            var field = new InvolvedField { Name = name };
            base.Add(field);
            return field;
        }
    }
}
