using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Actions;
using PritaNor.Blaise.Layout.Types;
using System.ComponentModel;

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// This is the Android implementation of the <c>Hyperlink</c> control. 
    /// </summary>    
    public class Hyperlink : GeneralTextControl, IHasTabIndex
    {
        #region Constants

        /// <summary>The name of the URI property</summary>
        internal const string URIName = "URI";
        /// <summary>The name of the OnClick event</summary>
        internal const string OnClickName = "OnClick";
        /// <summary>The name of the Target property</summary>
        internal const string TargetName = "Target";

        #endregion

        #region Constructors

        /// <summary>
        /// Initialises a new instance of the <see cref="Hyperlink"/> class.
        /// </summary>
        public Hyperlink() { }

        #endregion

        #region Initialization

        /// <summary>
        /// Initialises the properties of this control
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            // Empty URI and Target are valid defaults; serialization omits them unless they are
            // set or bound to an expression.
            AddProperty(URIName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true });
            AddProperty(TargetName, new Property<string>(string.Empty) { IsStyleable = false, IsEmptyAllowed = true });
            // TabIndex cannot be conditional, because SetTabIndex overwrites it with a plain
            // explicit value.
            AddProperty("TabIndex", new Property<int>(0) { IsStyleable = false, IsConditionalValueAllowed = false });
        }

        #endregion

        #region Overridden IControl Control

        /// <summary>
        /// The ControlKind of this control.
        /// </summary>
        public override ControlKind Kind
        {
            get { return ControlKind.Hyperlink; }
        }

        #endregion

        #region Properties
        #region URI Property

        /// <summary>
        /// The URI of the hyperlink related to the object of this control.
        /// </summary>
        [DescriptionAttribute("The URI (Uniform Resource Identifier) is a string of characters used to identify a name or a web resource")]
        public Property<string> URI
        {
            get { return GetProperty(URIName, true) as Property<string>; }
        }

        /// <summary>
        /// The string serialization of the URI property.
        /// </summary>
        [XmlAttribute(AttributeName = "URI")]
        public string URIProperty
        {
            get { return URI.ToString(); }
            set { URI.SetValue(value); }
        }

        /// <summary>
        /// Determines if the URIProperty should be serialized
        /// </summary>
        /// <returns>true if the URIProperty should be serialized</returns>
        public bool ShouldSerializeURIProperty()
        {
            // An expression is always serialized even if it currently evaluates to an empty URI,
            // so the binding is not lost.
            if (URI.UseExpression) return true;

            return !string.IsNullOrEmpty(GetURI());
        }

        /// <summary>
        /// Returns the value of the URI.
        /// </summary>
        public string GetURI()
        {
            return URI.TypedValue;
        }
        #endregion
        #region Target Property

        /// <summary>
        /// The way in which the hyperlink is opened related to the target name.
        /// </summary>
        [DescriptionAttribute("Specifies how the hyperlink is opened  (values: _blank, _self, _parent, _top)")]
        public Property<string> Target
        {
            get { return GetProperty(TargetName, true) as Property<string>; }
        }

        /// <summary>
        /// The string serialization of the Target property.
        /// </summary>
        [XmlAttribute(AttributeName = "Target")]
        public string TargetProperty
        {
            get { return Target.ToString(); }
            set { Target.SetValue(value); }
        }

        /// <summary>
        /// Determines if the TargetProperty should be serialized
        /// </summary>
        /// <returns>true if the TargetProperty should be serialized</returns>
        public bool ShouldSerializeTargetProperty()
        {
            if (Target.UseExpression) return true;

            // Same rule as URI: written only when it is an expression or non-empty.
            return !string.IsNullOrEmpty(GetTarget());
        }

        /// <summary>
        /// Returns the value of the Target.
        /// </summary>
        public string GetTarget()
        {
            return Target.TypedValue;
        }

        #endregion
        #region TabIndex Property

        /// <summary>
        /// A value that indicates the order in which controls are visited.
        /// </summary>
        [DescriptionAttribute("A TabIndex sets the tab order of focusable elements. The tab order is the order in which a user moves focus from one control to another by pressing the TAB key")]
        public Property<int> TabIndex
        {
            get { return GetProperty("TabIndex", true) as Property<int>; }
        }

        /// <summary>
        /// The string serialization of the TabIndex property.
        /// </summary>
        [XmlAttribute(AttributeName = "TabIndex")]
        public string TabIndexProperty
        {
            get { return TabIndex.ToString(); }
            // Parsing of the string is left to Property<int>.SetValue; the XML attribute carries
            // the number as text.
            set { TabIndex.SetValue(value); }
        }

        /// <summary>
        /// Determines if the TabIndexProperty should be serialized
        /// </summary>
        /// <returns>true if the TabIndexProperty should be serialized</returns>
        public virtual bool ShouldSerializeTabIndexProperty()
        {
            return !TabIndex.HasDefaultValue;
        }
        #endregion
        #endregion
        #region ISequencedControl Implementation

        internal override void SetTabIndex(ref int tabIndex)
        {
            // A negative TabIndex removes the control from sequencing: it keeps its value and uses
            // no slot in the running counter.
            if (TabIndex.TypedValue >= 0)
            {
                // explicit TabIndex set
                TabIndex.SetTypedExplicit(tabIndex);
                // The counter advances only for sequenced controls; for example two links starting
                // at 5 get 5 and 6, and the next control gets 7.
                tabIndex = tabIndex + 1;
            }
        }

        internal override int GetTabIndex()
        {
            int index = base.GetTabIndex();
            // A positive base index wins; zero or less falls back to this control's own TabIndex.
            if (index > 0)
                return index;
            return TabIndex.TypedValue;
        }

        #endregion

        #region Events & Event handling

        protected override void InitEvents()
        {
            base.InitEvents();
            AddEvent(OnClickName, new ActionsEventHandler());
        }

        /// <summary>Handles the OnClick event</summary>
        [XmlIgnore]
        public ActionsEventHandler OnClick
        {
            get { return GetEvent(OnClickName) as ActionsEventHandler; }
        }

        /// <summary>The string serialization of the OnClick event.</summary>
        [XmlAttribute(AttributeName = "OnClick")]
        public string OnClickEvent
        {
            get { return OnClick.ToString(); }
            set { OnClick.SetValue(value); }
        }

        /// <summary>
        /// Determines if the OnClickEvent should be serialized
        /// </summary>
        /// <returns>True if the OnClickEvent should be serialized</returns>
        public bool ShouldSerializeOnClickEvent()
        {
            // An OnClick with no actions is omitted from the XML.
            return OnClick.HasActions;
        }
        #endregion

        #region Implementation

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            StyleableFontDefinition definition = new StyleableFontDefinition(false);
            // Blue with underline is the default link style; a style can still set explicit values
            // that override it.
            definition.Color.SetTypedExplicit(Colors.Blue);
            definition.Underline.SetTypedExplicit(true);
            return definition;
        }
        #endregion
    }
}
