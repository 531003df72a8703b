/*
 * Defines the time input control, with an Appearance setting that defaults to TimePicker and is
 * written as a string attribute only when it differs, plus two registered system-text keys.
 */
using PritaNor.Blaise.Layout.Types;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Layout.Controls
{
    public class TimeControl : BorderInputControl
    {
        internal const string AppearanceName = "Appearance";

        protected override void InitProperties()
        {
            base.InitProperties();

            // Parameterizable but neither styleable nor conditional; the TimePicker default is the
            // value ShouldSerializeAppearanceProperty skips.
            AddProperty(AppearanceName, new Property<TimeControlAppearance>(TimeControlAppearance.TimePicker)
                                            {IsStyleable = false, IsParameterizable = true, IsConditionalValueAllowed = false});
        }

        public override ControlKind Kind
        {
            get { return ControlKind.TimeControl; }
        }

        [SizeProperty]
        [System.ComponentModel.Description("The appearance of the time control. The TextBoxes and DropDownLists values do not work anymore. They will result in the TimePicker appearance")]
        public Property<TimeControlAppearance> Appearance
        {
            get { return GetProperty(AppearanceName, true) as Property<TimeControlAppearance>; }
        }

        /// <summary>
        /// String form for XML: reading uses the property's ToString, and writing passes the text
        /// to SetValue rather than SetTypedExplicit.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName = AppearanceName)]
        public string AppearanceProperty
        {
            get { return Appearance.ToString(); }
            set { Appearance.SetValue(value); }
        }

        public virtual bool ShouldSerializeAppearanceProperty()
        {
            return Appearance.TypedValue != TimeControlAppearance.TimePicker;
        }

        public TimeControlAppearance GetAppearance()
        {
            return Appearance.TypedValue;
        }

        /// <summary>
        /// Creates a new StyleableFontDefinition on each call, constructed with false.
        /// </summary>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }

        /// <summary>
        /// Registers the same two system-text keys whatever valuetype is passed.
        /// </summary>
        protected override void InitSystemTexts(ValueType valuetype)
        {
            AddSystemText("txtAnswerTimeInfo");
            AddSystemText("txtIncompleteTime");
        }
    }
}
