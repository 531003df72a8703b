/*
 * Defines the ellipse shape control, which reports ControlKind.Ellipse and registers a stroke
 * width property defaulting to 0 on top of the base shape properties.
 */
using System.Linq;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.TextMarkup;
using PritaNor.Blaise.Layout.Types;
using System.Resources;


namespace PritaNor.Blaise.Layout.Controls
{
    public class Ellipse : Shape
    {
        #region Constructors

        public Ellipse()
        {
        }

        #endregion

        #region Part01 Init Properties

        protected override void InitProperties()
        {
            base.InitProperties();
            // Registered after the base properties, with a default stroke width of 0.
            AddProperty(StrokeWidthName, new Property<int>(0));
        }

        #endregion

        #region Control

        public override ControlKind Kind
        {
            get { return ControlKind.Ellipse; }
        }

        #endregion Control

        #region Default Control Styleable Font

        /// <summary>
        /// Defines the default font for the control without inheriting any defaults from the renderprocess.
        /// </summary>
        public static StyleableFontDefinition GetDefaultControlStyleableFontDefinition()
        {
            return new Types.StyleableFontDefinition(false);
        }

        #endregion
    }

}
