/*
 * Keeps device features as a name-to-value dictionary and turns it into one string and back, for
 * the XML attribute and for script. The getter writes the pairs joined by ';' and the setter
 * rebuilds the dictionary from such a string. ToString adds the NamedValues prefix around that
 * string and SetParameters strips it before calling the setter, so script and XML use one format.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Actions
{
    /// <summary>
    /// Tells the server the features of the device, such as its width and height, as named
    /// values.
    /// </summary>
    public class SetDeviceFeaturesAction : Action
    {
        internal const string FeaturesName = "Features";

        /// <summary>
        /// Starts with an empty dictionary, so a new action serializes no features; the getter
        /// still copes if Features is later set to null.
        /// </summary>
        public SetDeviceFeaturesAction()
        {
            Features = new Dictionary<string, string>();
        }

        #region Action

        /// <summary>
        /// Gets the Kind of an Action
        /// </summary>
        public override ActionKind Kind
        {
            get
            {
                return ActionKind.SetDeviceFeatures;
            }
        }

        #endregion

        [XmlIgnore]
        public Dictionary<string, string> Features { get; set; }

        /// <summary>
        /// Features for XML serialization, written name='value' and joined with ';'.
        /// </summary>
        [XmlAttribute(AttributeName = FeaturesName)]
        public string FeaturesProperty
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (Features != null)
                {
                    foreach (var feature in Features)
                    {
                        if (sb.Length > 0)
                            sb.Append(';');
                        // Names are written unquoted, and the setter trims them, so spaces around
                        // a name do not survive a round trip.
                        sb.Append(feature.Key + "=" + ActionsEventHandler.SetQuotes(feature.Value));
                    }
                }
                return sb.ToString();
            }
            set
            {
                // The setter replaces the dictionary rather than merging, so a null or empty
                // string clears every feature.
                Features = new Dictionary<string, string>();
                if (string.IsNullOrEmpty(value))
                    return;
                // Starting at -1 makes the first item begin at index 0; each pass reads from just
                // past the previous separator up to the next, an empty span is skipped, and the
                // loop ends once the separator search returns a negative index.
                int iLast = -1;
                do
                {
                    int iNext = iLast + 1;
                    iLast = StartSurveyAction.GetValueSeparatorIndex(value, iNext);
                    if (iLast > iNext)
                    {
                        string item = value.Substring(iNext, iLast - iNext);
                        // Only the first '=' splits an item, so a value may hold '='; a name
                        // repeated later overwrites the earlier entry.
                        int equals = item.IndexOf('=');
                        // An item without a name is dropped.
                        if (equals > 0)
                            Features[item.Substring(0, equals).Trim()] = ActionsEventHandler.RemoveQuotes(item.Substring(equals + 1).Trim());
                    }
                } while (iLast >= 0);
            }
        }

        public virtual bool ShouldSerializeFeaturesProperty()
        {
            return Features != null && Features.Count > 0;
        }

        /// <summary>
        /// Writes the Action as a script statement of the form: SetDeviceFeatures({NamedValues ...})
        /// </summary>
        /// <returns>Script</returns>
        public override string ToString()
        {
            return string.Format("SetDeviceFeatures({0})", StartSurveyAction.GetActionParameterString(FeaturesProperty, "NamedValues "));
        }

        /// <summary>
        /// Any count other than one leaves the features unchanged.
        /// </summary>
        public override void SetParameters(List<string> parameters)
        {
            if (parameters.Count == 1)
                FeaturesProperty = StartSurveyAction.RemoveActionParameterPrefix(parameters[0], "NamedValues ");
        }

        /// <summary>
        /// Copy ourselves to another Action
        /// </summary>
        public override void CopyTo(Action target)
        {
            base.CopyTo(target);
            SetDeviceFeaturesAction dest = target as SetDeviceFeaturesAction;
            // The target gets its own dictionary, so later edits to either action do not affect
            // the other.
            if (dest != null)
                dest.Features = Features == null ? null : new Dictionary<string, string>(Features);
        }
    }
}
