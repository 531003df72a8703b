/*
 * Holds a boolean condition and two nested lists of rules, stored in XML with the condition as a
 * text attribute. Setting ConditionText parses the text into Condition, and reading it renders
 * Condition back to text, or empty text when none is set. Both branches are created once and have
 * no setter, so the XML serializer fills the existing lists. A conditional counts as relevant if
 * it, or any rule nested in either branch, refers to a field.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.ExpressionParser;

namespace PritaNor.Blaise.Layout.Rules {
    public class ConditionalRule : Rule {
        private RuleCollection _thenBranch;
        private RuleCollection _elseBranch;
        public ConditionalRule() {
            _thenBranch = new RuleCollection();
            _elseBranch = new RuleCollection();
        }

        [XmlIgnore]
        public Expression Condition { get; set; }

        [XmlAttribute(AttributeName = "Condition")]
        public string ConditionText {
            get {
                if (Condition != null) {
                    return Condition.ToString();
                }
                return string.Empty;
            }
            set {
                // Each set parses the text again and replaces Condition; this is how the XML
                // attribute is loaded.
                Condition = ExpressionParser.ExpressionParser.ParseBooleanExpression(value);
            }
        }

        /// <summary>
        /// Only these two item types are declared, so a branch can hold assignments and further
        /// conditionals nested to any depth.
        /// </summary>
        [XmlArrayItemAttribute(typeof(FieldAssignment))]
        [XmlArrayItemAttribute(typeof(ConditionalRule))]
        public RuleCollection ThenBranch {
            get {
                return _thenBranch;
            }
        }

        [XmlArrayItemAttribute(typeof(FieldAssignment))]
        [XmlArrayItemAttribute(typeof(ConditionalRule))]
        public RuleCollection ElseBranch {
            get {
                return _elseBranch;
            }
        }

        public override bool IsRelevant {
            get {
                // The check recurses through nested conditionals. For example, if this rule's own
                // flag is false but its else branch holds one relevant assignment, the rule is
                // relevant.
                return base.IsRelevant || ThenBranch.IsRelevant || ElseBranch.IsRelevant;
            }
        }
    }
}
