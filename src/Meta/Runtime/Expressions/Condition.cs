/*
 * Holds a condition: an expression, the names it involves, role texts and optional per-mode role
 * texts. It is built either by Init, which converts an old model condition's expression and keeps
 * the old condition, followed by AddTextsAndInvolving, which copies texts and involving names from
 * it, or by reading XML. The meta entity and object scope set on the condition are forwarded to
 * the involving collection, both text collections and, when present, the expression. XML reading
 * and writing handle expression, role texts, mode role texts and involving in that fixed order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Internal;
using PritaNor.Blaise.Meta.Runtime.Texts;
using PritaNor.Blaise.Shared.Collections;
using txts = PritaNor.Blaise.Meta.Runtime.Texts;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    /// <summary>
    /// Runtime version of blaise::Meta::Expressions::Condition
    /// </summary>
    public class Condition : MetaEntityScopeItem, ICondition, IHasModeRoleTexts
    {
        private Expression _expression;
        private NameExpressionCollection _involving;
        private RoleTextsCollection _roleTexts;
        private ModeRoleTextsCollection _modeRoleTexts;

        private const string xmlCondition = "Condition";

        /// <summary>
        /// Set only by Init and read only by AddTextsAndInvolving; null when Init received a
        /// condition that is not an ICondition, and then no texts or involving names are added.
        /// </summary>
        private Model.ICondition _oldCondition;

        /// <summary>
        /// Constructor
        /// </summary>
        public Condition()
        {
            // The collections exist from construction, so the context setters can forward to them
            // without null checks; only the expression can be null.
            _involving = new NameExpressionCollection();
            _roleTexts = new RoleTextsCollection(RoleTextsOwner.Condition);
            _modeRoleTexts = new ModeRoleTextsCollection(RoleTextsOwner.Condition);
        }

        /// <summary>
        /// Method called from <see cref="ConditionConverter.Convert"/>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Exists in old version.")]
        public void Init( Model.IBaseCondition oldCondition)
        {
            _oldCondition = oldCondition as Model.ICondition;
            // The conversion uses this condition's MetaEntity and ObjectScope, so both should be
            // set before Init.
            _expression = Expressions.Expression.Convert(oldCondition.Expression, this.MetaEntity, this.ObjectScope).GetExpression(this.ObjectScope);
        }

        internal void AddTextsAndInvolving()
        {
            if (_oldCondition != null)
            {
                Model.IHasModeRoleTextsCollection aConditionHasModeRoleTexts = _oldCondition as Model.IHasModeRoleTextsCollection;
                // Mode role texts win when there are any, then plain role texts, and otherwise a
                // default text is made.
                if (aConditionHasModeRoleTexts != null && aConditionHasModeRoleTexts.ModeRoleTextsCollection.Count > 0)
                {
                    // The plain role texts are passed along with the mode role texts.
                    _modeRoleTexts.Init(aConditionHasModeRoleTexts.ModeRoleTextsCollection, _oldCondition.RoleTexts);
                }
                else if (_oldCondition.RoleTexts.Count > 0)
                {
                    _roleTexts.Init(_oldCondition.RoleTexts, false);
                }
                else
                {
                    // With no texts at all, one "Message" role text is made holding the expression
                    // as text in the entity's first language; this is skipped when the meta entity
                    // is not a PreparedMetaEntity.
                    PreparedMetaEntity aMetaEntity = this.MetaEntity as PreparedMetaEntity;
                    if (aMetaEntity != null)
                    {
                        RoleTexts aRoleTexts = new RoleTexts() { Role = "Message" };
                        (aRoleTexts.Texts as TextCollection).Add(new SimpleText() { Language = aMetaEntity.Languages[0].Name, Text = _oldCondition.Expression.ToString() });
                        _roleTexts.Add(aRoleTexts);
                    }
                }
                // Involving names are copied whichever branch filled the texts.
                _involving.Init(_oldCondition.Involving);
            }
        }

        /// <summary>
        /// Implementation of ICondition.Expression
        /// </summary>
        /// <seealso cref="ICondition.Expression"/>
        public IExpression Expression
        {
            get { return _expression; }
            internal set
            {
                // A value that is not an Expression is ignored and the previous expression kept;
                // an accepted one gets this condition's meta entity and scope.
                Expression aExpression = value as Expression;
                if (aExpression != null)
                {
                    aExpression.MetaEntity = this.MetaEntity;
                    aExpression.ObjectScope = this.ObjectScope;
                    _expression = aExpression;
                }
            }
        }

        /// <summary>
        /// Implementation of ICondition.Involving
        /// </summary>
        /// <seealso cref="ICondition.Involving"/>
        public INameExpressionCollection Involving
        {
            get { return _involving; }
        }

        /// <summary>
        /// Implementation of MetaEntityScopeBase.MetaEntity
        /// </summary>
        /// <seealso cref="MetaEntityScopeBase.MetaEntity"/>
        public override BasePreparedMetaEntity MetaEntity
        {
            get
            {
                return base.MetaEntity;
            }
            set
            {
                base.MetaEntity = value;
                _involving.MetaEntity = value;
                _roleTexts.MetaEntity = value;
                _modeRoleTexts.MetaEntity = value;
                if (_expression != null)
                    _expression.MetaEntity = value;
            }
        }

        /// <summary>
        /// Implementation of AnyOptionAttributesScope.ObjectScope
        /// </summary>
        /// <seealso cref="AnyOptionAttributesScope.ObjectScope"/>
        public override IObjectScope ObjectScope
        {
            get
            {
                return base.ObjectScope;
            }
            set
            {
                base.ObjectScope = value;
                _involving.ObjectScope = value;
                _roleTexts.ObjectScope = value;
                _modeRoleTexts.ObjectScope = value;
                if (_expression != null)
                    _expression.ObjectScope = value;
            }
        }

        /// <summary>
        /// Implementation of MetaEntityScopeBase.XmlStartElementName
        /// </summary>
        /// <seealso cref="MetaEntityScopeBase.XmlStartElementName"/>
        protected override string XmlStartElementName
        {
            get { return xmlCondition; }
        }

        /// <summary>
        /// The condition has no XML attributes; everything is in child elements.
        /// </summary>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
        }


        /// <summary>
        /// Implementation of ExpressionBase.WriteXmlElements
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            // This order must match ReadXmlElements; the expression must be set before writing.
            _expression.WriteXml(writer);
            _roleTexts.WriteXml(writer);
            _modeRoleTexts.WriteXml(writer);
            _involving.WriteXml(writer);
        }

        /// <summary>
        /// Implementation of ExpressionBase.ReadXmlElements
        /// </summary>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            // The expression read here is not given the condition's meta entity or scope until
            // those setters run again.
            _expression = Expressions.Expression.ReadExpression(reader);
            _roleTexts.ReadXml(reader);
            _modeRoleTexts.ReadXml(reader);
            _involving.ReadXml(reader);
        }

        /// <summary>
        /// Implementation of ICondition.Texts
        /// </summary>
        /// <seealso cref="ICondition.Texts"/>
        public txts.ITextCollection Texts
        {
            get
            {
                // Built from the plain role texts only; mode role texts are not used here.
                return _roleTexts.GetTextCollection();
            }
        }

        internal void UpdateChecksum(Checksum checksum)
        {
            // Only composed texts add to the checksum; mode role texts are not included.
            if (this._roleTexts.ContainsComposedTexts)
                this._roleTexts.UpdateChecksum(checksum);
        }

        /// <summary>
        /// Implementation of IHasModeRoleTexts.RoleTexts
        /// </summary>
        /// <seealso cref="IHasModeRoleTexts.RoleTexts"/>
        public txts.IRoleTextsCollection RoleTexts
        {
            get { return _roleTexts; }
        }

        /// <summary>
        /// Implementation of IHasModeRoleTexts.ModeRoleTexts
        /// </summary>
        /// <seealso cref="IHasModeRoleTexts.ModeRoleTexts"/>
        public txts.IModeRoleTextsCollection ModeRoleTexts
        {
            get { return _modeRoleTexts; }
        }

    }
}
