/*
 * Base for set expressions made of range collections, with one subclass for each member data type.
 * Convert chooses the subclass from the model set's member value type, gives it the meta entity
 * and scope, and then lets it fill its ranges from the set's elements. For XML, the Kind attribute
 * written by WriteXmlAttributes is read by GetRangeCollectionExpressionAhead to create the
 * matching empty subclass before the rest is read. The text form here is a fixed placeholder that
 * subclasses can override.
 */
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
using System;
using System.Text;
using System.Xml;
using blaise = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public abstract class RangeCollectionExpression : Expression, IRangeCollectionExpression
    {
        #region Construct

        public abstract IRangeCollection GetRangeCollection();

        #endregion Construct

        public override ExpressionStructure ExpressionStructure
        {
            get { return ExpressionStructure.RangeCollection; }
        }

        /// <summary>
        /// Written as the XML Kind attribute, which selects the subclass when reading.
        /// </summary>
        public abstract RangeCollectionKind Kind { get; }

        public static RangeCollectionExpression Convert(blaise.ISetExpression oldSetExpression, BasePreparedMetaEntity metaEntity, IObjectScope scope)
        {
            // Requires the model expression's type to be a set type whose member type is a value
            // type. Otherwise an `as` cast gives null and the next member access throws
            // NullReferenceException. String, Enumeration, Integer and Real member types are
            // handled. Any other data type throws ArgumentException.
            switch (((oldSetExpression.BlaiseType as blaise.ISetType).MemberType as blaise.IValueType).GetValueType().DataType)
            {
                case PritaNor.Blaise.Meta.ValueTypes.DataType.String:
                    StringRangeCollectionExpression stringCollection = new StringRangeCollectionExpression()
                    {
                        MetaEntity = metaEntity,
                        ObjectScope = scope
                    };
                    // MetaEntity and ObjectScope are set in the initializer, so they are already
                    // present when Init runs.
                    stringCollection.Init(oldSetExpression);
                    return stringCollection;
                case PritaNor.Blaise.Meta.ValueTypes.DataType.Enumeration:
                    EnumRangeCollectionExpression enumCollection = new EnumRangeCollectionExpression()
                    {
                        MetaEntity = metaEntity,
                        ObjectScope = scope
                    };
                    enumCollection.Init(oldSetExpression);
                    return enumCollection;
                case PritaNor.Blaise.Meta.ValueTypes.DataType.Integer:
                    IntegerRangeCollectionExpression intCollection = new IntegerRangeCollectionExpression()
                    {
                        MetaEntity = metaEntity,
                        ObjectScope = scope
                    };
                    intCollection.Init(oldSetExpression);
                    return intCollection;
                case PritaNor.Blaise.Meta.ValueTypes.DataType.Real:
                    RealRangeCollectionExpression realCollection = new RealRangeCollectionExpression()
                    {
                        MetaEntity = metaEntity,
                        ObjectScope = scope
                    };
                    realCollection.Init(oldSetExpression);
                    return realCollection;
                default:
                    throw new ArgumentException("Unexpected type for SetExpression " + oldSetExpression.ToString());
            }
        }

        internal const string xmlKind = "Kind";
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            // Stores the enum member name, for example "Real", which Enum.Parse reads back when
            // loading.
            writer.WriteAttributeString(xmlKind, Enum.GetName(typeof(RangeCollectionKind), this.Kind));
        }

        internal static RangeCollectionExpression GetRangeCollectionExpressionAhead(XmlReader reader)
        {
            // Enum.Parse throws when the Kind attribute is missing or holds an unknown name. A
            // known kind other than the four listed throws NotImplementedException below.
            switch ((RangeCollectionKind)Enum.Parse(typeof(RangeCollectionKind), reader.GetAttribute(xmlKind)))
            {
                case RangeCollectionKind.Integer: return new IntegerRangeCollectionExpression();
                case RangeCollectionKind.String: return new StringRangeCollectionExpression();
                case RangeCollectionKind.Real: return new RealRangeCollectionExpression();
                case RangeCollectionKind.Enumeration: return new EnumRangeCollectionExpression();
                default:
                    throw new NotImplementedException();
            }
        }

        #region IQuestionText Members

        /// <summary>
        /// Fixed placeholder text for subclasses that do not render their own ranges.
        /// NumberRangeCollectionExpression overrides it.
        /// </summary>
        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            builder.Append("[??????]");
        }

        #endregion IQuestionText Members
    }
}
