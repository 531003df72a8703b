using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// View version of AtomicName for a PreparedDatamodelView
    /// </summary>
    /// <seealso cref="IAtomicNameExpression"/>
    internal class AtomicNameExpressionView : LocalNameExpressionView, IAtomicNameExpression
    {
        /// <summary>
        /// Cached after the first successful lookup in the view's own scope, which may differ from
        /// the underlying expression's scope.
        /// </summary>
        private IObjectDefinition _definition;

        internal AtomicNameExpressionView(AtomicNameExpression atomicName, PreparedDatamodelView datamodelView, IObjectScope scope)
            : base(atomicName, datamodelView, scope)
        { }

        internal AtomicNameExpression AtomicName
        {
            get { return _name as AtomicNameExpression; }
        }

        /// <summary>
        /// Implementation of IAtomicNameExpression.Definition
        /// </summary>
        /// <seealso cref="IAtomicNameExpression.Definition"/>
        public IObjectDefinition Definition
        {
            get
            {
                if (_definition == null)
                {
                    switch (this.ObjectStructure)
                    {
                        // Datamodel-level definitions do not depend on the view scope, so the
                        // underlying expression's result is reused.
                        case ObjectStructure.FieldProperty:
                        case ObjectStructure.Constant:
                            _definition = this.AtomicName.Definition;
                            break;
                        default:
                            // Throws NullReferenceException when the view was created without a
                            // scope.
                            _definition = this.ObjectScope.GetObject(this.ObjectStructure, this.Name);
                            break;
                    }
                }
                return _definition;
            }
        }

        /// <summary>
        /// Implementation of IExpression.GetInformation
        /// </summary>
        /// <seealso cref="IExpression.GetInformation"/>
        public override IObjectInformation GetInformation(int? index)
        {
            if (index != null)
            {
                // FieldDefinitionView is tried first because its occurrence count can differ from
                // the underlying definition.
                FieldDefinitionView aFieldDefinition = this.Definition as FieldDefinitionView;
                if (aFieldDefinition != null) // Not just TypedObjectDefinition to get the MaxOccurrences right!
                    return aFieldDefinition.GetObjectInformation(index.Value);

                TypedObjectDefinition aTypedDefinition = this.Definition as TypedObjectDefinition; // Possible for checks
                if (aTypedDefinition != null)
                    return aTypedDefinition.GetObjectInformation(index.Value);
            }
            return this.Definition;
        }

        /// <summary>
        /// Implementation of IAtomicNameExpression.Name
        /// </summary>
        /// <remarks>
        /// This name could be different from the underlying name.
        /// </remarks>
        public string Name
        {
            get { return this.AtomicName.Name; }
        }
    }
}
