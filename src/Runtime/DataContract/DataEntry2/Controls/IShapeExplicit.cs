using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using BaseEngineDataContractControlsColor = global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.Color;

    using BaseEngineDataContractControlsLineStyle = global::PritaNor.Blaise.Runtime.DataContract.Layout.Types.LineStyle;

    /// <summary>
    /// The "new" members hide the same-named members of IShape; code holding an IShape reference
    /// sees only the base members, so these read/write forms are reached through this interface
    /// alone.
    /// </summary>
    public interface IShapeExplicit : IShape, IBaseControl, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasBackgroundDefined, IBaseControlExplicit, PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls.IHasGetBackground
    {

        /// <summary>
        /// <para>
        /// The width of the stroke in pixels used to draw a <see cref="IShapeExplicit"/>. <br />
        /// This property is read/write.
        /// </para>
        /// </summary>
        new int StrokeWidth
        {
            // Both accessors are declared here, so every implementer must let the stroke width be
            // set as well as read.
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// The color used to draw a <see cref="IShapeExplicit"/>. <br />
        /// This property is read/write.
        /// </para>
        /// </summary>
        new BaseEngineDataContractControlsColor StrokeColor
        {
            // The Color alias points at Layout.Types, so this member uses the layout color type.
            get;
            set;
        }

        /// <summary>
        /// <para>
        /// The <see cref="LineStyle"/> used to draw a <see cref="IShapeExplicit"/>. <br />
        /// This property is read/write.
        /// </para>
        /// </summary>
        new BaseEngineDataContractControlsLineStyle StrokeStyle
        {
            get;
            set;
        }

    }

}
