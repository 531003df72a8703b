using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Starts an interview of another survey, given by its instrument id, for the given key
    /// values, runtime parameters and field values. The lists are kept in XML as single
    /// semicolon-joined attributes, with quoted values; named values are written name='value'.
    /// </summary>
    public class StartSurveyAction : Action
    {
        #region Properties

        internal const string InstrumentIDName = "InstrumentID";
        internal const string KeyValueName = "KeyValue";
        internal const string RuntimeParametersName = "RuntimeParameters";
        internal const string FieldsName = "Fields";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.StartSurvey;
            }
        }

        #endregion

        protected override void InitProperties()
        {
            base.InitProperties();

            AddProperty(InstrumentIDName, new Property<string>(string.Empty) { IsStyleable = false });
            AddProperty(KeyValueName, new CloneablePropertiesObjectListProperty<ValuePropertiesObject>() { IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false });
            AddProperty(RuntimeParametersName, new CloneablePropertiesObjectListProperty<RuntimeParameterObject>() { IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false });
            AddProperty(FieldsName, new CloneablePropertiesObjectListProperty<FieldValueObject>() { IsStyleable = false, IsParameterizable = false, IsConditionalValueAllowed = false });
        }

        public Property<string> InstrumentID
        {
            get { return GetProperty(InstrumentIDName, true) as Property<string>; }
        }

        public CloneablePropertiesObjectListProperty<ValuePropertiesObject> KeyValue
        {
            get { return GetProperty(KeyValueName, true) as CloneablePropertiesObjectListProperty<ValuePropertiesObject>; }
        }

        public CloneablePropertiesObjectListProperty<RuntimeParameterObject> RuntimeParameters
        {
            get { return GetProperty(RuntimeParametersName, true) as CloneablePropertiesObjectListProperty<RuntimeParameterObject>; }
        }

        public CloneablePropertiesObjectListProperty<FieldValueObject> Fields
        {
            get { return GetProperty(FieldsName, true) as CloneablePropertiesObjectListProperty<FieldValueObject>; }
        }

        [XmlAttribute(AttributeName = InstrumentIDName)]
        public string InstrumentIDProperty
        {
            get { return InstrumentID.TypedValue; }
            set { InstrumentID.SetTypedExplicit(value); }
        }

        public virtual bool ShouldSerializeInstrumentIDProperty()
        {
            return !string.IsNullOrEmpty(InstrumentIDProperty);
        }

        [XmlAttribute(AttributeName = KeyValueName)]
        public string KeyValueProperty
        {
            get { return GetListString(KeyValue.TypedValue); }
            set { SetList(KeyValue.TypedValue, value); }
        }

        public virtual bool ShouldSerializeKeyValueProperty()
        {
            return KeyValue.TypedValue.Count > 0;
        }

        [XmlAttribute(AttributeName = RuntimeParametersName)]
        public string RuntimeParametersProperty
        {
            get { return GetListString(RuntimeParameters.TypedValue); }
            set { SetList(RuntimeParameters.TypedValue, value); }
        }

        public virtual bool ShouldSerializeRuntimeParametersProperty()
        {
            return RuntimeParameters.TypedValue.Count > 0;
        }

        [XmlAttribute(AttributeName = FieldsName)]
        public string FieldsProperty
        {
            get { return GetListString(Fields.TypedValue); }
            set { SetList(Fields.TypedValue, value); }
        }

        public virtual bool ShouldSerializeFieldsProperty()
        {
            return Fields.TypedValue.Count > 0;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form:
        /// StartSurvey(InstrumentID,{Values k},{NamedValues p='v'},{NamedValues f='v'})
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            return string.Format("StartSurvey({0},{1},{2},{3})",
                                 GetActionParameterString(InstrumentID.ToString(), InstrumentID.HasSimpleValue),
                                 GetActionParameterString(KeyValueProperty, "Values "),
                                 GetActionParameterString(RuntimeParametersProperty, "NamedValues "),
                                 GetActionParameterString(FieldsProperty, "NamedValues "));
        }

        /// <summary>
        /// Sets the Action's parameters from script; trailing lists may be left out.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count >= 1)
            {
                InstrumentID.SetValue(parameters[0]);
                if (parameters.Count >= 2)
                    KeyValueProperty = RemoveActionParameterPrefix(parameters[1], "Values ");
                if (parameters.Count >= 3)
                    RuntimeParametersProperty = RemoveActionParameterPrefix(parameters[2], "NamedValues ");
                if (parameters.Count >= 4)
                    FieldsProperty = RemoveActionParameterPrefix(parameters[3], "NamedValues ");
            }
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            StartSurveyAction dest = target as StartSurveyAction;
            if (dest != null)
            {
                dest.InstrumentID.SetValue(InstrumentID.ToString());
                dest.KeyValueProperty = KeyValueProperty;
                dest.RuntimeParametersProperty = RuntimeParametersProperty;
                dest.FieldsProperty = FieldsProperty;
            }
        }

        #region Static methods

        /// <summary>
        /// A value as written in a joined list: quoted, and for a named value preceded by its name
        /// and '=', for example Age='42'.
        /// </summary>
        public static string GetValueString(ValuePropertiesObject value)
        {
            string result = ActionsEventHandler.SetQuotes(value.ValueAsString.TypedValue);
            NamedValuePropertiesObject namedValue = value as NamedValuePropertiesObject;
            if (namedValue != null)
                result = namedValue.NameProperty + "=" + result;
            return result;
        }

        /// <summary>
        /// Index of the first ';' at or after start that is not inside quotes; the length of the
        /// value when there is none, and -1 when start is past the end.
        /// </summary>
        public static int GetValueSeparatorIndex(string value, int start)
        {
            if (start > value.Length)
                return -1;
            bool isQuoted = false;
            for (int i = start; i < value.Length; i++)
            {
                char ch = value[i];
                if (ch == '\\')
                    i++;
                else if (ch == '\'')
                    isQuoted = !isQuoted;
                else if (ch == ';' && !isQuoted)
                    return i;
            }
            return value.Length;
        }

        /// <summary>
        /// A simple value is quoted; an expression is written bare so that it is evaluated.
        /// </summary>
        public static string GetActionParameterString(string value, bool isSimpleValue)
        {
            return isSimpleValue ? ActionsEventHandler.SetQuotes(value) : value;
        }

        /// <summary>
        /// Wraps a list in a brace table with the prefix, for example {Values 'a';'b'}.
        /// </summary>
        public static string GetActionParameterString(string value, string prefix)
        {
            return "{" + prefix + value + "}";
        }

        /// <summary>
        /// Reverses GetActionParameterString: "{Values 'a'}" with prefix "Values " gives 'a'. Text
        /// without the braced prefix is returned as it is.
        /// </summary>
        public static string RemoveActionParameterPrefix(string value, string prefix)
        {
            if (!string.IsNullOrEmpty(value) && value.StartsWith("{" + prefix, StringComparison.OrdinalIgnoreCase) && value.EndsWith("}"))
                return value.Substring(prefix.Length + 1, value.Length - prefix.Length - 2).Trim();
            return value;
        }

        #endregion

        private static string GetListString<T>(CloneablePropertiesObjectList<T> list) where T : ValuePropertiesObject
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                    sb.Append(';');
                sb.Append(GetValueString(list[i]));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Replaces the list with the values of a joined list; a named value is split at its
        /// first '='.
        /// </summary>
        private static void SetList<T>(CloneablePropertiesObjectList<T> list, string value) where T : ValuePropertiesObject, new()
        {
            list.Clear();
            if (string.IsNullOrEmpty(value))
                return;
            int iLast = -1;
            do
            {
                int iNext = iLast + 1;
                iLast = GetValueSeparatorIndex(value, iNext);
                if (iLast > iNext)
                {
                    string item = value.Substring(iNext, iLast - iNext).Trim();
                    T oValue = new T();
                    NamedValuePropertiesObject namedValue = oValue as NamedValuePropertiesObject;
                    int equals = item.IndexOf('=');
                    if (namedValue != null && equals > 0 && !item.StartsWith("'"))
                    {
                        namedValue.NameProperty = item.Substring(0, equals).Trim();
                        item = item.Substring(equals + 1).Trim();
                    }
                    oValue.ValueAsString.SetValue(ActionsEventHandler.RemoveQuotes(item));
                    list.Add(oValue);
                }
            } while (iLast >= 0);
        }
    }
}
