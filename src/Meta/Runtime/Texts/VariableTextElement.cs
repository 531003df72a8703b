/*
 * Holds a fill in a text: a runtime name expression, converted from the older model or read from
 * XML, together with a rich-text flag. Setting MetaEntity or ObjectScope also passes the value on
 * to the held expression once that expression exists. The element's checksum share is the
 * expression's text plus whether its type is an enumeration; the rich-text flag is not part of it.
 */
namespace PritaNor.Blaise.Meta.Runtime.Texts
{
    using System;
    using System.Xml;

    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Expressions;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using Expression = PritaNor.Blaise.Meta.Runtime.Expressions.Expression;
    using INameExpression = PritaNor.Blaise.Meta.Model.INameExpression;
    using Checksum = PritaNor.Blaise.Meta.Runtime.Checksum;
    using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;

    /// <summary>
    /// Text element, containing a variable
    /// </summary>
    internal class VariableTextElement : TextElement, IVariableTextElement
    {
        private Expression _name;
        private bool _isRichText;

        internal const string IsRichTextName = "IsRichText";

        /// <summary>
        /// The conversion uses this element's current MetaEntity and ObjectScope, so both must be
        /// set before this call.
        /// </summary>
        internal void Init(INameExpression oldExpression)
        {
            ConvertedExpression ce = Expression.Convert(oldExpression, MetaEntity, ObjectScope);
            _name = ce.GetExpression(ObjectScope);
        }

        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            // The expression is read as a child element after the base class has read its
            // elements, matching where WriteXmlElements writes it, and it is written only when
            // present.
            _name = Expression.ReadExpression(reader);
        }

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            if (_name != null)
            {
                _name.WriteXml(writer);
            }
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            // For the time being, avoid adding an IsRichText attribute when not required (to minimize serialization overhead)
            if (IsRichText)
            {
                // Convert.ToString gives "True" here, which ReadXmlAttributes turns back with
                // Convert.ToBoolean; a missing attribute reads back as false.
                writer.WriteAttributeString(IsRichTextName, Convert.ToString(IsRichText));
            }
        }

        public Expressions.IExpression Name
        {
            get { return _name; }
            // A value that is not a runtime Expression is stored as null by the as cast.
            internal set { _name = value as Expression; }
        }

        public bool IsRichText
        {
            get { return _isRichText; }
            internal set { _isRichText = value; }
        }

        public override TextElementStructure Structure
        {
            get { return TextElementStructure.Variable; }
        }

        /// <summary>
        /// Passing the value on keeps the expression's MetaEntity in step with the element; before
        /// Init or ReadXml runs, only the element itself is set.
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
                if (_name != null)
                {
                    _name.MetaEntity = value;
                }
            }
        }

        public override Blaise.Meta.Runtime.IObjectScope ObjectScope
        {
            get
            {
                return base.ObjectScope;
            }
            set
            {
                base.ObjectScope = value;
                if (_name != null)
                {
                    _name.ObjectScope = value;
                }
            }
        }

        /// <summary>
        /// Only IsRichText is read. A missing or empty value gives false, and a value that is
        /// neither True nor False makes Convert.ToBoolean throw FormatException.
        /// </summary>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            String isRichText = reader.GetAttribute(IsRichTextName);
            if (! string.IsNullOrEmpty(isRichText))
            {
                _isRichText = Convert.ToBoolean(isRichText);
            }
            else
            {
                _isRichText = false;
            }
        }

        protected internal override void UpdateChecksum(Checksum checksum)
        {
            // Throws ArgumentException when the expression has no type. The message names the fill
            // and, when an ObjectScope is set, its kind and hierarchical name.
            checksum.Next(_name.ToString());
            Expressions.IExpression e = _name;
            if (e.TypeName == null)
            {
                throw new ArgumentException(string.Format("Variable fill {0}{1} does not have a type", _name,
                  (ObjectScope != null) ? string.Format(" in {0} {1}", ObjectScope.Kind, ObjectScope.HierarchicalName) : string.Empty));
            }
            checksum.Next((e.TypeName.TypeStructure == TypeStructure.Enumeration));
        }
    }
}
