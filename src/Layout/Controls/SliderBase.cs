#region Using Directives

using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

using PritaNor.Blaise.Layout.RenderInformation;
using PritaNor.Blaise.Layout.Types;

#endregion

namespace PritaNor.Blaise.Layout.Controls
{
    /// <summary>
    /// Base for slider input controls. It adds orientation, tick placement, snapping, thumb size
    /// and track size as named properties, each with a default, so a derived slider only declares
    /// its own range and values.
    /// </summary>
    public abstract class SliderBase : WatermarkInputControl 
	{
        
        #region constants

        public const string OrientationName = "Orientation";
        public const string TickPlacementName = "TickPlacement";
        public const string IsSnapToTickEnabledName = "IsSnapToTickEnabled";
        public const string ThumbSizeName = "ThumbSize";
        public const string TrackSizeName = "TrackSize";
        /// <summary>
        /// NeutralPositionName is declared here but InitProperties never registers a property under
        /// it, so looking up this name gets nothing from this class.
        /// </summary>
        public const string NeutralPositionName = "NeutralPosition";

        #endregion

        /// <summary>
        /// add all new properties
        /// </summary>
        protected override void InitProperties()
        {
            // The base properties have to be registered first so the slider entries are added to
            // the same property table and any base initialisation has already run.
            base.InitProperties();

            // Orientation and tick placement can be styled and can take conditional values.
            // Horizontal and no ticks are the defaults when neither is set.
            AddProperty(OrientationName, new Property<Orientation>(Types.Orientation.Horizontal){IsStyleable = true, IsConditionalValueAllowed = true});
            AddProperty(TickPlacementName, new Property<TickPlacement>(Types.TickPlacement.None){IsStyleable = true, IsConditionalValueAllowed = true});
            // Thumb size defaults to 10 and track size to 3, so a slider with no settings draws a
            // thumb wider than its track.
            AddProperty(ThumbSizeName, new Property<double>(10){IsStyleable = true, IsConditionalValueAllowed = true});
            AddProperty(TrackSizeName, new Property<double>(3){IsStyleable = true, IsConditionalValueAllowed = true});
            // Snapping defaults to true and is hidden from the property grid. It is not styleable,
            // so only an explicit value or an XML attribute can turn it off.
            AddProperty(IsSnapToTickEnabledName, new Property<bool>(true) { ShowInPropertyGrid = false });
        }

        /// <summary>
        /// The Orientation is the direction in which the slider is drawn. Possible values are Horizontal and Vertical.
        /// </summary>
        [Description("Orientation is the direction in which the Slider is drawn, either Horizontal or Vertical")]
        public Property<Orientation> Orientation
        {
            get { return GetProperty(OrientationName, true) as Property<Orientation>; }
        }

        /// <summary>
        /// The XML attribute goes through the string form, and SetValue parses that text back into
        /// the typed property when the document is read.
        /// </summary>
        [XmlAttribute(AttributeName = OrientationName)]
        public string OrientationProperty
        {
            get { return Orientation.ToString(); }
            set { Orientation.SetValue(value); }
        }

        /// <summary>
        /// The attribute is only written when the value differs from its default, so a slider that
        /// keeps its defaults serializes with no Orientation attribute.
        /// </summary>
        public virtual bool ShouldSerializeOrientationProperty()
        {
            return !Orientation.HasDefaultValue;
        }

        /// <summary>
        /// Convenience method for getting the Orientation type-safe.
        /// </summary>
        /// <remarks>
        /// This method returns the current value. 
        /// </remarks>
        public Orientation GetOrientation()
        {
            return Orientation.TypedValue;
        }

        /// <summary>
        /// TickPlacement is the position where ticks are compared to the slider 
        /// </summary>
        [Description("TickPlacement is the position where ticks are compared to the Slider")]
        public Property<TickPlacement> TickPlacement
        {
            get { return GetProperty(TickPlacementName, true) as Property<TickPlacement>; }
        }

