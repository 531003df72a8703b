/*
 * Adapts the expression engine's property lookups to PropertiesObject. For type lookups, a member
 * whose type derives from Property and has one generic argument is reported as that argument's
 * type. For value lookups, names known to a PropertiesObject read the property's Value. Every
 * other case goes to the base evaluator.
 */
namespace PritaNor.Blaise.Layout.Types
{
    public class PropertiesObjectPropertyEvaluator : PritaNor.Blaise.Layout.Expressions.PropertyEvaluator
    {
        /// <summary>
        /// When the base lookup succeeds with a Property-derived type, that type is replaced by its
        /// single generic argument. For example, a generic Property type closed over double reports
        /// double. A Property-derived type with no generic arguments, or with several, fails with a
        /// message.
        /// </summary>
        public override bool GetPropertyType(System.Type parentType, string propertyName, out System.Type type, out string message)
        {
            if (base.GetPropertyType(parentType, propertyName, out type, out message))
            {
                if (type.IsSubclassOf(typeof(Property)))
                {
                    // Property type: convert to base type
                    System.Type[] typeArgs = type.GetGenericArguments();
                    if (typeArgs.Length == 1)
                    {
                        type = typeArgs[typeArgs.GetLowerBound(0)];
                    }
                    else
                    {
                        message = "Unexpected number of types of Property";
                        return false;
                    }
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// GetProperty is called with creation allowed, so a name that HasProperty reports but that
        /// does not yet exist is created here. The message is null on this path. Other parents and
        /// unknown names are left to the base evaluator.
        /// </summary>
        public override object EvalProperty(object parent, string propertyName, out string message)
        {
            if (parent is PropertiesObject)
            {
                PropertiesObject propertiesObject = parent as PropertiesObject;
                if (propertiesObject.HasProperty(propertyName))
                {
                    message = null;
                    return propertiesObject.GetProperty(propertyName).Value;
                }
            }
            return base.EvalProperty(parent, propertyName, out message);
        }

        /// <summary>
        /// Follows the same routing as EvalProperty, but returns true on the PropertiesObject path
        /// and puts the value in result.
        /// </summary>
        public override bool TryEvalProperty(object parent, string propertyName, out string message, out object result)
        {
            if (parent is PropertiesObject)
            {
                PropertiesObject propertiesObject = parent as PropertiesObject;
                if (propertiesObject.HasProperty(propertyName))
                {
                    message = null;
                    result = propertiesObject.GetProperty(propertyName).Value;
                    return true;
                }
            }
            return base.TryEvalProperty(parent, propertyName, out message, out result);
        }
    }
}
