using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Sets one property of a control, both named, to a value. Setting ValueType creates the
    /// property that holds the value, of that type.
    /// </summary>
    public class SetControlPropertyAction : Action
    {
        #region Properties

        internal const string ControlNameName = "ControlName";
        internal const string PropertyNameName = "PropertyName";

        private Type _valueType;
        private Property _valueProperty;

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.SetControlProperty;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(ControlNameName, new Property<string>(string.Empty) { IsStyleable = false });
            AddProperty(PropertyNameName, new Property<string>(string.Empty) { IsStyleable = false, IsConditionalValueAllowed = false });
        }

        public Property<string> ControlName
        {
            get { return GetProperty(ControlNameName, true) as Property<string>; }
        }

        public Property<string> PropertyName
        {
            get { return GetProperty(PropertyNameName, true) as Property<string>; }
        }

        /// <summary>
        /// The type of the value; null until set. A new type gives a new, default value.
        /// </summary>
        [XmlIgnore]
        public Type ValueType
        {
            get { return _valueType; }
            set
            {
                _valueType = value;
                _valueProperty = value == null ? null : (Property)Activator.CreateInstance(typeof(Property<>).MakeGenericType(value));
                if (_valueProperty != null)
                {
                    _valueProperty.IsStyleable = false;
                    _valueProperty.TypeContextProvider = this;
                }
            }
        }

        /// <summary>
        /// The value; null while no ValueType is set.
        /// </summary>
        [XmlIgnore]
        public Property ValueProperty
        {
            get { return _valueProperty; }
        }

        public string GetControlName()
        {
            return ControlName.TypedValue;
        }

        public string GetPropertyName()
        {
            return PropertyName.TypedValue;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form:
        /// SetControlProperty(ControlName,PropertyName,ValueType,Value)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            string controlName = ControlName.ToString();
            if (ControlName.UseExplicit)
                controlName = ActionsEventHandler.SetQuotes(controlName);
            string typeName = _valueType == null ? string.Empty : Style.GetShortTypeName(_valueType.ToString());
            string value = _valueProperty == null ? string.Empty : _valueProperty.ToString();
            if (_valueProperty != null && _valueProperty.UseExplicit)
                value = ActionsEventHandler.SetQuotes(value);
            return string.Format("SetControlProperty({0},{1},{2},{3})", controlName, ActionsEventHandler.SetQuotes(PropertyName.TypedValue), ActionsEventHandler.SetQuotes(typeName), value);
        }

        /// <summary>
        /// Sets the Action's parameters from script; an unknown type name leaves the value unset.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count >= 2)
            {
                ControlName.SetValue(parameters[0]);
                PropertyName.SetTypedExplicit(parameters[1]);
                if (parameters.Count >= 4 && !string.IsNullOrEmpty(parameters[2]))
                {
                    ValueType = Style.GetType(Style.GetFullTypeName(parameters[2]));
                    if (_valueProperty != null)
                        _valueProperty.SetValue(parameters[3]);
                }
            }
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            SetControlPropertyAction dest = target as SetControlPropertyAction;
            if (dest != null)
            {
                dest.ControlName.SetValue(ControlName.ToString());
                dest.PropertyName.SetTypedExplicit(PropertyName.TypedValue);
                dest.ValueType = _valueType;
                if (_valueProperty != null)
                    _valueProperty.CopyTo(dest.ValueProperty, true);
            }
        }
    }
}
