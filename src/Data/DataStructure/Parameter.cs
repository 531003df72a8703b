/*
 * Parameter holds one parameter of a block instance: its definition, the actual expression passed
 * in, and value holders chosen by usage (an incoming copy for Import and Transit, an outgoing copy
 * for Export and Transit). Calls are expected in order: SetValue stores the actual expression and
 * assigns it to the incoming holder; SetReturnedValue later assigns that same stored expression to
 * the outgoing holder; AssignReturnedValue copies the outgoing holder back into the caller's
 * actual parameter. HasValueChanged compares a new actual value with the stored state to decide
 * whether the block must run again. Both holders are saved to and restored from a Parameter
 * element named by Key, and each value-moving step is traced only when the settings carry a
 * TracePath.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataStructure.DataBlockItems;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// Values that are passed as parameters of the blockinstance.
    /// </summary>
    public class Parameter : NamedDataObject, IXmlSerializable
    {
        public override NamedDataObjectKind ObjectKind
        {
            get { return NamedDataObjectKind.Parameter; }
        }

        /// <summary>
        /// Supplies the name, usage and type; the constructor reads it at once, so it cannot be
        /// null.
        /// </summary>
        private IParameterDefinition _definition;
        /// <summary>
        /// The actual expression from the last SetValue call; it stays null until then, and
        /// SetReturnedValue assigns from it.
        /// </summary>
        private IExpression _value;
        private ParameterValue _initialValue;
        private ParameterValue _returnedValue;
        private const string xmlElementName = "Parameter";
        private const string xmlInitialValue = "InitialValue";
        private const string xmlReturnedValue = "ReturnedValue";
        private const string xmlName = "Name";
        /// <summary>
        /// Set only by ReadXml, so a newly built parameter with an outgoing holder counts as
        /// unread.
        /// </summary>
        private bool _returnedValueIsRead;

        internal Parameter(IParameterDefinition definition)
        {
            _definition = definition;

            IBaseType typeOfValue = null;
            // An unknown type, or one not usable as a parameter value, leaves both value holders
            // null. Such a parameter is then neither serialized nor assigned.
            if (definition.TypeName != null)
            {
                typeOfValue = _definition.MetaEntity.GetType(definition.TypeName);
                if (!ParameterValue.CanBeParameterValue(typeOfValue))
                {
                    typeOfValue = null;
                }
            }

            if (typeOfValue != null)
            {
                var parameterUsage = definition.Usage;
                // Example: Transit creates both holders, Import only the initial one, and Export
                // only the returned one.
                if ((parameterUsage == ParameterUsage.Import) || (parameterUsage == ParameterUsage.Transit))
                {
                    _initialValue = ParameterValue.Create(typeOfValue);
                }

                parameterUsage = definition.Usage;
                if ((parameterUsage == ParameterUsage.Export) || (parameterUsage == ParameterUsage.Transit))
                {
                    _returnedValue = ParameterValue.Create(typeOfValue);
                }
            }
        }

        internal bool HasValueChanged(IExpression actualValue, ICheckSettings settings)
        {
            // An out value that was not read from XML is always reported as changed, so the block
            // runs again to produce it.
            if ((_returnedValue != null) && (!_returnedValueIsRead))
            {
                return true;
            }

            // Example of the remaining cases: an Export parameter whose returned value was read
            // reaches the final return and gives false; an Import parameter without a usable type
            // gives true.
            if (_initialValue != null)
            {
                return _initialValue.HasValueChanged(actualValue, settings);
            }

            // out parameters
            return _definition.Usage != ParameterUsage.Export;
        }

        /// <summary>
        /// Only an actual expression that owns data values is cleared; null or other expressions
        /// are left as they are.
        /// </summary>
        internal void ClearValue()
        {
            var itemOwner = this.Value as IDataValueOwner;
            if (itemOwner != null)
            {
                itemOwner.Clear();
            }
        }

        /// <summary>
        /// Gets the underlying definition of the parameter.
        /// </summary>
        public IParameterDefinition Definition
        {
            get { return _definition; }
        }

        /// <summary>
        /// Gets the actual value of the parameter.
        /// </summary>
        public IExpression Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Data value owners are evaluated with the settings; other expressions count only if they
        /// convert themselves to a core value, otherwise the result is null.
        /// </summary>
        private static ICoreDataValue GetCoreDataValue(IExpression value, ICheckSettings settings)
        {
            if (value != null)
            {
                var itemOwner = value as IDataValueOwner;
                if (itemOwner != null)
                {
                    return itemOwner.GetValue(settings);
                }
                else
                {
                    var convertableToCoreValue = value as IConvertToCoreDataValue;
                    if (convertableToCoreValue != null)
                    {
                        return convertableToCoreValue.ToCoreDataValue();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Opens a PARAMETER section but never closes it; each caller must call EndSection after
        /// its own work.
        /// </summary>
        private void AddTraceInfo(TraceRules traceRules, bool addValue = true)
        {
            traceRules.BeginSection("PARAMETER");
            traceRules.WriteItem("name", this.Key);

            IBaseTypeName typeName = null;
            if (this._definition != null)
            {
                typeName = this._definition.TypeName;
            }

            if (typeName != null)
            {
                traceRules.WriteItem("type", Enum.GetName(typeof(TypeStructure), typeName.TypeStructure));
            }

            if (addValue)
            {
                if (_value != null && _value.ExpressionKind == ExpressionKind.ExpressionValue)
                {
                    // The as-cast yields null if a value expression is not an IDataObject, and the
                    // switch would then throw.
                    var value = _value as IDataObject;
                    switch (value.ObjectKind)
                    {
                        // Collections are traced without a value name.
                        case NamedDataObjectKind.Collection:
                            break;
                        case NamedDataObjectKind.Field:
                            // Fields are traced by their full name, other named objects by their
                            // key.
                            traceRules.WriteItem("valueName", (value as Field).FullName);
                            break;
                        default:
                            traceRules.WriteItem("valueName", (value as INamedDataObject).Key);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The trace section wraps the assignment, so anything Assign traces appears inside this
        /// parameter's section.
        /// </summary>
        internal void SetValue(IExpression value, ICheckSettings settings)
        {
            // The reference is stored even when no initial value exists; SetReturnedValue later
            // copies from this same expression.
            _value = value;

            TraceRules traceRules = null;
            if (settings.TracePath != null)
            {
                // Assumes that settings with a TracePath are always CheckSettings; otherwise the
                // cast gives null and this throws.
                traceRules = (settings as CheckSettings).TraceRules;
            }

            if (traceRules != null)
            {
                this.AddTraceInfo(traceRules);
            }

            if (_initialValue != null)
            {
                _initialValue.Assign(value, settings);
            }

            if (traceRules != null)
            {
                traceRules.EndSection();
            }
        }

        /// <summary>
        /// If SetValue has not run yet, the outgoing holder is assigned from a null expression.
        /// </summary>
        internal void SetReturnedValue(ICheckSettings settings)
        {
            TraceRules traceRules = null;
            if (settings.TracePath != null)
            {
                traceRules = (settings as CheckSettings).TraceRules;
            }

            if (traceRules != null)
            {
                this.AddTraceInfo(traceRules);
            }

            if (_returnedValue != null)
            {
                _returnedValue.Assign(_value, settings);
            }

            if (traceRules != null)
            {
                traceRules.EndSection();
            }
        }

        /// <summary>
        /// Copies in the opposite direction from SetReturnedValue, from the outgoing holder into
        /// the caller's expression, passing keepUsage through unchanged.
        /// </summary>
        internal void AssignReturnedValue(IExpression actualParameter, KeepUsage keepUsage, ICheckSettings settings)
        {
            // Without an outgoing holder nothing is traced at all, unlike SetValue and
            // SetReturnedValue, which always open a section when tracing.
            if (_returnedValue != null)
            {
                TraceRules traceRules = null;
                if (settings.TracePath != null)
                {
                    traceRules = (settings as CheckSettings).TraceRules;
                }

                if (traceRules != null)
                {
                    this.AddTraceInfo(traceRules);
                }

                _returnedValue.CopyTo(actualParameter, keepUsage);

                if (traceRules != null)
                {
                    traceRules.EndSection();
                }
            }
        }

        /// <summary>
        /// Gets the localname that identifies this parameter in its containing block.
        /// </summary>
        public override string Key
        {
            get { return _definition.Name; }
        }

        /// <summary>
        /// Returning null is the usual IXmlSerializable convention when no schema is provided.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Only peeks at the current start element and does not move the reader; key is null when
        /// the Name attribute is missing.
        /// </summary>
        internal static bool ParameterAhead(XmlReader reader, out string key)
        {
            if (reader.IsStartElement(xmlElementName))
            {
                // This is the Name attribute written from Key by WriteXml, so callers can match
                // the element to a parameter before reading it.
                key = reader.GetAttribute(xmlName);
                return true;
            }

            key = null;
            return false;
        }

        public void ReadXml(XmlReader reader)
        {
            // This reader layout must mirror WriteXml. Nothing is written when both values are
            // null, yet ReadXml still expects the element.
            reader.ReadStartElement(xmlElementName);

            // Values are read in the same order they are written: the initial value first, then
            // the returned value.
            if (_initialValue != null)
            {
                // The InitialValue wrapper is optional on read; without it, the value is read
                // directly in place.
                var isStartElement = reader.IsStartElement(xmlInitialValue);
                var isEmptyElement = true;
                if (isStartElement)
                {
                    // An empty wrapper has no end tag, so ReadEndElement is called only for a
                    // non-empty one.
                    isEmptyElement = reader.IsEmptyElement;
                    reader.ReadStartElement();
                }

                _initialValue.ReadXml(reader);

                if (isStartElement && !isEmptyElement)
                {
                    reader.ReadEndElement();
                }
            }

            // Reset before reading, so reloading XML without a ReturnedValue element marks the out
            // value as unread again.
            _returnedValueIsRead = false;
            if (_returnedValue != null)
            {
                // Records whether an out value was actually present, which HasValueChanged relies
                // on.
                _returnedValueIsRead = reader.IsStartElement(xmlReturnedValue);
                if (_returnedValueIsRead)
                {
                    // Same empty-element rule as for InitialValue: the end tag is consumed only
                    // when the element has content.
                    var isEmptyElement = reader.IsEmptyElement;
                    reader.ReadStartElement();
                    _returnedValue.ReadXml(reader);
                    if (!isEmptyElement)
                    {
                        reader.ReadEndElement();
                    }
                }
            }

            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // A parameter with neither holder writes no element at all.
            if ((_initialValue != null) || (_returnedValue != null))
            {
                writer.WriteStartElement(xmlElementName);
                writer.WriteAttributeString(xmlName, this.Key);

                if (_initialValue != null)
                {
                    writer.WriteStartElement(xmlInitialValue);
                    _initialValue.WriteXml(writer);
                    writer.WriteEndElement();
                }

                if (_returnedValue != null)
                {
                    writer.WriteStartElement(xmlReturnedValue);
                    _returnedValue.WriteXml(writer);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }
    }
}
