/*
 * Represents a single unqualified name inside an expression tree and resolves it lazily to the
 * object it names. Name and object structure come from XML reading, CopyTo or the internal
 * setters. Definition then looks the name up in the prepared datamodel's field properties or
 * constants, or in the object scope for other structures, and caches the hit. RawTypeName builds
 * on Definition, choosing the type source per object structure, and caches its result too. Neither
 * cache is cleared in this class, so Name, ObjectStructure, TheMetaEntity and TheObjectScope
 * should be in place before either property is first read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;

using PritaNor.Blaise.Meta.Runtime.Internal;
using PritaNor.Blaise.Meta.Runtime.Types;

using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Runtime version of blaise::Meta::Expressions::AtomicName
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", MessageId = "PritaNor.Blaise.Meta.Runtime.Expressions.AtomicName", Justification = "Exists in old versions")]
    public class AtomicNameExpression : LocalNameExpression, IAtomicNameExpression
    {
        /// <summary>
        /// The identifier as written; AddString emits it verbatim and Definition uses it as the
        /// lookup key.
        /// </summary>
        private string _name;
        /// <summary>
        /// Tells Definition and RawTypeName what kind of object the name denotes, and therefore
        /// where to look it up.
        /// </summary>
        private ObjectStructure _objectStructure;
        /// <summary>
        /// Cache for Definition; it stays null while lookup fails, so a failed lookup is tried
        /// again on every read.
        /// </summary>
        private IObjectDefinition _definition;
        /// <summary>
        /// Cache for RawTypeName; like the definition cache, a null result is recomputed on the
        /// next read.
        /// </summary>
        private IBaseTypeName _expressionType;

        /// <summary>
        /// One attribute name shared by ReadXmlAttributes and WriteXmlAttributes keeps reading and
        /// writing in step.
        /// </summary>
        private const string xmlName = "Name";

        /// <summary>
        /// Implementation of IExpression.NameStructure
        /// </summary>
        /// <seealso cref="IExpression.NameStructure"/>
        public override NameStructure NameStructure
        {
            get { return NameStructure.Atomic; }
        }

        /// <summary>
        /// Implementation of IAtomicNameExpression.Name
        /// </summary>
        /// <seealso cref="IAtomicNameExpression.Name"/>
        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        /// <summary>
        /// Implementation IAtomicNameExpression.ObjectStructure
        /// </summary>
        /// <seealso cref="IAtomicNameExpression.ObjectStructure"/>
        public override ObjectStructure ObjectStructure
        {
            get { return _objectStructure; }
        }

        // Used from "outside" the class
        internal void SetObjectStructure(ObjectStructure value)
        {
            // Neither cached definition nor cached type is cleared here, so changing the structure
            // after a lookup leaves the earlier results in place.
            _objectStructure = value;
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
                        // Field properties and constants are held by the prepared datamodel rather
                        // than an object scope, so these cases go through TheMetaEntity; if it is
                        // not a BasePreparedDatamodel the definition stays null.
                        case ObjectStructure.FieldProperty:
                            BasePreparedDatamodel datamodel = this.TheMetaEntity as BasePreparedDatamodel;
                            if (datamodel != null)
                            {
                                // A negative index means the name is absent, and nothing is
                                // cached.
                                int index = datamodel.FieldProperties.IndexOf(this.Name);
                                if (index >= 0)
                                    _definition = datamodel.FieldProperties[index];
                            }
                            break;
                        case ObjectStructure.Constant:
                            datamodel = this.TheMetaEntity as BasePreparedDatamodel;
                            if (datamodel != null)
                            {
                                int index = datamodel.Constants.IndexOf(this.Name);
                                if (index >= 0)
                                    _definition = datamodel.Constants[index];
                            }
                            break;
                        default:
                            // Every other structure is resolved through the object scope; without
                            // a scope the definition stays null.
                            if (this.TheObjectScope != null)
                                _definition = this.TheObjectScope.GetObject(this.ObjectStructure, this.Name);
                            break;
                    }
                }
                return _definition;
            }
        }

        /// <summary>
        /// Implementation of IAtomicNameExpression.ExpressionType
        /// </summary>
        /// <seealso cref="IAtomicNameExpression.ExpressionType"/>
        public override IBaseTypeName RawTypeName
        {
            get
            {
                if (_expressionType == null)
                {
                    // External, group and file names, and names with no definition, get no type;
                    // the property then returns null and checks again on the next read.
                    if (this.ObjectStructure != ObjectStructure.External &&
                        this.ObjectStructure != ObjectStructure.Group &&
                        this.ObjectStructure != ObjectStructure.File &&
                        this.Definition != null) // Doesn't exist
                    {
                        switch (this.ObjectStructure)
                        {
                            case ObjectStructure.DataModel:
                                // A datamodel name yields a new DatamodelTypeName carrying the
                                // name itself, e.g. the name "Survey" gives a datamodel type named
                                // "Survey".
                                DatamodelTypeName typeName = new DatamodelTypeName(TypeStructure.DatamodelName);
                                typeName.SetName(this.Name);
                                _expressionType = typeName;
                                break;
                            case ObjectStructure.Check:
                                // Each cast relies on Definition returning the definition class
                                // that matches the object structure.
                                _expressionType = ((CheckDefinition)this.Definition).ExpressionType;
                                break;
                            case ObjectStructure.FieldProperty:
                                _expressionType = ((FieldPropertyDefinition)this.Definition).TypeName;
                                break;
                            case ObjectStructure.Constant:
                                IConstantExpression expression = ((ConstantDefinition)this.Definition).Expression;
                                // A constant without an expression leaves the type null.
                                if (expression != null)
                                    _expressionType = expression.TypeName;
                                break;
                            default:
                                _expressionType = ((TypedObjectDefinition)this.Definition).TypeName;
                                break;
                        }
                    }
                }
                return _expressionType;
            }
        }

        /// <summary>
        /// Implementation of IExpression.AddString
        /// </summary>
        /// <seealso cref="IExpression.AddString"/>
        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            // Position and precedence are not used; a bare name is written as it stands.
            builder.Append(this.Name);
        }

        /// <summary>
        /// Implementation of AtomicNameExpression.ReadXmlAttributes
        /// </summary>
        /// <seealso cref="AtomicNameExpression.ReadXmlAttributes"/>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            this.Name = reader.GetAttribute(xmlName);
            // Read after the base attributes and the name, the same order WriteXmlAttributes
            // writes them in.
            this.SetObjectStructure(XmlUtil.ReadObjectStructure(reader));
        }

        /// <summary>
        /// Implementation of ExpressionBase.WriteXmlAttributes
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            writer.WriteAttributeString(xmlName, this.Name);
            XmlUtil.Write(writer, this.ObjectStructure);
        }

        /// <summary>
        /// Implementation of IExpression.GetInformation
        /// </summary>
        /// <seealso cref="IExpression.GetInformation"/>
        public override IObjectInformation GetInformation(int? index)
        {
            // With an index, a typed definition supplies per-element information; with no index,
            // or an untyped definition, the definition itself is returned.
            if (index != null)
            {
                // NB: arrays of external types are not (yet) supported
                TypedObjectDefinition aDefinition = this.Definition as TypedObjectDefinition;
                if (aDefinition != null)
                    return aDefinition.GetObjectInformation(index.Value);
            }
            return this.Definition;
        }

        /// <summary>
        /// Implementation of Expression.Create
        /// </summary>
        /// <seealso cref="Expression.Create"/>
        protected override Expression Create()
        {
            return new AtomicNameExpression();
        }

        /// <summary>
        /// Implementation of Expression.CopyTo
        /// </summary>
        /// <seealso cref="Expression.CopyTo"/>
        internal override void CopyTo(Expression target)
        {
            // Only name and structure are copied; the caches are not, so the copy resolves its
            // definition and type again under its own entity and scope.
            AtomicNameExpression aAtomicName = target as AtomicNameExpression;
            if (aAtomicName != null)
            {
                aAtomicName.Name = this.Name;
                aAtomicName.SetObjectStructure(this.ObjectStructure);
            }
        }

    }
}
