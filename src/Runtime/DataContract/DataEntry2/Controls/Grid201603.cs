using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using PritaNor.Blaise.Runtime.DataContract.Common.ErrorElement;
using PritaNor.Blaise.Runtime.DataContract.Common.EventHandling;
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Common.TextMarkup;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
using PritaNor.Blaise.Runtime.DataContract.DataEntry;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2.ComputablePropertyDefinitions;
using PritaNor.Blaise.Runtime.DataContract.Common.LayoutFormatInfo;
using Color = PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Represents a <see cref="IGrid">control</see> that contains other controls in 
    /// a grid structure.
    /// </summary>
    [DataContract(Namespace = NamespaceUri.Name201603)]
    public class Grid201603 : ControlContainer201603, IGridExplicit, IHasBorderWidth2, IHasBorderWidthDefined, IHasBorderColor, IHasBorderColorDefined, IHasGridLines, IHasGridLinesDefined
    {
        ///<inheritdoc />
        public override ControlKind201603 Kind { get { return ControlKind201603.Grid; } }

        /// <summary>
        /// Get or sets the <c>Columns</c> for this <see cref="IGrid">control</see>.
        /// </summary>
        [DataMember]
        public GridUnit[] Columns { get; set; }

        /// <summary>
        /// Get or sets the <c>Rows</c> for this <see cref="IGrid">control</see>.
        /// </summary>
        [DataMember]
        public GridUnit[] Rows { get; set; }

        /// <summary>
        /// Get or sets the <c>Children</c> for this <see cref="IControlContainer">control container</see>.
        /// </summary>
        [DataMember]
        public BaseControl201603[] Children { get; set; }

        /// <summary>
        /// Get or sets the <c>BorderWidth</c> for this <see cref="IGrid">control</see>.
        /// </summary>
        [DataMember]
        public Thickness BorderWidth { get; set; }

        /// <summary>
        /// Get or sets the <c>BorderColor</c> for this <see cref="IGrid">control</see>.
        /// </summary>
        [DataMember]
        public Color BorderColor { get; set; }

        /// <summary>
        /// Get or sets the <c>GridLines</c> for this <see cref="IGrid">control</see>.
        /// </summary>
        [DataMember]
        public GridType GridLines { get; set; }

        /// <summary>
        /// Get or sets the <c>GridLineColor</c> for this <see cref="IGrid">control</see>.
        /// </summary>
        [DataMember]
        public Color GridLineColor { get; set; }

        /// <summary>
        /// Get or sets the <c>GridLineWidth</c> for this <see cref="IGrid">control</see>.
        /// </summary>
        [DataMember]
        public int GridLineWidth { get; set; }

        /// <summary>
        /// Returns the <see cref="IBaseControl">controls</see> in this 
        /// <see cref="IControlContainer">control container</see>.
        /// </summary>
        /// <returns><c>Children</c></returns>
        public IEnumerable<IBaseControl> GetChildren() { return Children; }

        /// <summary>
        /// Maximize the control.
        /// </summary>
        public override void Maximize()
        {
            // The grid's own part is maximized first, then each child, so nested grids expand
            // their whole subtree.
            base.Maximize();
            // A grid without children skips the loop; a null entry inside the array would throw.
            if (Children != null)
                foreach (BaseControl201603 baseControl201603 in Children)
                    baseControl201603.Maximize();
        }

        /// <inheritDoc />
        public bool BorderColorDefined(out Color borderColor)
        {
            // A null color reports the border color as not defined, leaving the default to the
            // caller.
            borderColor = BorderColor;
            return borderColor != null;
        }

        /// <inheritDoc />
        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            // A null thickness reports the border width as not defined.
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        /// <inheritDoc />
        public bool GridLinesDefined(out GridType gridLines)
        {
            // The enum always holds a value, so it is always reported as defined, even at its
            // default.
            gridLines = GridLines;
            return true;
        }

        /// <inheritDoc />
        public bool GridLineColorDefined(out Color color)
        {
            // A null color reports the grid line color as not defined.
            color = GridLineColor;
            return color != null;
        }

        /// <inheritDoc />
        public bool GridLineWidthDefined(out int width)
        {
            // Zero counts as a defined width, since an int cannot express an absent value.
            width = GridLineWidth;
            return true;
        }
    }
}
