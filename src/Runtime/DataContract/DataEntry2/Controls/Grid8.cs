using System.Collections.Generic;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    /// <summary>
    /// Represents a <see cref="IGrid">control</see> that contains other controls in 
    /// a grid structure.
    /// </summary>
    /// <remarks>
    /// This control has been replaced by <see cref="Grid201511"/>.
    /// </remarks>
    [DataContract(Namespace = NamespaceUri.Name201506)]
    public class Grid8 : ControlContainer8, IGridExplicit, IHasBorderWidth2, IHasBorderWidthDefined, IHasBorderColor, IHasBorderColorDefined, IHasGridLines, IHasGridLinesDefined
    {
        ///<inheritdoc />
        public override ControlKind8 Kind { get { return ControlKind8.Grid; } }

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
        public BaseControl8[] Children { get; set; }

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
        /// Maximize the control and its children.
        /// </summary>
        public override void Maximize()
        {
            // The grid is maximized before its children; a grid with no children skips the loop.
            base.Maximize();
            // Each child is expanded in array order, and a null entry in the array would throw.
            if (Children != null)
                foreach (BaseControl8 child in Children)
                    child.Maximize();
        }

        /// <inheritDoc />
        public bool BorderColorDefined(out Color borderColor)
        {
            // A null color reports the border color as not defined.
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
            // The enum always holds a value, so it is always reported as defined.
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