        [XmlAttribute(AttributeName = TickPlacementName)]
        public string TickPlacementProperty
        {
            get { return TickPlacement.ToString(); }
            set { TickPlacement.SetValue(value); }
        }

        /// <summary>
        /// Only a non-default tick placement is written, matching the pattern used for the other
        /// slider attributes.
        /// </summary>
        public virtual bool ShouldSerializeTickPlacementProperty()
        {
            return !TickPlacement.HasDefaultValue;
        }

        /// <summary>
        /// Convenience method for getting the TickPlacement type-safe.
        /// </summary>
        /// <remarks>
        /// This method returns the current value. 
        /// </remarks>
        public TickPlacement GetTickPlacement()
        {
            return TickPlacement.TypedValue;
        }

        /// <summary>
        /// IsSnapToTickEnabled determines whether only tick values can be chosen 
        /// </summary>
        [Description("IsSnapToTickEnabled determines whether only tick values can be chosen")]
        public Property<bool> IsSnapToTickEnabled
        {
            get { return GetProperty(IsSnapToTickEnabledName, true) as Property<bool>; }
        }

        [XmlAttribute(AttributeName = IsSnapToTickEnabledName)]
        public string IsSnapToTickEnabledProperty
        {
            get { return IsSnapToTickEnabled.ToString(); }
            set { IsSnapToTickEnabled.SetValue(value); }
        }

        /// <summary>
        /// Because the default is true, the attribute appears in the XML only when snapping has
        /// been changed from its default.
        /// </summary>
        public virtual bool ShouldSerializeIsSnapToTickEnabledProperty()
        {
            return !IsSnapToTickEnabled.HasDefaultValue;
        }

        /// <summary>
        /// Convenience method for getting the IsSnapToTickEnabled type-safe.
        /// </summary>
        /// <remarks>
        /// This method returns the current value. 
        /// </remarks>
        public bool GetIsSnapToTickEnabled()
        {
            return IsSnapToTickEnabled.TypedValue;
        }
        
        /// <summary>
        /// ThumbSize determines the size of the slider handle 
        /// </summary>
        [Description("ThumbSize determines the size of the slider handle")]
        public Property<double> ThumbSize
        {
            get { return GetProperty(ThumbSizeName, true) as Property<double>; }
        }

        [XmlAttribute(AttributeName = ThumbSizeName)]
        public string ThumbSizeProperty
        {
            get { return ThumbSize.ToString(); }
            set { ThumbSize.SetValue(value); }
        }

        /// <summary>
        /// An unchanged thumb size of 10 is left out of the XML and comes back from the default
        /// when the document is loaded.
        /// </summary>
        public virtual bool ShouldSerializeThumbSizeProperty()
        {
            return !ThumbSize.HasDefaultValue;
        }

        /// <summary>
        /// Convenience method for getting the ThumbSize type-safe.
        /// </summary>
        /// <remarks>
        /// This method returns the current value. 
        /// </remarks>
        public double GetThumbSize()
        {
            return ThumbSize.TypedValue;
        }

        /// <summary>
        /// TrackSize determines the size of the slider track 
        /// </summary>
        [Description("TrackSize determines the size of the slider track")]
        public Property<double> TrackSize
        {
            get { return GetProperty(TrackSizeName, true) as Property<double>; }
        }

        [XmlAttribute(AttributeName = TrackSizeName)]
        public string TrackSizeProperty
        {
            get { return TrackSize.ToString(); }
            set { TrackSize.SetValue(value); }
        }

        /// <summary>
        /// An unchanged track size of 3 is left out of the XML in the same way.
        /// </summary>
        public virtual bool ShouldSerializeTrackSizeProperty()
        {
            return !TrackSize.HasDefaultValue;
        }

        /// <summary>
        /// Convenience method for getting the TrackSize type-safe.
        /// </summary>
        /// <remarks>
        /// This method returns the current value. 
        /// </remarks>
        public double GetTrackSize()
        {
            return TrackSize.TypedValue;
        }
	}
}
