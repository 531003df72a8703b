using System;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Types;
using blaise = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Base for every expression that addresses a named object; the concrete kind is given by
    /// NameStructure, which is also what the XML form records.
    /// </summary>
    public abstract class NameExpression : Expression, INameExpression
    {
        /// <summary>
        /// The raw type of the name
        /// </summary>
        public abstract IBaseTypeName RawTypeName { get; }

        /// <summary>
        /// The structure of the name
        /// </summary>
        public abstract NameStructure NameStructure { get; }

        /// <summary>
        /// The structure of the object addressed by the name
        /// </summary>
        public abstract ObjectStructure ObjectStructure { get; }

        /// <summary>
        /// The information about the name
        /// </summary>
        /// <param name="index">optional index for Array properties</param>
        /// <returns>the information</returns>
        public abstract IObjectInformation GetInformation(int? index);

        /// <summary>
        /// The information about the name without an index
        /// </summary>
        public IObjectInformation Information
        {
            // Passing null asks for the information of the name itself, with no array index
            // applied.
            get { return GetInformation(null); }
        }

        /// <summary>
        /// Local Object scope which is used to overrule the global one. Used by routes in order to define 
        /// the name of route parameter.
        /// </summary>
        private IObjectScope _localObjectScope = null;
        /// <summary>
        /// Local Object scope which is used to overrule the global one. Used by routes in order to define 
        /// the name of route parameter.
        /// </summary>
        public virtual IObjectScope LocalObjectScope
        {
            get
            {
                return _localObjectScope;
            }
            set
            {
                _localObjectScope = value;
            }
        }

        /// <summary>
        /// Gets either the local object scope (if known) or the global object scope.
        /// </summary>
        public IObjectScope TheObjectScope
        {
            get
            {
                // A local scope, when set, always wins over the inherited ObjectScope, so a route
                // parameter resolves against its own scope.
                if (this.LocalObjectScope != null)
                {
                    return this.LocalObjectScope;
                }
                else
                {
                    return this.ObjectScope;
                }
            }
        }

        IPreparedDatamodel _externalDataModel = null;
        /// <summary>
        /// The external data model (null for own data model)
        /// </summary>
        public virtual IPreparedDatamodel ExternalDatamodel
        {
            get { return _externalDataModel; }
            set { _externalDataModel = value; }
        }

        /// <summary>
        /// Gets the meta entity from which the expression is/will be evaluated
        /// </summary>
        /// <remarks>Should only be needed for evaluating (sub)expressions, that are shipped from another datamodel</remarks>
        internal BasePreparedMetaEntity TheMetaEntity
        {
            get
            {
                // Evaluation moves to the external datamodel when one is set; if it is not a
                // BasePreparedMetaEntity the cast yields null rather than falling back to
                // MetaEntity.
                if (this.ExternalDatamodel != null)
                {
                    return this.ExternalDatamodel as BasePreparedMetaEntity;
                }
                else
                {
                    return this.MetaEntity;
                }
            }
        }


        private string _usedDatamodelName = null;
        /// <summary>
        /// The name of the datamodel if there is an external one
        /// </summary>
        public virtual string UsedDatamodelName
        {
            get
            {
                return _usedDatamodelName;
            }
            set
            {
                _usedDatamodelName = value;
            }
        }


        /// <summary>
        /// The type name of the expression.
        /// </summary>
        public override IBaseTypeName TypeName
        {
            get
            {
                // Wraps user types in an ExternalTypeName only when a datamodel name is set, so
                // the type is resolved in that datamodel. System and other type structures are
                // returned as they are, and a null raw type stays null.
                IBaseTypeName typeName = this.RawTypeName;
                if (string.IsNullOrEmpty(this.UsedDatamodelName)==false)
                {
                    if (typeName!=null)
                    {
                        switch(typeName.TypeNameStructure)
                        {
                            case TypeNameStructure.Library:
                            case TypeNameStructure.Datamodel:
                            case TypeNameStructure.External:
                                // The "as" cast leaves TypeName null if the raw type is not an
                                // IUserTypeName.
                                return new ExternalTypeName()
                                {
                                    DatamodelName=this.UsedDatamodelName,
                                    TypeName=typeName as IUserTypeName,
                                };
                            default:
                                break;

                        }
                    }
                }
                return typeName;
            }
        }


        public override ExpressionStructure ExpressionStructure
        {
            get { return ExpressionStructure.Name; }
        }

        #region Xml

        /// <summary>
        /// private constructor for serialization
        /// </summary>
        protected NameExpression()
        {
        }

        private const string xmlNameStructure = "NameStructure";
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            // Written by enum name, not number, so the attribute stays readable and
            // GetNameExpressionAhead can parse it back with Enum.Parse.
            writer.WriteAttributeString(xmlNameStructure, Enum.GetName(typeof(PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure), this.NameStructure));
        }


        /// <summary>
        /// Creates an empty instance of the right subclass from the NameStructure attribute before
        /// its content is read. A missing attribute makes Enum.Parse throw, and a value with no
        /// case here gives ArgumentException. Any new NameStructure needs a case here.
        /// </summary>
        internal static NameExpression GetNameExpressionAhead(XmlReader reader)
        {
            switch ((PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure)Enum.Parse(typeof(PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure), reader.GetAttribute(xmlNameStructure)))
            {
                case PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure.ArrayMember: return new ArrayMemberExpression();
                case PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure.Atomic: return new AtomicNameExpression();
                case PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure.BlockChild: return new BlockChildExpression();
                case PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure.ExternalField: return new ExternalFieldExpression();
                case PritaNor.Blaise.Meta.Runtime.Expressions.NameStructure.FieldProperty: return new FieldPropertyExpression();
                default: throw new ArgumentException("Unexpected NameStructure");
            }
        }

        #endregion Xml
    }
}
