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
    /// This control has been replaced by <see cref="Grid6"/>.
    /// </remarks>
    [DataContract(Namespace = NamespaceUri.Name201406)]
    public class Grid5 : ControlContainer5, IGridExplicit, IHasBorderWidth2, IHasBorderWidthDefined, IHasBorderColor, IHasBorderColorDefined, IHasGridLines, IHasGridLinesDefined
    {
        ///<inheritdoc />
        public override ControlKind4 Kind { get { return ControlKind4.Grid; } }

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
        public BaseControl5[] Children { get; set; }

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

        /// <inheritDoc />
        public bool BorderColorDefined(out Color borderColor)
        {
            // A null color means the border color was not given, so the caller should use its own
            // default.
            borderColor = BorderColor;
            return borderColor != null;
        }

        /// <inheritDoc />
        public bool BorderWidthDefined(out Thickness borderWidth)
        {
            // A null thickness means no border width was given.
            borderWidth = BorderWidth;
            return borderWidth != null;
        }

        /// <inheritDoc />
        public bool GridLinesDefined(out GridType gridLines)
        {
            // GridLines is a value type and always holds a value, so it is always reported as
            // defined, even when it is only the default.
            gridLines = GridLines;
            return true;
        }

        /// <inheritDoc />
        public bool GridLineColorDefined(out Color color)
        {
            // A null color means no grid line color was given.
            color = GridLineColor;
            return color != null;
        }

        /// <inheritDoc />
        public bool GridLineWidthDefined(out int width)
        {
            // An int always holds a value, so zero counts as a defined width rather than an absent
            // one.
            width = GridLineWidth;
            return true;
        }
    }
}
