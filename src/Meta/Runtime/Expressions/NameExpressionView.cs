/*
 * Presents an existing NameExpression under another datamodel view and object scope. Most members
 * forward to the wrapped expression, while ObjectScope and MetaEntity come from the view's own
 * fields. Create chooses the concrete view from the name's NameStructure, and subclasses supply
 * GetInformation. Information calls GetInformation with no index.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using System;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// View on a name expression
    /// </summary>
    abstract class NameExpressionView : PritaNor.Blaise.Meta.Runtime.Expressions.INameExpression
    {
        /// <summary>
        /// The wrapped expression supplies structure, type name, flags and text. Subclasses read it
        /// directly.
        /// </summary>
        internal NameExpression _name;
        /// <summary>
        /// Reported as MetaEntity, in place of the wrapped expression's own meta entity.
        /// </summary>
        internal PreparedDatamodelView _datamodelView;
        /// <summary>
        /// Reported as ObjectScope, in place of the wrapped expression's scope.
        /// </summary>
        private IObjectScope _scope;

        internal NameExpressionView(NameExpression name, PreparedDatamodelView datamodelView, IObjectScope scope)
        {
            this._name = name;
            this._datamodelView = datamodelView;
            this._scope = scope;
        }

        /// <summary>
        /// Atomic and ArrayMember names share the local-name view. BlockChild and ExternalField
        /// names each get their own view. Any other structure, FieldProperty included, reaches the
        /// default branch and throws ArgumentException.
        /// </summary>
        internal static NameExpressionView Create(NameExpression name, PreparedDatamodelView datamodelView, IObjectScope scope)
        {
            switch (name.NameStructure)
            {
                case PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure.Atomic:
                case PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure.ArrayMember:
                    // The `as` cast passes null when the name is not a LocalNameExpression.
                    return LocalNameExpressionView.Create(name as LocalNameExpression, datamodelView, scope);

                case PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure.BlockChild:
                    return new BlockChildExpressionView(name as PritaNor.Blaise.Meta.Runtime.Expressions.BlockChildExpression, datamodelView, scope);

                case PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure.ExternalField:
                    return new ExternalFieldExpressionView(name as PritaNor.Blaise.Meta.Runtime.Expressions.ExternalFieldExpression, datamodelView, scope);
                default:
                    throw new ArgumentException("Unexpected name");
            }
        }

        #region INameExpression Members

        public NameStructure NameStructure
        {
            get { return this._name.NameStructure; }
        }

        public ObjectStructure ObjectStructure
        {
            get { return this._name.ObjectStructure; }
        }

        #endregion

        #region IObjectInfoProvider Members

        /// <summary>
        /// The information about the name
        /// </summary>
        /// <param name="index">optional index for Array properties</param>
        /// <returns>the information</returns>
        public abstract IObjectInformation GetInformation(int? index);

        public IObjectInformation Information
        {
            get { return GetInformation(null); }
        }

        #endregion

        #region IExpression Members

        public ExpressionStructure ExpressionStructure
        {
            get { return ExpressionStructure.Name; }
        }

        /// <summary>
        /// The type name comes from the wrapped expression, so it still carries the wrapped name's
        /// external datamodel name when one is set.
        /// </summary>
        public PritaNor.Blaise.Meta.Runtime.Types.IBaseTypeName TypeName
        {
            get
            {
                return this._name.TypeName;
            }
        }

        #endregion

        #region IMetaEntityScopeItem Members

        public bool IsGenerated
        {
            get { return this._name.IsGenerated; }
        }

        public bool IsKeySpecification
        {
            get { return this._name.IsKeySpecification; }
        }

        public IObjectScope ObjectScope
        {
            get { return _scope; }
        }

        #endregion

        #region IMetaEntityItem Members

        public IBasePreparedMetaEntity MetaEntity
        {
            get { return this._datamodelView;}
        }

        #endregion

        /// <summary>
        /// Gives the same text as the wrapped expression, so checksums or output built from text
        /// match the original.
        /// </summary>
        public override string ToString()
        {
            return this._name.ToString();
        }
    }
}
