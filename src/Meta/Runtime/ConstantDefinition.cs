using System;
using System.Linq;
using System.Text;

using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using System.Xml;
using ConstantExpression = PritaNor.Blaise.Meta.Runtime.Expressions.ConstantExpression;
using IConstantExpression = PritaNor.Blaise.Meta.Runtime.Expressions.IConstantExpression;

namespace PritaNor.Blaise.Meta.Runtime
{
    /// <summary>
    /// Constant defintion within the datamodel
    /// </summary>
	internal class ConstantDefinition : ObjectDefinition, IConstantDefinition
    {
        #region xml serialization constants

		private const string xmlElementName = "ConstantDefinition";

        #endregion

        public void Init(Model.IConstantDefinition oldConstant)
        {
            // The hierarchical name is stored as the name, so the constant's key includes its
            // group path.
            Name = oldConstant.HierarchicalName;
            this.Expression =
                (PritaNor.Blaise.Meta.Runtime.Expressions.Expression.Convert(
                    oldConstant.Expression, this.MetaEntity, this.MetaEntity as IObjectScope, this.Name).GetExpression(
                        this.MetaEntity as IObjectScope) as ConstantExpression);
        }
        #region variables

        /// <summary>
        /// getter/setter to be used internal  Only! for initialisation (not to be changed after creation!)
        /// expression that defines the constant value
		/// <remarks> __always__ assign the constant from this point on even though it is a void constant! </remarks>
        /// </summary>
        private ConstantExpression _expression;

        #endregion


        /// <summary>
        /// getter to expression that defines the constant value
        /// </summary>
        public IConstantExpression Expression
        {
            get
            {
                return _expression;
            }

            internal set
            {
                _expression = value as ConstantExpression;
            }
        }

        public override ObjectStructure ObjectStructure
        {
            get { return ObjectStructure.Constant; }
        }

        /// <summary>
        /// And a hint for ready reading ...
        /// </summary>
        protected override string XmlStartElementName
        {
            get { return xmlElementName; }
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            // xml structure is defined based on the element; we must not write the constant def if there is no expression!
            if (_expression != null)
	            _expression.WriteXml(writer);
		}

        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            _expression = Expressions.Expression.ReadExpression(reader) as ConstantExpression;
        }

        /// <summary>
        /// find a constantdefinition element? (static method)
        /// </summary>
        /// <param name="reader">read stream</param>
        /// <returns>constantdefinition instance or null reference</returns>
        internal static ConstantDefinition ConstantDefinitionAhead(System.Xml.XmlReader reader)
        {
            if (reader.IsStartElement(xmlElementName))
                return new ConstantDefinition();

            return null;
        }

        public override void UpdateChecksum(Checksum checksum, ChecksumKind kind, IHasSpecialAnswerDictionary hasSpecialAnswers)
        {
            base.UpdateChecksum(checksum, kind, hasSpecialAnswers);

            // A constant without an expression adds only its name to the checksum.
            if (this.Expression != null)
            {
                BaseTypeName baseTypeName = this.Expression.TypeName as BaseTypeName;

                // As with typed definitions, a type local to the datamodel is hashed by its
                // definition and any other type by its name. The expression must carry a
                // BaseTypeName, or this call dereferences null.
                if (baseTypeName.IsLocalTypeName(this.MetaEntity))
                {
                    IUpdateChecksum type = (hasSpecialAnswers as IBasePreparedMetaEntity ?? this.MetaEntity).GetType(baseTypeName) as IUpdateChecksum;

                    if (type != null)
                        type.UpdateChecksum(checksum, kind, false, hasSpecialAnswers);
                }
                else
                    baseTypeName.UpdateChecksum(checksum, kind, hasSpecialAnswers);
            }
        }
    }
}
