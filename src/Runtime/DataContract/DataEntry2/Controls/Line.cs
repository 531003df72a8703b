namespace PritaNor.Blaise.Runtime.DataContract.DataEntry2.Controls
{
    using System.Runtime.Serialization;
    using PritaNor.Blaise.Runtime.DataContract.Layout.Types;

    /// <summary>
    /// Class representing a horizontal or vertical line with thickness used for a drawing
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2013/03")]
    public class Line : Shape, ILineExplicit, ILine, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets or sets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        [DataMember]
        public override ControlKind Kind
        {
            // The empty setter lets Kind be written and read as a data member; an incoming value
            // is dropped, and the kind is always Line.
            get
            {
                return ControlKind.Line;
            }

            set
            { }
        }

        /// <summary>
        /// Gets or sets the orientation (whether it's a horizontal or a vertical line).
        /// </summary>
        /// <value>The orientation.</value>
        [DataMember]
        public Orientation Orientation { get; set; }
    }

    /// <summary>
    /// Class representing a horizontal or vertical line with thickness used for a drawing
    /// </summary>
    [DataContract(Namespace = "http://www.survey-forms.example/dataentry/2013/09")]
    public class Line2 : Shape2, ILineExplicit, ILine, IShape, IBaseControl, IHasBackgroundDefined, IShapeExplicit, IBaseControlExplicit, IHasGetBackground
    {
        /// <summary>
        /// Gets the kind.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        public override ControlKind2 Kind
        {
            // Kind is computed only here and is not serialized, unlike the first Line version.
            get
            {
                return ControlKind2.Line;
            }
        }

        /// <summary>
        /// Gets or sets the orientation (whether it's a horizontal or a vertical line).
        /// </summary>
        /// <value>The orientation.</value>
        [DataMember]
        public Orientation Orientation { get; set; }
    }
}
