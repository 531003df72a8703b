/*
 * Represents a dotted name of the form parent.child, where the parent is any name expression and
 * the child is a local name resolved inside the parent's block type. Context given to this node is
 * pushed down to the parts that exist, both when the context is set here and when a new parent or
 * child is assigned. The child's local scope is filled lazily in the Child getter once the
 * parent's type is known to be a block. Object structure, type and object information all come
 * from the child. AddString and XML output handle the parent first, then the child.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;

using PritaNor.Blaise.Meta.Runtime.Internal;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Runtime version of blaise::Meta::Expressions::BlockChild
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", MessageId = "PritaNor.Blaise.Meta.Runtime.Expressions.BlockChild", Justification = "Exists in old versions")]
    public class BlockChildExpression : NameExpression, IBlockChildExpression
    {
        /// <summary>
        /// Right-hand part; its LocalObjectScope is derived from the parent's block type in the
        /// Child getter rather than passed down.
        /// </summary>
        private LocalNameExpression _child;
        /// <summary>
        /// Left-hand part; any name expression, so parents can themselves be dotted names.
        /// </summary>
        private NameExpression _parent;

        private const string xmlChild = "Child"; 
        private const string xmlParent = "Parent";


        /// <summary>
        /// Overridden so the meta entity also reaches both parts; a missing part is skipped.
        /// </summary>
        public override BasePreparedMetaEntity MetaEntity
        {
            get
            {
                return base.MetaEntity;
            }
            set
            {
                base.MetaEntity = value;
                if (_parent != null)
                {
                    _parent.MetaEntity = value;
                }
                if (_child != null)
                {
                    _child.MetaEntity = value;
                }
            }
        }

        /// <summary>
        /// Implementation of IExpression.AddString
        /// </summary>
        /// <seealso cref="IExpression.AddString"/>
        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            // Uses the parts' own AddString overloads without passing position or precedence, e.g.
            // parent "Person" and child "Age" give "Person.Age"; both parts must be set.
            _parent.AddString(builder);
            builder.Append('.');
            _child.AddString(builder);
        }

        /// <summary>
        /// Null-guarded so the scope can be set before the parent is assigned.
        /// </summary>
        private void SetParentScope(IObjectScope objectScope)
        {
            if (_parent != null)
            {
                _parent.ObjectScope = objectScope;
            }
        }

        private void SetChildScope(IObjectScope objectScope)
        {
            if (_child != null)
            {
                _child.ObjectScope = objectScope;
            }
        }

        /// <summary>
        /// Implementation of ExpressionBase.ObjectScope
        /// </summary>
        /// <seealso cref="ExpressionBase.ObjectScope"/>
        public override IObjectScope ObjectScope
        {
            get
            {
                return base.ObjectScope;
            }
            set
            {
                base.ObjectScope = value;
                this.SetParentScope(value);
                this.SetChildScope(value);
            }
        }

        /// <summary>
        /// Forwards the external datamodel to both parts.
        /// </summary>
        public override IPreparedDatamodel ExternalDatamodel 
        {
            get { return base.ExternalDatamodel; }
            set 
            {
                base.ExternalDatamodel = value;
                if (this.Parent != null)
                    this._parent.ExternalDatamodel = value;
                // Reading Child here may also fill the child's local scope as a side effect.
                if (this.Child != null)
                    this._child.ExternalDatamodel = value;
            }
        }

        /// <summary>
        /// Only the parent receives this scope; the child's local scope is the parent's block type,
        /// worked out in the Child getter.
        /// </summary>
        public override IObjectScope LocalObjectScope
        {
            get
            {
                return base.LocalObjectScope;
            }
            set
            {
                base.LocalObjectScope = value;
                if (this.Parent != null)
                    this._parent.LocalObjectScope = value;
            }
        }

        /// <summary>
        /// Implementation of ExpressionBase.UsedDatamodelName
        /// </summary>
        /// <seealso cref="ExpressionBase.UsedDatamodelName"/>
        public override string UsedDatamodelName
        {
            get
            {
                return base.UsedDatamodelName;
            }
            // Forwards the used datamodel name to both parts.
            set
            {
                base.UsedDatamodelName = value;
                if (this.Parent != null)
                    this._parent.UsedDatamodelName = value;
                if (this.Child != null)
                    this._child.UsedDatamodelName = value;
            }
        }

        /// <summary>
        /// Implementation of IExpression.NameStructure
        /// </summary>
        /// <seealso cref="IExpression.NameStructure"/>
        public override NameStructure NameStructure
        {
            get { return NameStructure.BlockChild; }
        }

        /// <summary>
        /// Implementation of IExpression.ObjectStructure
        /// </summary>
        /// <seealso cref="IExpression.ObjectStructure"/>
        public override ObjectStructure ObjectStructure
        {
            // Taken from the child, so a dotted name counts as whatever kind of object its last
            // part is.
            get { return this.Child.ObjectStructure; }
        }

        /// <summary>
        /// Implementation of IExpression.ExpressionType
        /// </summary>
        /// <seealso cref="IExpression.ExpressionType"/>
        public override IBaseTypeName RawTypeName
        {
            get
            {
                // No child means no type.
                if (this.Child != null)
                    return _child.RawTypeName;

                return null;
            }
        }

        /// <summary>
        /// Implementation of blaise::Meta::Expressions::IBlockChild.Child
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Child", Justification = "Exists in old versions.")]
        public ILocalNameExpression Child
        {
            get
            {
                // Fills the child's local scope on read, only when it has none yet, a meta entity
                // and object scope exist, and the parent's type is a block; the block is fetched
                // by the parent's raw type name. If GetType gives something that is not an
                // IBlockType the scope stays null and the test repeats on the next read.
                if (_child != null && _child.LocalObjectScope == null && this.TheMetaEntity != null &&
                    this.ObjectScope != null && this.Parent != null && this.Parent.TypeName != null &&
                    this.Parent.TypeName.TypeStructure == TypeStructure.BlockName)
                    _child.LocalObjectScope = this.TheMetaEntity.GetType(_parent.RawTypeName) as IBlockType;
                return _child;
            }
            internal set
            {
                // A value that is not a LocalNameExpression is stored as null.
                LocalNameExpression aChild = value as LocalNameExpression;
                if (aChild != null)
                {
                    // Hands this node's current context to the new child; context set later
                    // reaches it through this node's setters.
                    aChild.MetaEntity = this.MetaEntity;
                    aChild.ObjectScope = this.ObjectScope;
                    aChild.ExternalDatamodel = this.ExternalDatamodel;
                    aChild.UsedDatamodelName = this.UsedDatamodelName;
                }
                _child = aChild;
            }
        }

        /// <summary>
        /// Implementation of blaise::Meta::Expressions::IBlockChild.Parent
        /// </summary>
        public INameExpression Parent
        {
            get { return _parent; }
            internal set
            {
                NameExpression aParent = value as NameExpression;
                if (aParent != null)
                {
                    aParent.MetaEntity = this.MetaEntity;
                    aParent.ObjectScope = this.ObjectScope;
                    aParent.ExternalDatamodel = this.ExternalDatamodel;
                    aParent.UsedDatamodelName = this.UsedDatamodelName;
                    // Unlike the child, the parent also receives this node's local object scope.
                    aParent.LocalObjectScope = this.LocalObjectScope;
                }
                _parent = aParent;
            }
        }

        /// <summary>
        /// Implementation of ExpressionBase.WriteXmlElements
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // Parent is written before child; ReadXmlElements expects the same order.
            base.WriteXmlElements(writer);

            writer.WriteStartElement(xmlParent);
            _parent.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement(xmlChild);
            _child.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Implementation of ExpressionBase.ReadXmlElements
        /// </summary>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);

            reader.ReadStartElement(xmlParent);
            // Parts read here go straight into the fields, bypassing the setters, so they get no
            // context until this node's context setters run; a part that is not of the expected
            // class becomes null.
            _parent = Expression.ReadExpression(reader) as NameExpression;
            reader.ReadEndElement();

            reader.ReadStartElement(xmlChild);
            _child = Expression.ReadExpression(reader) as LocalNameExpression;
            reader.ReadEndElement();
        }

        /// <summary>
        /// Implementation of IExpression.GetInformation
        /// </summary>
        /// <seealso cref="IExpression.GetInformation"/>
        public override IObjectInformation GetInformation(int? index)
        {
            // The index is ignored; the child is asked for its information without an index.
            return (this.Child != null) ? _child.GetInformation(null) : null;
        }

        /// <summary>
        /// Implementation of Expression.Create
        /// </summary>
        /// <seealso cref="Expression.Create"/>
        protected override Expression Create()
        {
            return new BlockChildExpression();
        }

        /// <summary>
        /// Implementation of Expression.CopyTo
        /// </summary>
        /// <seealso cref="Expression.CopyTo"/>
        internal override void CopyTo(Expression target)
        {
            // Clones are assigned through the setters, so they take on the target's context.
            BlockChildExpression aBlockChild = target as BlockChildExpression;
            if (aBlockChild != null)
            {
                if (_parent != null)
                    aBlockChild.Parent = this._parent.Clone() as NameExpression;
                if (_child != null)
                    aBlockChild.Child = this._child.Clone() as LocalNameExpression;
            }
        }
    }
}
