/*
 * Base for actions that assign a value to a field. It registers three named properties: a field
 * name, a value given as plain text, and a value given as a parsed expression. Each one is exposed
 * through a typed accessor and through a string wrapper that XML serialization reads and writes as
 * an attribute. The ShouldSerialize methods keep unset values out of the XML. GetDataValue
 * evaluates the expression in the action's context, and CopyTo carries every setting onto another
 * assign-value action.
 */
using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.ExpressionParser;
using PritaNor.Blaise.Layout.Types;


namespace PritaNor.Blaise.Layout.Actions
{

    public abstract class AssignValueAction:Action
    {
        internal const string FieldNameName = "FieldName";
        internal const string ValueAsStringName = "ValueAsString";
        internal const string ValueName = "Value";

        /// <summary>
        /// Each property is registered under the constant that its accessor later passes to
        /// GetProperty, so the names used here and in the getters must match. The Value expression
        /// is typed to yield an IDataValue.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            AddProperty(FieldNameName, new Property<string>(String.Empty)
            {
                IsStyleable=false,
                IsConditionalValueAllowed=true,
                PropertyEditor = PropertyEditor.FieldName
            });
            AddProperty(ValueAsStringName, new Property<string>(String.Empty) { IsStyleable = false,IsEmptyAllowed=true });
           
            AddProperty(ValueName, new ExpressionProperty(this,typeof(IDataValue)));

        }
       

        public Property<string> FieldName
        {
            get
            {
                return GetProperty(FieldNameName, true) as Property<string>;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = FieldNameName)]
        public string FieldNameProperty
        {
            get
            {
                return FieldName.ToString();
            }
            set
            {
                FieldName.SetValue(value);
            }
        }

        public virtual bool ShouldSerializeFieldNameProperty()
        {
            return !FieldName.HasDefaultValue;
        }

        public string GetFieldName()
        {
            return FieldName.TypedValue;
        }  

        [System.Xml.Serialization.XmlAttribute] 
        public bool IsClientSideFieldName
        {
            get;
            set;
        }

        public bool ShouldSerializeIsClientSideFieldName()
        {
            return IsClientSideFieldName;
        }

        /// <summary>
        /// When the flag is set this yields ",True" (a comma plus Convert.ToString of true);
        /// otherwise it yields an empty string. The extra parameter therefore appears only when it
        /// differs from false.
        /// </summary>
        protected string ClientSideFieldNamePart
        {
            get
            {
                return IsClientSideFieldName ? "," + System.Convert.ToString(IsClientSideFieldName) : string.Empty;
            }
        }





        //Valueasstring property

        [System.ComponentModel.Description("The value specified must be formatted as a string.")]
        public Property<string> ValueAsString
        {
            get
            {
                return GetProperty(ValueAsStringName, true) as Property<string>;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = ValueAsStringName)]
        public string ValueAsStringProperty
        {
            get
            {
               return ValueAsString.ToString();
            }
            set
            {
                ValueAsString.SetValue(value);
            }
        }

        /// <summary>
        /// Unlike FieldName, which is compared against its default, this tests the serialized text,
        /// so any value that prints as an empty string is left out.
        /// </summary>
        public virtual bool ShouldSerializeValueAsStringProperty()
        {
            return !String.IsNullOrEmpty(ValueAsStringProperty);
        }

        public string GetValueAsString()
        {
            return ValueAsString.TypedValue;
        }

        //Value property

        [System.ComponentModel.Description("The value specified as expression.")]
        public ExpressionProperty Value
        {
            get
            {
                return GetProperty(ValueName, true) as ExpressionProperty;
            }
        }

        [System.Xml.Serialization.XmlAttribute(AttributeName = ValueName)]
        public string ValueProperty
        {
            get
            {
                // An unset expression reads as an empty string, so the attribute getter never
                // returns null.
                return Value.TypedValue != null ? Value.TypedValue.ToString() : string.Empty;
            }
            set
            {
                // Empty input and text the parser rejects are both ignored, and the previously
                // held expression stays in place. The exception from a failed parse does not reach
                // the caller.
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        var expression = ExpressionParser.ExpressionParser.ParseExpression(value);
                        Value.TypedValue = expression;
                    }
                    catch  {}                    
                }
            }
        }

        public virtual bool ShouldSerializeValueProperty()
        {
            return Value.TypedValue != null;
        }

        /// <summary>
        /// Returns null in three cases: no expression is set, evaluation with a new
        /// PropertyEvaluator in this action's context fails, or the result is not an IDataValue.
        /// </summary>
        public PritaNor.Blaise.Data.DataValues.IDataValue GetDataValue()
        {
            if (Value.TypedValue != null)
            {
                object val;
                string err;
                if (Value.TryEval(GetContext(), new PropertyEvaluator(), out val, out err))
                {
                    return val as PritaNor.Blaise.Data.DataValues.IDataValue;
                }
            }
            return null;
        }
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            if (target is AssignValueAction)
            {
                var assignValueTarget = target as AssignValueAction;
                // The field name and the plain-text value are copied through their string form, so
                // the target takes them in again with SetValue.
                assignValueTarget.FieldName.SetValue(FieldName.ToString());
                assignValueTarget.ValueAsString.SetValue(ValueAsString.ToString());
                assignValueTarget.IsClientSideFieldName = IsClientSideFieldName;
                // A null expression is not copied, so the target keeps whatever expression it
                // already had.
                if (Value.TypedValue != null)
                {
                    assignValueTarget.Value.SetTypedExplicit(Value.TypedValue);
                }
            }
        }
    }
}
