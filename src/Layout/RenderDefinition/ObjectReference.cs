using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.RenderDefinition
{
    /// <summary>
    /// Defines a reference to a Blaise object.
    /// </summary>
    [XmlInclude(typeof(FieldPropertyCategoryReference))]
    [XmlInclude(typeof(FieldPropertyReference))]
    [XmlInclude(typeof(LanguageReference))]
    [XmlInclude(typeof(ParallelReference))]
    [XmlInclude(typeof(InterviewStateReference))]
    [XmlInclude(typeof(SpecialAnswerReference))]
    [XmlInclude(typeof(SectionReference))]
    [XmlInclude(typeof(FieldReference))]
    [XmlInclude(typeof(CategoryReference))]
    [XmlInclude(typeof(ActiveFieldReference))]
    [XmlInclude(typeof(GroupReference))]
    [XmlInclude(typeof(BaseFieldReference))]
    public abstract class ObjectReference
    {
        /// <summary>
        /// Gets the kind of the object.
        /// </summary>
        /// <value>The kind of the object.</value>
        public abstract ObjectKind ObjectKind
        {
            // Clone depends on this value to pick the concrete type, so every subclass must return
            // a kind handled in Create.
            get;
        }

        /// <summary>
        /// Clones a reference of this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        public ObjectReference Clone()
        {
            // Create returns null for Error, InvolvedField, Languages and Parallels; a subclass
            // reporting one of those would make CopyTo receive a null target.
            var clone = Create(ObjectKind);
            // Each override casts the target with 'as' and skips on a mismatch, so a null target
            // passes through and Clone then returns null.
            this.CopyTo(clone);
            return clone;
        }

        /// <summary>
        /// Copies the properties of this instance to a given target.
        /// </summary>
        /// <param name="target">The <see cref="ObjectReference"/> instance to copy the properties to.</param>
        public virtual void CopyTo(ObjectReference target)
        {
        }

        /// <summary>
        /// Create an instance of an <see cref="ObjectReference"/> for a certain <see cref="ObjectKind"/>.
        /// </summary>
        /// <param name="kind">The object kind for wich a reference is to be created.</param>
        /// <returns>An instance of an <see cref="ObjectReference"/>, or <c>null</c> when there is not reference class available for the <see cref="ObjectKind"/> provided.</returns>
        public static ObjectReference Create(ObjectKind kind)
        {
            // Adding a reference class needs a case here and an XmlInclude on this class, or it
            // can neither be cloned nor serialized.
            switch (kind)
            {
                case ObjectKind.ActiveField:
                    return new ActiveFieldReference();
                case ObjectKind.Category:
                    return new CategoryReference();
                case ObjectKind.Field:
                    return new FieldReference();
                case ObjectKind.Group:
                    return new GroupReference();
                case ObjectKind.SpecialAnswer:
                    return new SpecialAnswerReference();
                case ObjectKind.InterviewState:
                    return new InterviewStateReference();
                case ObjectKind.Language:
                    return new LanguageReference();
                case ObjectKind.Parallel:
                    return new ParallelReference();
                case ObjectKind.Section:
                    return new SectionReference();
                case ObjectKind.FieldProperty:
                    return new FieldPropertyReference();
                case ObjectKind.FieldPropertyCategory:
                    return new FieldPropertyCategoryReference();
                // Kinds without a reference class yield null rather than throwing.
                default:
                    return null;
            }
        }
    }
}
