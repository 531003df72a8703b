/*
 * Defines the kinds a property value can take, and the abstract base that each kind overrides to
 * report its kind and apply itself.
 */
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.InstrumentDefinition.PropertyDefinitions
{
    public enum PropertyValueKind
    {
        Constant,
        Condition,
        Expression,
        /// <summary>
        /// Alias sharing Condition's underlying value, so the two compare equal.
        /// </summary>
        Conditional = Condition,
    }

    public abstract class PropertyValue
    {
        public abstract PropertyValueKind Kind { get;  }

        public abstract void SetValue(Types.PropertyValue layoutPropertyValue, IProvideContext contextProvider, IContext pageContext);
    }
}
