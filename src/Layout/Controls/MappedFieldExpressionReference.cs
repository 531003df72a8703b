/*
 * Defines an expression reference of data kind Field that points at a mapped field; ReferenceName
 * names it, and an ObjectReference targets it. SetMappedFieldName replaces the reference with a
 * FieldReference. Clone and CopyTo produce copies that do not share the reference object.
 */
using System;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderDefinition;
using PritaNor.Blaise.Layout.RenderInformation;

namespace PritaNor.Blaise.Layout.Controls
{
    public class MappedFieldExpressionReference : ExpressionReference, IHaveObjectReference
    {
        private ObjectReference _reference;
        private string _referenceName;

        public MappedFieldExpressionReference()
            : base(DataKind.Field)
        {
        }

        public string ReferenceName
        {
            get { return this._referenceName; }
            set { this._referenceName = value; }
        }

        public override string Name
        {
            get { return this.ReferenceName; }
        }

        public ObjectReference Reference
        {
            get
            {
                return _reference;
            }
            set
            {
                _reference = value;
            }
        }

        public void SetMappedFieldName(string fieldName)
        {
            // Both an empty name and a null name throw ArgumentNullException.
            if (string.IsNullOrEmpty(fieldName))
                throw new ArgumentNullException("fieldName");

            // Replaces any existing reference and leaves ReferenceName unchanged.
            _reference = new FieldReference() { FieldName = fieldName };
        }

        public override ExpressionReference Clone(bool insideTemplate = false) 
        {
            ExpressionReference newExpression = new MappedFieldExpressionReference();

            // Inside a template, the copy takes this object's IsCreatedByTemplate before CopyTo
            // runs.
            if (insideTemplate)
                newExpression.IsCreatedByTemplate = this.IsCreatedByTemplate;

            CopyTo(newExpression);

            return newExpression;
        }

        public override void CopyTo(ExpressionReference target)
        {
            base.CopyTo(target);

            // A target of any other type receives only what the base copies.
            if (target is MappedFieldExpressionReference)
            {
                (target as MappedFieldExpressionReference).ReferenceName = this.ReferenceName;

                // The reference is cloned, so the copy can change it without touching this one; a
                // null reference leaves the target's reference unchanged.
                if (Reference != null)
                {
                    (target as MappedFieldExpressionReference).Reference = Reference.Clone();
                }
            }
        }
    }
}
