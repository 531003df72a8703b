/*
 * Holds a target URI and a list of argument values for a GotoUri action, and converts them between
 * three forms: designer properties, XML attributes and script text. The arguments list is
 * flattened into one semicolon-joined string by ArgumentsProperty, and that string is also what
 * the script writer, the script parser and CopyTo pass around. ToString emits GotoUri(uri,args)
 * with a "Values " prefix on the arguments, and SetParameters strips that prefix again when
 * reading script back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Layout.Shared;

namespace PritaNor.Blaise.Layout.Actions
{
    public class GotoUriAction : Action
    {
        #region Properties

        internal const string UriName = "Uri";
        internal const string ArgumentsName = "Arguments";

        #endregion

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.GotoUri;
            }
        }

        #endregion

        /// <summary>
        /// The Uri and Arguments getters look these properties up by the same name constants, so a
        /// name changed here must also change there.
        /// </summary>
        protected override void InitProperties()
        {
           base.InitProperties();

            AddProperty(UriName, new Property<string>(string.Empty)
            {
               IsStyleable = false
            });
            AddProperty(ArgumentsName, new CloneablePropertiesObjectListProperty<ValuePropertiesObject>()
            {
               IsStyleable = false, IsParameterizable=false, IsConditionalValueAllowed=false
            });

        }

        /// <summary>
        /// Uri to goto
        /// </summary>
        public Property<string> Uri
        {
            get
            {
                return GetProperty(UriName, true) as Property<string>;
            }
        }

        /// <summary>
        /// Uri for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = UriName)]
        public string UriProperty
        {
            get {return Uri.TypedValue; }
            // XML loading stores the text through SetTypedExplicit, while script parsing and
            // CopyTo go through SetValue.
            set { Uri.SetTypedExplicit(value); }
        }

        /// <summary>
        /// ShouldSerializeUriProperty()
        /// </summary>
        /// <returns>Bool to indicate serialization</returns>
        public virtual bool ShouldSerializeUriProperty()
        {
            // An empty or null URI is left out of the XML.
            bool ret = !String.IsNullOrEmpty(UriProperty);

            return ret;
        }

        /// <summary>
        /// Get Uri from expression
        /// </summary>
        /// <returns>Uri</returns>
        public string GetUri()
        {
            return Uri.TypedValue;
        }

        /// <summary>
        /// Arguments for the Uri
        /// </summary>
        public CloneablePropertiesObjectListProperty<ValuePropertiesObject> Arguments
        {
            get
            {
                return GetProperty(ArgumentsName, true) as CloneablePropertiesObjectListProperty<ValuePropertiesObject>;
            }
        }

        /// <summary>
        /// Arguments for XML serialization
        /// </summary>
        [XmlAttribute(AttributeName = ArgumentsName)]
        public string ArgumentsProperty
        {
            get 
            {
                // An empty list yields an empty string, which matches
                // ShouldSerializeArgumentsProperty returning false.
                if (Arguments.TypedValue.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();

                    // Each value is formatted by StartSurveyAction.GetValueString, and a ';' goes
                    // only between items. If the two values format as x and y, the result is
                    // "x;y".
                    for (int i=0;i<Arguments.TypedValue.Count;i++)
                    {
                        if (i > 0)
                            sb.Append(';');

                        sb.Append(StartSurveyAction.GetValueString(Arguments.TypedValue[i]));
                    }

                    return sb.ToString();
                }

                return string.Empty;
            }
            set
            {
                // Clearing first makes an assignment replace the list rather than append to it, so
                // a null or empty string leaves the list empty.
                Arguments.TypedValue.Clear();

                if (!string.IsNullOrEmpty(value))
                {
                    int iLast=-1;

                    // Each pass starts one character after the previous separator. The loop ends
                    // once GetValueSeparatorIndex returns a negative index.
                    do
                    {
                        int iNext=iLast+1;

                        iLast = StartSurveyAction.GetValueSeparatorIndex(value, iNext);

                        // A segment with no characters, such as the gap between two adjacent
                        // separators, adds no value. Other segments are trimmed and unquoted
                        // before they are stored.
                        if (iLast>iNext)
                        {
                            ValuePropertiesObject oValue = new ValuePropertiesObject();

                            oValue.ValueAsString.SetValue(ActionsEventHandler.RemoveQuotes(value.Substring(iNext, iLast - iNext).Trim()));

                            Arguments.TypedValue.Add(oValue);
                        }

                    } while (iLast>=0);

                }

            }
        }

        /// <summary>
        /// ShouldSerializeArgumentsProperty()
        /// </summary>
        /// <returns>Bool to indicate serialization</returns>
        public virtual bool ShouldSerializeArgumentsProperty()
        {
            bool ret = (Arguments.TypedValue.Count>0);

            return ret;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: GotoUri(uri,arguments)
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {

            // The "Values " prefix written here is the one that SetParameters removes, so the two
            // literals must stay identical.
            return string.Format("GotoUri({0},{1})",
                                 StartSurveyAction.GetActionParameterString(Uri.ToString(), Uri.HasSimpleValue),
                                 StartSurveyAction.GetActionParameterString(ArgumentsProperty, "Values "));
        }

        /// <summary>
        /// Sets the Action's parameters from script
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public override void SetParameters(List<string> parameters)
        {
            // An empty parameter list changes nothing. With one parameter only the URI is set and
            // the existing arguments stay; any parameters after the second are ignored.
            if (parameters.Count >= 1)
            {
                Uri.SetValue(parameters[0]);

                if (parameters.Count > 1)
                {
                    ArgumentsProperty = StartSurveyAction.RemoveActionParameterPrefix(parameters[1], "Values ");
                }
            }
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        /// <param name="target">Target for the copy</param>
        public override void CopyTo(Action target)
        {
            // A target that is not a GotoUriAction gets only the base copy.
            base.CopyTo(target);

            GotoUriAction dest = target as GotoUriAction;
            if (dest != null)
            {
                dest.Uri.SetValue(Uri.ToString());

                // Copying through the string form rebuilds the target's list with new
                // ValuePropertiesObject instances instead of sharing the source's objects.
                dest.ArgumentsProperty=ArgumentsProperty;
            }
        }


    }

}
