using System;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a collection of <see cref="Binding"/> objects.
    /// </summary>
    public class BindingCollection : SerializableDictionary<string, Binding>
    {
        /// <summary>
        /// Create a new instance of the <see cref="BindingCollection"/> class.
        /// </summary>
        public BindingCollection()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// Adds the specifed <paramref name="binding"/>, using its <b>SourceObjectName</b> as key.
        /// </summary>
        /// <param name="binding">The binding to be added.</param>
        public void Add(Binding binding)
        {
            // A null binding is rejected up front because its key could not be read.
            if (binding != null)
            {
                // Keys compare ordinal and case-insensitive, so "Name" and "NAME" collide; a
                // second binding with the same source name is refused by the dictionary rather
                // than replacing the first.
                this.Add(binding.SourceObjectName, binding);
            }
            else
            {
                throw new ArgumentNullException("binding");
            }
        }
    }
}
