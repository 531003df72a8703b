/*
 * Defines a line shape whose Orientation property, Horizontal by default, decides which size
 * properties can be edited. Horizontal lines allow only the width group and vertical lines only
 * the height group. The line registers a stroke width of 1 and hides the background property from
 * the property grid.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public class Line : Shape
    {
        internal const string OrientationName = "Orientation";

        public Line()
            : base()
        {
        }
       
        protected override void InitProperties()
        {
            base.InitProperties();
            // Lines start with a stroke width of 1.
            AddProperty(StrokeWidthName, new Property<int>(1));
            AddProperty(OrientationName, new Property<Orientation>(PritaNor.Blaise.Layout.Types.Orientation.Horizontal));
        }

        public override ControlKind Kind
        {
            get { return ControlKind.Line; }
        }

        [SizeProperty]
        [Description("Orientation determines whether the line should appear in horizontal or vertical direction")]
        public Property<Orientation> Orientation
        {
            get { return this.GetProperty(OrientationName) as Property<Orientation>; }
        }

        [XmlAttribute(AttributeName = OrientationName)]
        public string OrientationProperty
        {
            get { return (this.GetProperty(OrientationName) as Property<Orientation>).ToString(); }
            set { (this.GetProperty(OrientationName) as Property<Orientation>).SetValue(value); }
        }

        public virtual bool ShouldSerializeOrientationProperty()
        {
            return !this.Orientation.HasDefaultValue;
        }

        public Orientation GetOrientation()
        {
            // Reads the untyped Value and casts it to Orientation.
            return (PritaNor.Blaise.Layout.Types.Orientation)(this.GetProperty(OrientationName) as Property<Orientation>).Value;
        }

        public override bool IsWidthReadOnly()
        {
            // For example, a Vertical line reports its width as read-only and its height as
            // editable; the min and max sizes below follow the same split.
            return this.Orientation.TypedValue != PritaNor.Blaise.Layout.Types.Orientation.Horizontal;
        }

        public override bool IsHeightReadOnly()
        {
            return this.Orientation.TypedValue != PritaNor.Blaise.Layout.Types.Orientation.Vertical;
        }

        public override bool IsMinWidthReadOnly()
        {
            return this.Orientation.TypedValue != PritaNor.Blaise.Layout.Types.Orientation.Horizontal;
        }

        public override bool IsMinHeightReadOnly()
        {
            return this.Orientation.TypedValue != PritaNor.Blaise.Layout.Types.Orientation.Vertical;
        }

        public override bool IsMaxWidthReadOnly()
        {
            return this.Orientation.TypedValue != PritaNor.Blaise.Layout.Types.Orientation.Horizontal;
        }

        public override bool IsMaxHeightReadOnly()
        {
            return this.Orientation.TypedValue != PritaNor.Blaise.Layout.Types.Orientation.Vertical;
        }

        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new StyleableFontDefinition(false);
        }

        protected override Property CreateProperty(string name) 
        {
            Property property = base.CreateProperty(name);
            // Only the background property is hidden, and a null result from the base is returned
            // unchanged.
            if (property != null && name == BackgroundName)
            {
                property.ShowInPropertyGrid = false;
            }
            return property;
        }
    }
}
